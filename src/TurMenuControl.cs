/*
 * Drives one tutorial hint. Init activates the hint, reparents it under p and stores the step
 * index. It then sets the caption and the position and rotation of the tay pointer for that step.
 * ClickMe later sends that stored index to the matching handler: MenuControl for steps 0 to 12 and
 * GameManager for steps 13 to 15. An index outside 0 to 15 leaves the text and pointer unchanged
 * and makes ClickMe do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class TurMenuControl : MonoBehaviour
{
    public Text t;
    /// <summary>
    /// Step index written by Init and read by ClickMe, so both switches must keep the same
    /// numbering.
    /// </summary>
    private int inx;
    public Transform tay;

    public void   Init(int index,Transform trs, Transform p){
        gameObject.SetActive(true);
        // Assigning transform.parent keeps the object's world position rather than its local one.
        transform.parent = p;
        inx = index;
        switch(index){
            case 0:
                t.text = "Click To Play";
                tay.position = trs.position;
                break;
            case 1:
                // Steps 1 to 3 show no caption, only the pointer placed over trs.
                t.text = string.Empty;
                tay.position = trs.position;
                break;
            case 2:
                t.text = string.Empty;
                // Resets the pointer's rotation. Steps 6, 9, 11 and 12 turn it 180 degrees around
                // z, and every other step keeps whatever rotation it already had.
                tay.eulerAngles = Vector3.zero;
                tay.position = trs.position;
                break;
            case 3:
                t.text = string.Empty;
                tay.position = trs.position;
                break;
            case 4:
                t.text = "Upgrade To Strong";
                // Steps 4, 7 and 10 point at nothing, so the pointer is parked at -1000 on every
                // axis instead of being disabled.
                tay.position = new Vector3 (-1000.0f, -1000.0f, -1000.0f);
                break;
            case 5:
                t.text = "Upgrade By Gold";
                tay.position = trs.position;
                break;
            case 6:
                t.text = "Upgrade By GEm";
                tay.position = trs.position;
                tay.eulerAngles = new Vector3 (0.0f, 0.0f, 180.0f);
                break;
            case 7:
                t.text = "Skill To Strong";
                tay.position = new Vector3 (-1000.0f, -1000.0f, -1000.0f);
                break;
            case 8:
                t.text = "Upgrade By Gold";
                tay.position = trs.position;
                break;
            case 9:
                t.text = "Upgrade By GEm";
                tay.position = trs.position;
                tay.eulerAngles = new Vector3 (0.0f, 0.0f, 180.0f);
                break;
            case 10:
                t.text = "Store Can buy Gold and Gem";
                tay.position = new Vector3 (-1000.0f, -1000.0f, -1000.0f);
                break;
            case 11:
                t.text = "Select Level";
                tay.position = trs.position;
                tay.eulerAngles = new Vector3 (0.0f, 0.0f, 180.0f);
                break;
            case 12:
                t.text = "Click To Fight";
                tay.position = trs.position;
                tay.eulerAngles = new Vector3 (0.0f, 0.0f, 180.0f);
                break;
            case 13:
                // Steps 13 to 15 change only the caption, so the pointer stays wherever the
                // previous step left it.
                t.text = "Hp and exp Player";
                break;
            case 14:
                t.text = "Button control Player";
                break;
            case 15:
                t.text = "Timmer Of Level";
                break;

        }
 
    }
    public void ClickMe()
    {
        // Routes by the index saved in Init; before any Init, inx is 0 and a click acts as step 0.
        switch(inx){
            case 0:
                MenuControl.Instance.OnClickTur1();
                break;
            case 1:
                MenuControl.Instance.OnClickTurUpgrade();
                break;
            case 2:
                MenuControl.Instance.OnClickTurSkill();
                break;
            case 3:
                MenuControl.Instance.OnClickTurStore();
                break;
            case 4:
                MenuControl.Instance.OnClickUpgrade1();
                break;
            case 5:
                MenuControl.Instance.OnClickUpgrade2();
                break;
            case 6:
                MenuControl.Instance.OnClickUpgrade3();
                break;
            case 7:
                MenuControl.Instance.OnClickSkill1();
                break;
            case 8:
                MenuControl.Instance.OnClickSkill2();
                break;
            case 9:
                MenuControl.Instance.OnClickSkill3();
                break;
            case 10:
                MenuControl.Instance.OnClickStore1();
                break;
            case 11:
                MenuControl.Instance.OnclickTurSlLv1();
                break;
            case 12:
                MenuControl.Instance.OnClickTurSLLV2();
                break;
            case 13:
                GameManager.Instance.ClickTur1();
                break;
            case 14:
                GameManager.Instance.ClickTur2();
                break;
            case 15:
                GameManager.Instance.ClickTur3();
                break;



        }
    }
}
