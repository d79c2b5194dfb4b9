/*
 * Shared singleton holding the current game state; other scripts read it and set it.
 */
using UnityEngine;

public class GameStatesControl : MonoBehaviour
{
    public static GameStatesControl Instance;
    public enum GameState
    {
        menu,
        selectmap,
        start,
        tutorial,
        playing,
        pause,
        win,
        gameover
    }
    public GameState gameState;

    private void Awake()
    {
        Instance = this;
    }
}
