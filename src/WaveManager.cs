/*
 * Runs a level's waves. Update watches this object's x position, and once it reaches the current
 * wave's MinPosCam it sets the camera bounds and starts up to three spawn coroutines, one per
 * enemy tier. On the first wave it also starts a once-per-second countdown that calls
 * PlayerControl.DieCall(2) at zero. Enemies report their removal through CheckEnemy, which lowers
 * the live counts and advances mission progress. Reaching the mission target kills any survivors
 * and then either sets the win state or arms the next wave. isCreate, currentWave and the live
 * counters are shared by Update, the coroutines and CheckEnemy.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UnityEngine;
using UnityEngine.UI;

public class WaveManager : MonoBehaviour
{
    public static WaveManager Instance;

    /// <summary>
    /// Indexed by currentWave; the list needs at least one entry, since Update reads listWave[0] on
    /// its first frame.
    /// </summary>
    public List<Wave> listWave = new List<Wave>(1);

    /// <summary>
    /// True once the current wave's spawners have started; CheckEnemy clears it to arm the next
    /// wave.
    /// </summary>
    private bool isCreate;
    private int currentWave;
    public List<EnemyBase> ListEBase;
    private int countMission;
    /// <summary>
    /// Live enemies per tier: the spawners raise these, CheckEnemy lowers them, and the spawn caps
    /// read them.
    /// </summary>
    public int currentNorEnemy;
    public int currentHardEnemy;
    public int currentGodEnemy;
    public int timeCountDown;
    public int level;
    /// <summary>
    /// ccEN and ccEH count the normal and hard enemies spawned so far in this wave, while OcEN and
    /// OcEH hold their list lengths. Once a pair is equal, that tier has finished spawning, which
    /// lets a later tier go past its own cap.
    /// </summary>
    public int ccEN, ccEH;
    public int OcEN, OcEH;
    private void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        ListEBase = new List<EnemyBase>();
        
        InitUIPlayerControl.Instance.ChangeTitleMap(WaveInfo.Instance.mapName);
        Application.targetFrameRate = 60;
        // The countdown starts at 180 seconds, but CountDownTimme only begins when the first wave
        // triggers.
        ChangeTime(180);
        currentNorEnemy = 0;
        currentHardEnemy = 0;
        currentGodEnemy = 0;
        ccEH = 0;
        ccEN = 0;
        OcEH = 0;
        OcEN = 0;
    }

    // Update is called once per frame
    void Update()
    {
        if (GameStatesControl.Instance.gameState == GameStatesControl.GameState.playing)
        {
        }
        if (!isCreate)
        {
            // For example, with MinPosCam 20 the wave starts on the first frame that this object's
            // x is 20 or more.
            if (transform.position.x >= listWave[currentWave].MinPosCam)
            {
                // go stays hidden while the wave runs; CheckEnemy shows it again when any wave
                // except the last ends.
                GameManager.Instance.go.SetActive(false);
                isCreate = true;
                countMission = 0;
                currentNorEnemy = 0;
                currentHardEnemy = 0;
                currentGodEnemy = 0;
                // Sets the camera bounds to this wave's range; the spawn positions are drawn from
                // these same bounds.
                CameraControl.Instance.MaxX = listWave[currentWave].MaxPosCam;
                CameraControl.Instance.minX = listWave[currentWave].MinPosCam;

                // Each tier gets its own coroutine, so the tiers spawn side by side, each under
                // its own cap.
                if (listWave[currentWave].ListE != string.Empty)
                {
                    StartCoroutine(CreateWaveNor(listWave[currentWave]));
                }
                if (listWave[currentWave].ListEH != string.Empty)
                {
                    StartCoroutine(CreateWaveH(listWave[currentWave]));
                }
                if (listWave[currentWave].ListEG != string.Empty)
                {
                    StartCoroutine(CreateWaveG(listWave[currentWave]));
                }
                // Shows a one-based stage number, so wave index 0 of 3 reads as stage 1 of 3.
                InitUIPlayerControl.Instance.ChangeStageText(currentWave + 1, listWave.Count);

                // Started by name, so it can be restarted after StopAllCoroutines when a wave
                // ends; later waves keep that countdown.
                if (currentWave == 0)
                {
                    StartCoroutine("CountDownTimme");
                }
                InitUIPlayerControl.Instance.ChangeMissionText(listWave[currentWave].typeMission, 0, listWave[currentWave].countMission);
            }
        }
    }

    private void ChangeTime(int value)
    {
        timeCountDown = value;
    }

    /// <summary>
    /// Instead of looping, each run waits one second, takes one off the timer, updates the UI and
    /// reschedules itself by name while time remains. The remaining time is never reset between
    /// waves.
    /// </summary>
    IEnumerator CountDownTimme()
    {
        yield return new WaitForSeconds(1.0f);
        timeCountDown -= 1;
        InitUIPlayerControl.Instance.ChangeTextTime(timeCountDown);
        if (timeCountDown > 0)
        {
            StartCoroutine("CountDownTimme");
        }
        else
        {
            PlayerControl.Instance.DieCall(2);
        }
    }

    IEnumerator CreateWaveNor(Wave w)
    {
        // delayTime is waited once, before the first enemy of the tier spawns.
        yield return new WaitForSeconds(w.delayTime);
        ccEN = 0;
        string[] listE = w.ListE.Split(',');
        OcEN = listE.Length;
        for (int i = 0; i < listE.Length; i++)
        {

            // At most five normal enemies are alive at once (counts 0 to 4 allow a spawn). When
            // the cap is full, i -= 1 retries the same name after TimeRateEnemy, so the list
            // spawns in order and no entry is skipped.
            if (currentNorEnemy <= 4)
            {

                Transform e = PoolManager.Pools["enemy"].Spawn(listE[i]);
                // x is drawn between minX + ScreenWidth + 1 and MaxX − ScreenWidth − 1. For
                // example, minX 0, MaxX 40 and ScreenWidth 8 give a range of 9 to 31.
                e.GetComponent<EnemyBase>().Init(UnityEngine.Random.Range(CameraControl.Instance.minX + GameManager.Instance.ScreenWidth + 1f, CameraControl.Instance.MaxX - GameManager.Instance.ScreenWidth - 1f), level);
                // Tracked here so that the end of the wave can kill any survivors.
                ListEBase.Add(e.GetComponent<EnemyBase>());
                currentNorEnemy++;
                ccEN++;
            }
            else
            {
                i -= 1;
            }
            yield return new WaitForSeconds(w.TimeRateEnemy);
        }

    }
    IEnumerator CreateWaveH(Wave w)
    {
        yield return new WaitForSeconds(w.delayTime);
        string[] listEH = w.ListEH.Split(',');
        ccEH = 0;
        OcEH = listEH.Length;
        for (int i = 0; i < listEH.Length; i++)
        {
            // Up to three hard enemies are normally alive at once. Once every normal enemy has
            // spawned (ccEN == OcEN), more may spawn while the total alive across all tiers is at
            // most 6. For example, with 1 normal, 3 hard and 1 third-tier enemy alive (5 in
            // total), a fourth hard enemy spawns.
            if ((currentHardEnemy <= 2) || ((ccEN == OcEN) && ((currentHardEnemy + currentGodEnemy + currentNorEnemy) <= 6)))
            {

                Transform e = PoolManager.Pools["enemy"].Spawn(listEH[i]);
                e.GetComponent<EnemyBase>().Init(UnityEngine.Random.Range(CameraControl.Instance.minX + GameManager.Instance.ScreenWidth + 1f, CameraControl.Instance.MaxX - GameManager.Instance.ScreenWidth - 1f), level);
                ListEBase.Add(e.GetComponent<EnemyBase>());
                currentHardEnemy++;
                ccEH++;
            }
            else
            {
                i -= 1;
            }
            yield return new WaitForSeconds(w.TimeRateEnemy);
        }

    }

    IEnumerator CreateWaveG(Wave w)
    {
        yield return new WaitForSeconds(w.delayTime);
        string[] listEG = w.ListEG.Split(',');
        for (int i = 0; i < listEG.Length; i++)
        {
            // Third tier: two may be alive at once. More are allowed after both other tiers finish
            // spawning, while the total alive is at most 3. This tier updates no cc counter.
            if ((currentGodEnemy <= 1) || ((ccEN == OcEN) && (ccEH == OcEH) && ((currentHardEnemy + currentGodEnemy + currentNorEnemy) <= 3)))
            {

                Transform e = PoolManager.Pools["enemy"].Spawn(listEG[i]);
                e.GetComponent<EnemyBase>().Init(UnityEngine.Random.Range(CameraControl.Instance.minX + GameManager.Instance.ScreenWidth + 1f, CameraControl.Instance.MaxX - GameManager.Instance.ScreenWidth - 1f), level);
                ListEBase.Add(e.GetComponent<EnemyBase>());
                currentGodEnemy++;
            }
            else
            { i -= 1; }
            yield return new WaitForSeconds(w.TimeRateEnemy);
        }

    }

    /// <summary>
    /// b is always removed from the list, but the counters change only when isCheck is set.
    /// typeEnemy 1, 2 and 4 lower the normal, hard and third-tier counts, and any other value
    /// lowers none. Mission type 1000 counts every checked enemy; any other type counts only
    /// enemies whose id equals it.
    /// </summary>
    public void CheckEnemy(int id, bool isCheck,  EnemyBase b, int typeEnemy = 0)
    {
        ListEBase.Remove(b);
        if (isCheck)
        {
            switch(typeEnemy){
                case 1:
                    currentNorEnemy--;
                    break;
                case 2:
                    currentHardEnemy--;
                    
                    break;
                case 4:
                    currentGodEnemy--;
                    break;
            }
            if(listWave[currentWave].typeMission == 1000)
            {
                countMission++;
                InitUIPlayerControl.Instance.ChangeMissionText(listWave[currentWave].typeMission, countMission, listWave[currentWave].countMission);
                // The check uses ==, so the wave ends once, on the kill that reaches the target
                // exactly.
                if (countMission == listWave[currentWave].countMission)
                {
                    if (ListEBase.Count > 0)
                    {
                        // Walks backwards so that RemoveAt never shifts entries that have not been
                        // visited yet.
                        for (int i = ListEBase.Count - 1; i >= 0; i--)
                        {
                            ListEBase[i].DieCall();
                            ListEBase.RemoveAt(i);
                        }
                    }
                    if (currentWave == listWave.Count - 1)
                    {
                        GameStatesControl.Instance.gameState = GameStatesControl.GameState.win;
                        CameraControl.Instance.cameraState = CameraControl.CameraState.move;
                        // Slows the game to a fifth of normal speed for the win; nothing in this
                        // class restores it.
                        Time.timeScale = 0.2f;
                        // Stops the countdown and any spawners still running.
                        StopAllCoroutines();
                    }
                    else
                    {
                        GameManager.Instance.go.SetActive(true);
                        // Advances before reading the next wave's MaxPosCam. minX is only updated
                        // when Update starts that wave.
                        currentWave++;
                        CameraControl.Instance.cameraState = CameraControl.CameraState.move;
                        countMission = 0;
                        CameraControl.Instance.MaxX = listWave[currentWave].MaxPosCam;
                        // Clearing isCreate lets Update start the next wave once x reaches its
                        // MinPosCam. StopAllCoroutines ends the finished wave's spawners and the
                        // countdown, and the countdown is then restarted with its remaining time.
                        isCreate = false;
                        StopAllCoroutines();
                        StartCoroutine("CountDownTimme");
                    }
                }
            }
            else
            {
                // Same wave-end steps as above, but only kills whose id matches the mission type
                // are counted.
                if (id == listWave[currentWave].typeMission)
                {
                    countMission++;
                    InitUIPlayerControl.Instance.ChangeMissionText(listWave[currentWave].typeMission, countMission, listWave[currentWave].countMission);
                    if (countMission == listWave[currentWave].countMission)
                    {
                        if (ListEBase.Count > 0)
                        {
                            for (int i = ListEBase.Count - 1; i >= 0; i--)
                            {
                                ListEBase[i].DieCall();
                                ListEBase.RemoveAt(i);
                            }
                        }
                        if (currentWave == listWave.Count - 1)
                        {
                            Time.timeScale = 0.2f;
                            GameStatesControl.Instance.gameState = GameStatesControl.GameState.win;
                            CameraControl.Instance.cameraState = CameraControl.CameraState.move;
                            StopAllCoroutines();
                        }
                        else
                        {
                            currentWave++;
                            CameraControl.Instance.cameraState = CameraControl.CameraState.move;
                            GameManager.Instance.go.SetActive(true);
                            countMission = 0;
                            CameraControl.Instance.MaxX = listWave[currentWave].MaxPosCam;
                            isCreate = false;
                            StopAllCoroutines();
                            StartCoroutine("CountDownTimme");
                        }
                    }
                }
            }
        }
    }

    public void ResetSelectMap()
    {
        // Saves the map key as "map" + mode + index, so mode "x" with index 3 stores "mapx3".
        PlayerPrefs.SetString("selectmap", "map" + WaveInfo.Instance.modeMap + WaveInfo.Instance.indexMap);
    }
}
