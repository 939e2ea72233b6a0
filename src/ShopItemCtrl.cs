/*
 * Drives one shop entry. init fills name, price, icon and highlight from a ShopConfig.ShopItem and
 * disables the buy button when the item is already unlocked; the price shows in yuan for Chinese
 * and in dollars otherwise. buy reports a stat event and asks ShopManager to buy by productName.
 * toggleTips shows a tooltip whose title, color and text depend on the item type.
 */
using Item;
using Lean.Localization;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ShopItemCtrl : MonoBehaviour {
    [SerializeField]
    private Text itemNameText;
    [SerializeField]
    private Image icon;
    [SerializeField]
    private Text valueText;
    [SerializeField]
    private Sprite[] goldIcons;
    [SerializeField]
    private Sprite[] collectionIcons;
    [SerializeField]
    private GameObject itemLight;
    [SerializeField]
    private Transform tipsTf;
    [SerializeField]
    private Button btnBuy;
    [SerializeField]
    private Text btnBuyText;

    /// <summary>
    /// Set in init and read by buy and toggleTips, so init must come first.
    /// </summary>
    private ShopConfig.ShopItem shopItem;

    void Start () {

    }

    public void init(ShopConfig.ShopItem shopItem)
    {
        this.shopItem = shopItem;

        if (LeanLocalization.CurrentLanguage == "Chinese")
        {
            valueText.text = "￥" + shopItem.cnValue;
        }
        else
        {
            valueText.text = "$" + shopItem.value;
        }

        // Type 1 shows a gold icon chosen by goldIcon with no highlight; 2 loads a weapon icon and
        // 3 a head icon by the first id; 4 uses the first collection icon; any other type uses
        // goldIcons[1].
        if (shopItem.itemType == 1)
        {
            itemNameText.text = shopItem.itemName.ToString();
            icon.sprite = goldIcons[shopItem.goldIcon];
            itemLight.SetActive(false);
        }
        else if(shopItem.itemType == 2)
        {
            itemNameText.text = LeanLocalization.GetTranslationText(shopItem.itemName);
            icon.sprite = (Sprite)Resources.Load("WeaponIcon/weapon_icon_" + shopItem.itemId[0], 
                typeof(Sprite)) as Sprite;
            itemLight.SetActive(true);
            // Both unlock checks take the whole itemId list.
            if(!Weapon.WeaponManager.getInstance().isLocked(shopItem.itemId))
            {
                disableBuy();
            }
        }
        else if(shopItem.itemType == 3)
        {
            itemNameText.text = LeanLocalization.GetTranslationText(shopItem.itemName);
            icon.sprite = (Sprite)Resources.Load("HeadIcon/head_" + shopItem.itemId[0],
                typeof(Sprite)) as Sprite;
            itemLight.SetActive(true);
            if(Skin.SkinManager.getInstance().checkSkinIsUnlock(shopItem.itemId))
            {
                disableBuy();
            }
        }else if(shopItem.itemType == 4)
        {
            itemNameText.text = LeanLocalization.GetTranslationText(shopItem.itemName);
            icon.sprite = collectionIcons[0];
            itemLight.SetActive(false);
            if(!Weapon.WeaponManager.getInstance().isLocked(shopItem.itemId))
            {
                disableBuy();
            }
        }
        else
        {
            itemNameText.text = shopItem.itemName.ToString();
            icon.sprite = goldIcons[1];
        }
    }

    public void buy()
    {
        Dictionary<string, string> eventArguments = new Dictionary<string, string>();
        eventArguments.Add("productID", shopItem.productName);
        Common.StatUtil.onEvent("170000", eventArguments);

        Shop.ShopManager.getInstance().buyItem(shopItem.productName);
    }

    public void toggleTips()
    {
        string title = LeanLocalization.GetTranslationText("Item/Gold");
        // Defaults are the gold texts with quality color 1; types other than 1 replace them.
        Color tipsColor = Global.ColorConfig.qualityTextColors[1];
        string desc = LeanLocalization.GetTranslationText("Item/Desc/Gold");

        if (shopItem.itemType != 1)
        {
            title = LeanLocalization.GetTranslationText(shopItem.itemName);
            desc = LeanLocalization.GetTranslationText(shopItem.itemDesc);

            if (shopItem.itemType == 2)
            {
                tipsColor = Global.ColorConfig.qualityTextColors[Weapon.WeaponManager.getInstance().getWeaponQuality(shopItem.itemId[0])];
            }
            else if (shopItem.itemType == 3)
            {
                tipsColor = Global.ColorConfig.qualityTextColors[Skin.SkinManager.getInstance().getSkinQuality(shopItem.itemId[0])];
            }
            else if (shopItem.itemType == 4)
            {
                // Appends each weapon name to the description, with a separator after all but the
                // last, giving desc + A + sep + B + sep + C for three ids.
                if (shopItem.isBindedPack)
                {
                    int indexGrow = 0;
                    System.Text.StringBuilder ib = new System.Text.StringBuilder(desc);
                    foreach (int id in shopItem.itemId)
                    {
                        ib.Append(Weapon.WeaponManager.getInstance().getWeaponName(id));
                        if (indexGrow != shopItem.itemId.Count - 1)
                        {
                            ib.Append(getDotString());
                        }
                        indexGrow++;
                    }

                    desc = ib.ToString();
                }
            }
        }

        ItemTipsCtrl.show(tipsTf.position, title, tipsColor, desc);
    }

    private string getDotString()
    {
        // English gets a plain comma, Japanese the ideographic enumeration comma, any other
        // language a full-width comma.
        if(LeanLocalization.CurrentLanguage == "English")
        {
            return ",";
        }else if(LeanLocalization.CurrentLanguage == "Japanese")
        {
            return "、";
        }

        return "，";
    }

    public void disableBuy()
    {
        // Nothing in this class turns the button back on.
        btnBuy.interactable = false;
        btnBuyText.color = new Color(0.2470588f, 0.2470588f, 0.2470588f, 1f);
    }
}
