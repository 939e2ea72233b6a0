/*
 * Plays the reveal of a treasure box reward. The static Show builds the popup from a resource
 * prefab, fills it through show, and parents it under the ToastUI canvas node. show picks the
 * silver or gold box animation, sets the item's title, icon, count and light colour from the
 * treasure type, and schedules the reveal by Invoke: box light at 0.3 s, item at 0.5 s, title at
 * 1.3 s, and for an already unlocked item a change-to-gold step at 2.1 s with the gold shown 0.6 s
 * later. Closing is refused until the title has appeared.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using DragonBones;
using Treasure;
using Skin;
using Weapon;
using Gold;
using System.Collections.Generic;

public class TreasureBoxShowCtrl : MonoBehaviour
{
    public List<GameObject> treasureBoxAnis;
    public ParticleSystem boxLight;
    public List<ParticleSystem> boxLightInsides;
    public List<ParticleSystem> itemLights;
    public GameObject box;
    public GameObject item;

    /// <summary>
    /// Used by the timed steps; show declares a local of the same name for the box object, which
    /// hides this field only inside show.
    /// </summary>
    public UnityEngine.Animation ani;
    public Text itemTitle;
    public Image itemIcon;
    public Text itemNum;
    public GameObject changeGold;
    public GameObject unlockedFlag;
    public Text goldNum;

    private bool canClose;

    public void show(BoxType t, TreasureType tt, int param, bool isUnlocked)
    {
        // Index 0 holds the silver box and its model, index 1 the gold one; any type other than
        // Gold uses silver.
        var ani = treasureBoxAnis[0];
        var modelStr = "yinbaoxiang";
        if (t == BoxType.Gold)
        {
            ani = treasureBoxAnis[1];
            modelStr = "jinbaoxiang";
        }
        ani.SetActive(true);
        changeLightColor(t);
        UnityFactory.factory.BuildArmatureComponent("Armature", modelStr, "", "", ani).animation.Play("action", 1);

        var price = 0;
        // Starts from a fixed prefix and appends the item's name, or a fixed word for a gold
        // reward.
        string title = "恭喜获得";
        if (tt == TreasureType.Weapon)
        {
            title += WeaponManager.getInstance().getWeaponName(param);
            itemIcon.sprite = WeaponManager.getInstance().getWeaponSprite(param);
            changeItemLightColor(WeaponManager.getInstance().getWeaponQuality(param));
            itemNum.text = "";            
            // Only weapons and skins set price, so a gold reward keeps 0.
            price = WeaponManager.getInstance().getWeaponPrice(param);
        }
        else if (tt == TreasureType.Skin)
        {
            title += SkinManager.getInstance().getSkinName(param);
            itemIcon.sprite = SkinManager.getInstance().getSkinIconSprite(param);
            itemIcon.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            changeItemLightColor(SkinManager.getInstance().getSkinQuality(param));
            itemNum.text = "";
            price = SkinManager.getInstance().getSkinPrice(param);
        }
        else if (tt == TreasureType.Gold)
        {
            title += "金币";
            // Gold always uses icon 0 and quality 1 lights; its count shows as X followed by
            // param, e.g. X50 for 50.
            itemIcon.sprite = GoldManager.getInstance().getGoldIcon(0);
            changeItemLightColor(1);
            itemNum.text = "X" + param;
        }
        itemTitle.text = title;

        // These steps are invoked by method name, so the names must stay in sync.
        Invoke("boxOpened", 0.3f);
        Invoke("boxShow", 0.5f);
        Invoke("titleShow", 1.3f);
        if (isUnlocked)
        {
            Invoke("changeGoldShow", 2.1f);
            goldNum.text = price.ToString();
            unlockedFlag.SetActive(true);
        }
        else
        {
            unlockedFlag.SetActive(false);
        }
    }

    private void changeGoldShow()
    {
        ani.Play("TreasureChange");
        Invoke("changeGoldShow2", 0.6f);
    }
    private void changeGoldShow2()
    {
        changeGold.SetActive(true);
    }

    private void boxOpened()
    {
        boxLight.gameObject.SetActive(true);
        ani.Play("TreasureShow");
    }

    private void boxShow()
    {
        item.SetActive(true);
    }

    private void titleShow()
    {
        itemTitle.transform.parent.gameObject.SetActive(true);
        canClose = true;
    }

    private void changeLightColor(BoxType t)
    {
        Color color = Color.white;
        // Gold boxes keep their inside-light colours; only other box types are reset to white.
        if (t == BoxType.Gold)
        {
            return;
        }

        foreach (var light in boxLightInsides)
        {
            var main = light.main;
            main.startColor = color;
        }
    }

    private void changeItemLightColor(int quality)
    {
        Color color = Color.white;

        // Qualities 1 to 4 each parse a fixed colour; any other quality keeps white.
        if (quality == 1)
        {
            ColorUtility.TryParseHtmlString("#20ff4f", out color);
        }
        else if (quality == 2)
        {
            ColorUtility.TryParseHtmlString("#00f0ff", out color);
        }
        else if (quality == 3)
        {
            ColorUtility.TryParseHtmlString("#7e00ff", out color);
        }
        else if (quality == 4)
        {
            ColorUtility.TryParseHtmlString("#ffe21d", out color);
        }

        foreach (var light in itemLights)
        {
            var main = light.main;
            main.startColor = color;
        }
    }

    public void btnClose()
    {
        // Ignored until titleShow has run at 1.3 s.
        if (!canClose)
        {
            return;
        }
        Destroy(gameObject);
    }

    public static void Show(BoxType t, TreasureType tt, int param, bool isUnlocked)
    {
        var obj = Instantiate(Resources.Load("Prefabs/UI/TreasureBoxShow")) as GameObject;
        var ctrl = obj.GetComponent<TreasureBoxShowCtrl>();
        ctrl.show(t, tt, param, isUnlocked);
        obj.transform.SetParent(GameObject.Find("Canvas/ToastUI").transform, false);
    }
}
