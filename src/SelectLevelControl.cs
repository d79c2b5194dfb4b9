/*
 * Drives the level-select screen. On enable it reads the saved "selectmap" string to pick a
 * difficulty and a group of ten maps, then lets the player page through five groups and switch
 * difficulty. indexSlmap (group 0..4) and modemap (difficulty name) are the shared state, and both
 * openSlMode and OpenMode end in ChangeUiStart, which totals the stars for the current group and
 * difficulty and passes the sum to StartUiControl. Play lets the player into the chosen map only
 * if there is enough stamina, and it also checks a losing-streak record kept in PlayerPrefs.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelControl : MonoBehaviour
{
    public static SelectLevelControl Instance;

    public GameObject[] PanelMode;
    public GameObject[] selectMode;
    public Image ic;
    public Text nameMode;

    public Sprite[] icSpr;
    public string[] nameString;
    public GameObject ListMode;

    public GameObject next;
    public GameObject previous;

    public bgUiSlmapControl bgimg;

    string modemap;
    int indexSlmap;
    public StartUiControl startStarUi;
    public GameObject popUp;

    public Transform EffectXoayMode;
    public ParticleSystem effXoayMode;

    public Transform[] ListModeObj;
    void Awake()
    {
        Instance = this;
    }
    private void OnEnable()
    {
        // The branches test for the difficulty word in the order easy, normal, hard, god. Each
        // drops a fixed-length prefix (7, 9, 7 or 6 characters) and parses the rest as the map
        // number. If none matches, indexSlmap keeps the value left from the previous enable.
        string a = PlayerPrefs.GetString("selectmap");
        if (a.Contains("easy"))
        {
            indexSlmap = System.Convert.ToInt32(a.Remove(0, 7));
            modemap = "easy";
            OpenMode(-1);
        }
        else if (a.Contains("normal"))
        {
            indexSlmap = System.Convert.ToInt32(a.Remove(0, 9));
            modemap = "normal";
            OpenMode(0);
        }
        else if (a.Contains("hard"))
        {
            // For hard and god, OpenMode sets modemap only when that mode is unlocked and
            // otherwise returns early, so the assignment after it sets modemap in both cases.
            indexSlmap = System.Convert.ToInt32(a.Remove(0, 7));
            OpenMode(1);
            modemap = "hard";
        }
        else if (a.Contains("god"))
        {
            indexSlmap = System.Convert.ToInt32(a.Remove(0, 6));
            OpenMode(2);
            modemap = "god";
        }
        // Turns a 1-based map number into its group of ten, wrapping every 50: map 23 gives 22 /
        // 10 = 2, map 50 gives 4, and map 51 gives 5 % 5 = 0. Integer division truncates toward
        // zero, so map 0 gives 0.
        indexSlmap = (indexSlmap - 1) / 10 % 5;
        // Hides the arrow that would leave the 0..4 range and shows the other; a middle group
        // shows both.
        if (indexSlmap <= 0)
        {
            indexSlmap = 0;
            previous.SetActive(false);
            next.SetActive(true);

        }
        else if (indexSlmap >= 4)
        {
            indexSlmap = 4;
            next.SetActive(false);
            previous.SetActive(true);

        }
        else
        {
            previous.SetActive(true);

            next.SetActive(true);

        }

        // Passes true for the background's animation flag only here, on entry; paging with Next
        // and Previous passes false.
        openSlMode(indexSlmap, true);
    }
    public void Next()
    {
        // Paging only touches the arrow on the side being clamped, or shows both in the middle.
        // Moving from 3 to 4 hides next and leaves previous as the earlier step set it.
        indexSlmap++;
        if (indexSlmap <= 0)
        {
            indexSlmap = 0;
            previous.SetActive(false);

        }
        else if (indexSlmap >= 4)
        {
            indexSlmap = 4;
            next.SetActive(false);

        }
        else
        {
            previous.SetActive(true);
            next.SetActive(true);
        }
        // openSlMode also calls OnButton(0), so each page step requests the button sound twice.
        AudioControl.Instance.OnButton(0);
        openSlMode(indexSlmap, false);
    }
    public void Previous()
    {
        indexSlmap--;
        if (indexSlmap <= 0)
        {
            indexSlmap = 0;
            previous.SetActive(false);

        }

        else if (indexSlmap >= 4)
        {
            indexSlmap = 4;
            next.SetActive(false);

        }
        else
        {
            previous.SetActive(true);

            next.SetActive(true);

        }

        AudioControl.Instance.OnButton(0);
        openSlMode(indexSlmap, false);
    }
    /// <summary>
    /// selectMode is read as repeating blocks of five, one entry per group, and every entry whose
    /// position modulo 5 equals index modulo 5 is shown. With ten entries and index 2, entries 2
    /// and 7 are shown, and bgimg.Change runs for each because both satisfy i % 5 == 2.
    /// </summary>
    public void openSlMode(int index, bool isPlayAnim = false)
    {
        for (int i = 0; i < selectMode.Length; i++)
        {
            if (i % 5 == index % 5)
            {
                selectMode[i].SetActive(true);
                // This stricter test matches only when index is already 0..4. An out-of-range
                // index still shows entries but neither changes the background nor stores
                // indexSlmap.
                if (i % 5 == index)
                {
                    bgimg.Change(index, isPlayAnim);
                    indexSlmap = index;

                }
            }
            else
            {
                selectMode[i].SetActive(false);
            }
        }
        AudioControl.Instance.OnButton(0);
        ChangeUiStart(modemap, indexSlmap);
    }
    /// <summary>
    /// Maps -1, 0, 1 and 2 to easy, normal, hard and god. PanelMode, icSpr, nameString and
    /// ListModeObj are indexed by index + 1, so they need four entries for those modes. A locked
    /// hard or god, 3, or any other value only raises a notiMode notice and returns before anything
    /// on screen changes.
    /// </summary>
    public void OpenMode(int index)
    {

        switch (index)
        {
            case -1:
                {
                    modemap = "easy";
                    break;
                }
            case 0:
                {
                    modemap = "normal";

                    break;
                }
            case 1:
                {
                    if (PlayerPrefs.GetInt("unlocklevelhard") >= 1) modemap = "hard";
                    else
                    {
                        MenuControl.Instance.notiMode.Init(0);
                        return;
                    }
                    break;
                }
            case 2:
                {
                    if (PlayerPrefs.GetInt("unlocklevelgod") >= 1) modemap = "god";
                    else
                    {
                        MenuControl.Instance.notiMode.Init(1);
                        return;
                    }
                    break;
                }
            case 3:
                {
                    MenuControl.Instance.notiMode.Init(2);
                    return;
                }
            default:
                {
                    MenuControl.Instance.notiMode.Init(3);
                    return;
                }
        }
        // Stops the rotating effect, reparents it under the chosen mode's slot, and resets its
        // local position and scale before restarting it, so it plays centred on the new slot.
        effXoayMode.Stop();
        EffectXoayMode.parent = ListModeObj[index + 1];
        EffectXoayMode.localPosition = Vector3.zero;
        EffectXoayMode.localScale = new Vector3(144.0923f, 144.0923f, 144.0923f);
        effXoayMode.Play();
        // Only the panel at index + 1 stays active, and its icon sprite, native size and title are
        // applied.
        for (int i = 0; i < PanelMode.Length; i++)
        {
            if (i == index + 1)
            {
                PanelMode[i].SetActive(true);
                ic.sprite = icSpr[i];
                ic.SetNativeSize();
                nameMode.text = nameString[i];
            }
            else
            {
                PanelMode[i].SetActive(false);
            }
        }
        AudioControl.Instance.OnButton(0);
        ChangeUiStart(modemap, indexSlmap);
        MenuControl.Instance.EffXoay.SetActive(true);
    }

    /// <summary>
    /// OpenListMode and CloseListMode only hide and show MenuControl's EffXoay; ClosePopUp also
    /// shows it again after hiding the popup.
    /// </summary>
    public void OpenListMode()
    {
        MenuControl.Instance.EffXoay.SetActive(false);
        AudioControl.Instance.OnButton(0);

    }
    public void CloseListMode()
    {
        MenuControl.Instance.EffXoay.SetActive(true);

    }
    /// <summary>
    /// Sums the saved star counts of the ten maps in the group: index 2 reads maps 21 through 30
    /// under "countStar" + mode + number, and unset keys count as 0.
    /// </summary>
    void ChangeUiStart(string mode, int index)
    {
        int count = 0;
        for (int i = 0; i < 10; i++)
        {
            count += PlayerPrefs.GetInt("countStar" + mode + (index * 10 + 1 + i));
        }
        startStarUi.Change(mode, index, count);
    }
    /// <summary>
    /// A "selectmap" that differs from the one stored under "lose3times" means a new map. The loss
    /// counter is reset and this map becomes the tracked one before the stamina check.
    /// </summary>
    public void Play()
    {
        if (PlayerPrefs.GetString("lose3times") != PlayerPrefs.GetString("selectmap"))
        {
            PlayerPrefs.SetInt("countlose", 0);
            PlayerPrefs.SetString("lose3times", PlayerPrefs.GetString("selectmap"));
            if (StaminaControl.Instance.CheckStamina(10))
            {
                StaminaControl.Instance.changeStamina(-10);
                LoadingControl.Instance.CallNext();
                AudioControl.Instance.OnButton(0);
            }
            else
            {
                MenuControl.Instance.outOff.InitGameObj(3);
            }
        }
        else
        {
            // On the same map, with three or more recorded losses and an ad ready, the power-up
            // notice is shown instead of starting. Otherwise entry costs 10 stamina, or outOff is
            // shown with 3 when stamina is short.
            if (UnityEngine.Advertisements.Advertisement.IsReady() && PlayerPrefs.GetInt("countlose") >= 3 && PlayerPrefs.GetString("lose3times") == PlayerPrefs.GetString("selectmap"))
            {
                MenuControl.Instance.powerUpnoti.Init(0);
            }
            else if (StaminaControl.Instance.CheckStamina(10))
            {
                StaminaControl.Instance.changeStamina(-10);
                LoadingControl.Instance.CallNext();
                AudioControl.Instance.OnButton(0);
            }
            else
            {
                MenuControl.Instance.outOff.InitGameObj(3);
            }
        }
    }
    public void deActive()
    {
        AudioControl.Instance.OnButton(0);
        gameObject.SetActive(false);
    }
    public void ClosePopUp()
    {
        popUp.SetActive(false);
        MenuControl.Instance.EffXoay.SetActive(true);

    }
}
