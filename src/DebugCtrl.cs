using UnityEngine;

using Weapon;
using UnityEngine.UI;

public class DebugCtrl : MonoBehaviour {

    public GameObject page;

    public InputField input;

    void Start(){
        // Ten or more unlocked weapons turns GM mode on by itself at start.
        if(WeaponManager.getInstance().getUnlockedWeapoinList().Count >= 10){
            DebugManager.getInstance().openGM();
            DebugManager.getInstance().isDebugMode();
        }
    }

    public void btnGM() {
        DebugManager.getInstance().openGM();
        DebugManager.getInstance().gm();
        DebugManager.getInstance().isDebugMode();
    }

    public void btnSetRankPoint() {
        int 
        value;
        // Empty or non-numeric text reads as zero. Zero or negative values are ignored, but the
        // page still closes.
        int.TryParse(input.text, out value);
        if(value > 0){
            SaveData.getInstance().rankPoint = value;
        }
        page.SetActive(false);
    }
}
