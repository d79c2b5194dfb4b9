/*
 * Shows a level-up panel. Init fills in the level, the progress and the before/after attack,
 * defense and health values; then ActiveThis or ActiveNow reveal the panel. ActiveThis hides the
 * inner content and background and brings them back 1.8 seconds later through CallActive, which
 * restarts the levelUp animation. deActive clears GameManager's LevelUp flag and hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelUpControl : MonoBehaviour 
{
    public Text LvText;
    public Text PerText;
    public Text oldAtk;
    public Text atk;
    public Text oldDef;
    public Text def;
    public Text oldHp;
    public Text hp;
    public Image bar;
    public GameObject obj;
    public GameObject bg;
    public Animator anim; 

    public void Init(float lv, float per, float oldatk,float atkn ,float olddef,float defn,float oldhp,float hpn){
		LvText.text = "Lv." + lv;
		// per is a 0–1 fraction, so 0.4567 shows "45.67%" and fills the bar to the same fraction.
		PerText.text = (per * 100).ToString("F") + "%";
		bar.fillAmount = (per);
        oldAtk.text = oldatk +"";
        atk.text = atkn + "" ;
        oldDef.text = olddef +"";
        def.text = defn + "" ;
        oldHp.text = oldhp +"";
        hp.text = hpn + "";
    }

    public void ActiveThis(){
        gameObject.SetActive(true);
        bg.SetActive(false);
        obj.SetActive(false);
        // Invoke finds CallActive by its name string, so the string must match the method name.
        Invoke("CallActive", 1.8f);
    }
    public void ActiveNow(){
        gameObject.SetActive(true);
        CallActive();
    }
	
    private void CallActive(){
        obj.SetActive(true);
        bg.SetActive(true);
        // Plays levelUp from its start on layer 0 every time, even if it was already playing.
        anim.Play("levelUp", 0, 0f);
      


    }
    public void deActive(){
        GameManager.Instance.LevelUp = false;
        gameObject.SetActive(false);
    }
}
