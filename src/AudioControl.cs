/*
 * Plays the game's music and sound effects through one component that is kept across scene loads
 * and reached through the static Instance. Start restores the two saved volume levels from
 * PlayerPrefs and starts music clip 0. The volume setters save the new level to PlayerPrefs and
 * apply it to the sources at once. The play methods either load a clip by index from audioClip or
 * buttonClip, or replay the clip a source already holds.
 */
using UnityEngine;
public class AudioControl : MonoBehaviour
{
    public AudioSource music;
    public AudioSource playerTalk;
    public AudioSource playerAttak;
    public AudioSource enemyHit;
    public AudioSource enemyDie;
    public AudioSource button;
    public AudioSource mussEff;
    public AudioSource jump;
    public AudioSource dash;
    public AudioSource PlayerHit;
    public AudioSource footstep;
    public AudioSource pickupGold;
    /// <summary>
    /// Clip table shared by music, player talk, player attack and enemy hit, so each caller's index
    /// must point at a clip meant for that source.
    /// </summary>
    public AudioClip[] audioClip;
    public AudioClip[] buttonClip;
    public static AudioControl Instance;
    private void Awake()
    {
        // Each Awake overwrites Instance, so callers reach whichever component woke last.
        Instance = this;
        DontDestroyOnLoad(gameObject);
    }
    private void Start()
    {
        // A missing key defaults to 1, which is full volume on first launch.
        music.volume = PlayerPrefs.GetFloat("volumnMusic", 1);
        playerTalk.volume = PlayerPrefs.GetFloat("volumnFX", 1);
        playerAttak.volume = PlayerPrefs.GetFloat("volumnFX", 1);
        enemyHit.volume = PlayerPrefs.GetFloat("volumnFX", 1);
        enemyDie.volume = PlayerPrefs.GetFloat("volumnFX", 1);
        button.volume = PlayerPrefs.GetFloat("volumnFX", 1);
        jump.volume = PlayerPrefs.GetFloat("volumnFX", 1);
        dash.volume = PlayerPrefs.GetFloat("volumnFX", 1);
        PlayerHit.volume = PlayerPrefs.GetFloat("volumnFX", 1);
        footstep.volume = PlayerPrefs.GetFloat("volumnFX", 1);
        pickupGold.volume = PlayerPrefs.GetFloat("volumnFX", 1);
        Instance.OpenMusic(0);
    }
    public void ChangeVolumnMusic(float value)
    {
        PlayerPrefs.SetFloat("volumnMusic", value);
        music.volume = value;
    }
    public void ChangeVolumnFX(float value)
    {
        PlayerPrefs.SetFloat("volumnFX", value);
        playerTalk.volume = value;
        playerAttak.volume = value;
        enemyHit.volume = value;
        enemyDie.volume = value;
        button.volume = value;
        jump.volume = value;
        dash.volume = value;
        PlayerHit.volume = value;
        footstep.volume = value;
        pickupGold.volume = value;
    }
    public void OpenMusic(int index)
    {
        music.clip = audioClip[index];
        music.Play();
    }
    public void OpenPlayerTalk(int index)
    {
        playerTalk.clip = audioClip[index];
        playerTalk.Play();
    }
    public void OpenPlayerAttack(int index)
    {
        playerAttak.clip = audioClip[index];
        playerAttak.Play();
    }
    public void OpenEnemyHit()
    {
        // The int overload of Random.Range excludes its upper bound, so this picks clip 1 or 2.
        enemyHit.clip = audioClip[Random.Range(1, 3)];
        enemyHit.Play();
    }
    public void OpenEnemyDie()
    {
        enemyDie.Play();
    }
    public void OnPlayerHit()
    {
        PlayerHit.Play();
    }
    public void OnJump()
    {
        jump.Play();
    }
    public void OnDash()
    {
        dash.Play();
    }
    public void OpenFootStep()
    {
        footstep.Play();
    }
    public void OpenGoldPickUp()
    {
        pickupGold.Play();
    }
    public void OnButton(int index)
    {
        button.clip = buttonClip[index];
        button.Play();
    }
}
