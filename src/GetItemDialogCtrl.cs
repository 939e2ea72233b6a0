/*
 * Reward dialog that lists items with tooltips or, in owned mode, shows one item next to an item
 * of id 1 with a given count. The static show and showOwned overloads instantiate the
 * GetItemDialog prefab under a parent, by default the object tagged ToastUI. They fill the dialog,
 * then store the callbacks. accept plays a rebound effect on the use button before calling
 * onAccepted with the shown list and destroying the dialog; close calls onClosed and destroys it.
 */
using Common;
using DG.Tweening;
using Item;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GetItemDialogCtrl : MonoBehaviour {

    public Action<List<ItemInfo>> onAccepted;
    public Action onClosed;

    private RectTransform panel;
    private Transform content;
    private Transform useBtn;
    private RectTransform tfBeforeItem;
    private RectTransform tfAfterItem;
    private Transform tfArrow;

    /// <summary>
    /// Set only by init with a non-empty list. Owned mode and empty input leave it null, and that
    /// null is what onAccepted receives.
    /// </summary>
    private List<ItemInfo> itemList;

    // Use this for initialization
    void Awake() {
        // Awake caches the child transforms, so init, ownedInit and setAcceptButtonName must run
        // after the prefab is instantiated, as the show methods do.
        panel = transform.Find("Panel") as RectTransform;
        content = panel.Find("Scroll View/Viewport/Content");
        useBtn = panel.Find("Bottom/UseButton");
        tfBeforeItem = panel.Find("OwnedContent/BeforeItem") as RectTransform;
        tfAfterItem = panel.Find("OwnedContent/AftereItem") as RectTransform;
        tfArrow = panel.Find("OwnedContent/Arrow");
    }

    // Use this for initialization
    void Start() {
        
    }

    public void init(List<ItemInfo> itemList, bool showItemName)
    {
        // The owned layout is hidden first, so a list dialog never shows it, even when the list is
        // empty.
        panel.Find("OwnedContent").gameObject.SetActive(false);
        if (itemList == null || itemList.Count == 0) return;
        // Lists of up to four items shrink the panel to 420 units tall; longer lists keep the
        // prefab's height.
        if (itemList.Count <= 4)
            panel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 420);
        this.itemList = itemList;
        GameObject itemPrefab = ResourcesManager.getPrefab("Item");
        foreach (ItemInfo info in itemList) {
            var itemObject = Instantiate(itemPrefab);
            itemObject.transform.SetParent(content, false);
            itemObject.GetComponent<ItemCtrl>().init(info, showItemName);
            itemObject.GetComponent<ItemCtrl>().openTips();
        }
    }

    public void ownedInit(ItemInfo itemInfo, int goldValue, bool showItemName)
    {
        // itemA, under BeforeItem, is the given item; itemB, under AfterItem, shows item id 1 with
        // goldValue as its count.
        panel.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 420);
        panel.Find("Scroll View").gameObject.SetActive(false);
        panel.Find("OwnedContent").gameObject.SetActive(true);
        GameObject itemPrefab = ResourcesManager.getPrefab("Item");
        var itemA = Instantiate(itemPrefab);
        itemA.transform.SetParent(tfBeforeItem, false);
        // SetAsFirstSibling places the item before the other children of BeforeItem in layout
        // order.
        itemA.transform.SetAsFirstSibling();
        itemA.GetComponent<ItemCtrl>().init(itemInfo, showItemName);
        itemA.GetComponent<ItemCtrl>().openTips();
        ItemInfo itemInfoB = new ItemInfo(ItemManager.getInstance().get(1), goldValue);
        var itemB = Instantiate(itemPrefab);
        itemB.transform.SetParent(tfAfterItem, false);
        itemB.GetComponent<ItemCtrl>().init(itemInfoB, showItemName);
        itemB.GetComponent<ItemCtrl>().openTips();
    }

    public void accept()
    {
        // The callback and hide run only when the rebound effect calls back, so the dialog stays
        // up during the animation.
        UI.Common.Effect.rebound(useBtn, () => {
            if (onAccepted != null)
                onAccepted(itemList);
            hide();
        });
    }

    public void close()
    {
        if (onClosed != null)
            onClosed();
        hide();
    }

    private void hide()
    {
        Destroy(gameObject);
    }

    public void setAcceptButtonName(string buttonName)
    {
        // Both the shadow Text and the Text on top get the name, so the two layers match.
        useBtn.Find("ShadowText").GetComponent<Text>().text = buttonName;
        useBtn.Find("ShadowText/Text").GetComponent<Text>().text = buttonName;
    }

    /// <summary>
    /// Callbacks are assigned after init; they are read only later, on a button press. An empty or
    /// null button name keeps the prefab's label.
    /// </summary>
    public static void show(Transform parent, List<ItemInfo> itemList, bool showItemName, string acceptButtonName = "", Action<List<ItemInfo>> onAccepted = null, Action onClosed = null)
    {
        GameObject tipsPrefab = ResourcesManager.getPrefab("GetItemDialog");
        var tipsObject = Instantiate(tipsPrefab);
        tipsObject.transform.SetParent(parent, false);
        GetItemDialogCtrl script = tipsObject.GetComponent<GetItemDialogCtrl>();
        script.init(itemList, showItemName);
        script.onAccepted = onAccepted;
        script.onClosed = onClosed;
        if (!string.IsNullOrEmpty(acceptButtonName))
            script.setAcceptButtonName(acceptButtonName);
    }

    public static void show(List<ItemInfo> itemList, bool showItemName, string acceptButtonName = "", Action<List<ItemInfo>> onAccepted = null, Action onClosed = null)
    {
        show(GameObject.FindGameObjectWithTag("ToastUI").transform, itemList, showItemName, acceptButtonName, onAccepted, onClosed);
    }

    /// <summary>
    /// C# picks this overload when exactly four arguments are given, because the other one would
    /// need an omitted optional parameter. It passes no close callback.
    /// </summary>
    public static void show(List<ItemInfo> itemList, bool showItemName, string acceptButtonName, Action<List<ItemInfo>> onAccepted)
    {
        show(itemList, showItemName, acceptButtonName, onAccepted, null);
    }

    public static void show(ItemInfo item, bool showItemName, string acceptButtonName = "", Action<List<ItemInfo>> onAccepted = null)
    {
        var list = new List<ItemInfo>();
        list.Add(item);
        show(list, showItemName, acceptButtonName, onAccepted);
    }

    public static void show(Transform parent, ItemInfo item, bool showItemName, Action<List<ItemInfo>> onAccepted, Action onClosed)
    {
        var list = new List<ItemInfo>();
        list.Add(item);
        show(parent, list, showItemName, "", onAccepted, onClosed);
    }

    /// <summary>
    /// Builds a one-off ItemData from the given fields and shows it with count 1, so the count
    /// label reads X1.
    /// </summary>
    public static void show(Transform parent, Sprite icon, string itemName, int quality, string itemDesc, bool showItemName, Action<List<ItemInfo>> onAccepted, Action onClosed)
    {
        ItemData data = new ItemData();
        data.name = itemName;
        data.icon = icon;
        data.quality = quality;
        data.desc = itemDesc;
        show(parent, new ItemInfo(data, 1), showItemName, onAccepted, onClosed);
    }

    public static void showOwned(Transform parent, ItemInfo item, int goldValue, bool showItemName, string acceptButtonName = "", Action<List<ItemInfo>> onAccepted = null, Action onClosed = null)
    {
        GameObject tipsPrefab = ResourcesManager.getPrefab("GetItemDialog");
        var tipsObject = Instantiate(tipsPrefab);
        tipsObject.transform.SetParent(parent, false);
        GetItemDialogCtrl script = tipsObject.GetComponent<GetItemDialogCtrl>();
        script.ownedInit(item, goldValue, showItemName);
        script.onAccepted = onAccepted;
        script.onClosed = onClosed;
        if (!string.IsNullOrEmpty(acceptButtonName))
            script.setAcceptButtonName(acceptButtonName);
    }

    public static void showOwned(ItemInfo item, int goldValue, bool showItemName, string acceptButtonName = "", Action<List<ItemInfo>> onAccepted = null, Action onClosed = null)
    {
        showOwned(GameObject.FindGameObjectWithTag("ToastUI").transform, item, goldValue, showItemName, acceptButtonName, onAccepted, onClosed);
    }
}
