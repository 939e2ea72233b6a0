/*
 * In-app purchase shop panel. Start builds a ShopItemCtrl from the prefab for each configured item
 * with index 3 or more, keyed by item id, then refreshes the gold-video control and the no-ads
 * button and subscribes to ShopManager.onItemBuy; OnDestroy removes that listener. For each
 * purchase, processBuyProduct either refreshes the no-ads state or disables the matching entry and
 * shows what was obtained. Show creates the panel from Resources under Canvas/ToastUI and logs an
 * open event; close logs a close event and destroys the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Lean.Localization;

public class ShopLayerIAP : MonoBehaviour {
    public GoldVideoGetCtrl goldVideoGetCtrl;
    public Button btnNoAD;
    public GameObject restoredOBJ;

    [SerializeField]
    private Transform itemTf;
    [SerializeField] 
    private GameObject shopItemPrefab;

    /// <summary>
    /// Item ids must be unique, since Dictionary.Add throws on a repeated key; only items with
    /// index 3 or more have an entry.
    /// </summary>
    private Dictionary<int, ShopItemCtrl> itemDic = new Dictionary<int, ShopItemCtrl>();

    // Use this for initialization
    void Start()
    {
        foreach (ShopConfig.ShopItem item in ConfigsManager.getInstance().shopConfig.shopItems)
        {
            if (item.index >= 3)
            {
                ShopItemCtrl obj = ((GameObject)Instantiate(shopItemPrefab, itemTf, false)).GetComponent<ShopItemCtrl>();
                obj.init(item);
                itemDic.Add(item.id, obj);
            }
        }

        goldVideoGetCtrl.refresh();

        if (btnNoAD == null)
        {
            Debug.Log("BtnNOAN null");
        }

        refresh();

        // Subscribed after the entries exist so processBuyProduct can find them.
        Shop.ShopManager.getInstance().onItemBuy.AddListener(processBuyProduct);
    }

    private void OnDestroy()
    {
        // Removed so ShopManager no longer calls into a destroyed panel.
        Shop.ShopManager.getInstance().onItemBuy.RemoveListener(processBuyProduct);
    }

    public void buyNoAds()
    {
        string id = "Pay_NoAds";
        Shop.ShopManager.getInstance().buyItem(id);
    }

    public static void Show()
    {
        GameObject obj = Instantiate(Resources.Load("Prefabs/UI/ShopIAP")) as GameObject;
        obj.transform.SetParent(GameObject.Find("Canvas/ToastUI").transform, false);

        Dictionary<string, string> eventArguments = new Dictionary<string, string>();
        eventArguments.Add("type", "1");
        Common.StatUtil.onEvent("150005", eventArguments);
    }

    public void restored()
    {
        Shop.ShopManager.getInstance().restored();
    }

    public void refresh()
    {
        // With ads banned the button is disabled, its text greyed by rich text and the restore
        // object hidden; otherwise only the text is set.
        if (SaveData.getInstance().banAds)
        {
            btnNoAD.interactable = false;
            btnNoAD.GetComponentInChildren<Text>().text = "<color=#6b6b6b>"
                + LeanLocalization.GetTranslationText("Shop/NoAD") + "</color>";
            restoredOBJ.SetActive(false);
        }
        else
        {
            btnNoAD.GetComponentInChildren<Text>().text = LeanLocalization.GetTranslationText("Shop/Pay_DetailAD");
        }
    }

    public void close()
    {
        Dictionary<string, string> eventArguments = new Dictionary<string, string>();
        eventArguments.Add("type", "2");
        Common.StatUtil.onEvent("150005", eventArguments);

        Destroy(gameObject);
    }

    private void processBuyProduct(ShopConfig.ShopItem item)
    {
        // Type 0 refreshes the no-ads state; 2, 3 and 4 disable their entry and show the weapon,
        // skin or every bundled weapon; any other type shows a gold dialog for itemCount.
        if (item.itemType == 0)
        {
            refresh();
        }
        else if(item.itemType == 2)
        {
            itemDic[item.id].disableBuy();
            GetItemDialogCtrl.show(new Item.ItemInfo(
                new Item.ItemData() {
                    name = Weapon.WeaponManager.getInstance().getWeaponName(item.itemId[0]),
                    icon = (Sprite)Resources.Load("WeaponIcon/weapon_icon_" + item.itemId[0],
                    typeof(Sprite)) as Sprite,
                    quality = Weapon.WeaponManager.getInstance().getWeaponQuality(item.itemId[0]),
                    desc = Weapon.WeaponManager.getInstance().getWeaponDesc(item.itemId[0])
                }, 1
                ), true, LeanLocalization.GetTranslationText("UI/OK"), null);
        }
        else if(item.itemType == 3)
        {
            itemDic[item.id].disableBuy();
            // The dialog loads its skin icon from HeadIcon/icon/icon_, a different path from the
            // shop entry's HeadIcon/head_.
            GetItemDialogCtrl.show(new Item.ItemInfo(
                new Item.ItemData()
                {
                    name = Skin.SkinManager.getInstance().getSkinName(item.itemId[0]),
                    icon = (Sprite)Resources.Load("HeadIcon/icon/icon_" + item.itemId[0],
                    typeof(Sprite)) as Sprite,
                    quality = Skin.SkinManager.getInstance().getSkinQuality(item.itemId[0]),
                    desc = Skin.SkinManager.getInstance().getSkinDesc(item.itemId[0])
                }, 1
                ), true, LeanLocalization.GetTranslationText("UI/OK"), null);
        }
        else if(item.itemType == 4)
        {
            itemDic[item.id].disableBuy();
            List<Item.ItemInfo> infoList = new List<Item.ItemInfo>();
            foreach (int id in item.itemId)
            {
                Item.ItemData data = new Item.ItemData();
                data.name = Weapon.WeaponManager.getInstance().getWeaponName(id);
                data.icon = (Sprite)Resources.Load("WeaponIcon/weapon_icon_" + id,
                    typeof(Sprite)) as Sprite;
                data.quality = Weapon.WeaponManager.getInstance().getWeaponQuality(id);
                data.desc = Weapon.WeaponManager.getInstance().getWeaponDesc(id);          
                infoList.Add(new Item.ItemInfo(data,1));
            }
            GetItemDialogCtrl.show(infoList, true, LeanLocalization.GetTranslationText("UI/OK"), null);
        }
        else
        {
            UI.GetGoldDialogCtrl.show(item.itemCount);
        }
    }
}
