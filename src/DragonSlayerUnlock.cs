/*
 * Popup offering the weapon with id 31. Start marks DragonSlayerShow and disables the button when
 * RankManager says it cannot be unlocked; btnGet closes the popup and unlocks the weapon if that
 * is still allowed.
 */
using UnityEngine;
using Rank;
using UnityEngine.UI;

public class DragonSlayerUnlock : MonoBehaviour
{

    public Button button;

    // Use this for initialization
    void Start()
    {
        if (SaveData.getInstance().DragonSlayerShow == 0) {
            SaveData.getInstance().DragonSlayerShow = 1;
        }
        if (!RankManager.getInstance().canUnlockDragonSlayer())
        {
            button.interactable = false;
        }
    }

    public void btnClose() {
        GameObject.Destroy(this.gameObject);
    }

    public void btnGet() {
        // Destroy is deferred to the end of the frame, so the unlock below still runs.
        GameObject.Destroy(this.gameObject);
        if (RankManager.getInstance().canUnlockDragonSlayer())
        {
            Weapon.WeaponManager.getInstance().unlock(31);
        }
    }

    public static GameObject Load()
    {
        return Instantiate(Resources.Load("Prefabs/UI/DragonSlayer/DragonSlayerUnlock")) as GameObject;
    }
}
