/*
 * Fills one weapon slot: the icon is loaded from Resources by weapon index, the frame sprite is
 * picked by the weapon's quality from WeaponConfig, and the light effect shows only for quality
 * above 2.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SlotItem : MonoBehaviour {

    public List<Sprite> qualities;
    public Image qualitie;
    public Image lightEffect;
    public Image icon;

    public void refresh(int index)
    {
        Sprite spr = (Sprite)Resources.Load("WeaponIcon/weapon_icon_" + index, 
            typeof(Sprite)) as Sprite;
        icon.sprite = spr;

        // index must be valid in the weapons list, and the weapon's quality must be a valid index
        // into qualities.
        WeaponConfig.Weapon weapon = ConfigsManager.getInstance().weaponConfig.weapons[index];

        qualitie.sprite = qualities[weapon.quality];
       
        if(weapon.quality > 2)
        {
            lightEffect.gameObject.SetActive(true);
        }
        else
        {
            lightEffect.gameObject.SetActive(false);
        }
    }
}
