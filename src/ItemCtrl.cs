/*
 * Draws one item cell: icon, optional name, X-count label and quality-coloured background. It also
 * keeps tooltip text, which toggleTips shows through ItemTipsCtrl at tipsTf's position. init must
 * run before openTips(), because that overload reads the stored item.
 */
using Item;
using UnityEngine;
using UnityEngine.UI;

public class ItemCtrl : MonoBehaviour {

    [SerializeField] private Image icon;
    [SerializeField] private Text countText;
    [SerializeField] private Text itemName;
    [SerializeField] private Image imgBg;
    [SerializeField] private GameObject imgBoard;
    [SerializeField] private Transform tipsTf;

    private string tipsTitle;
    private Color tipsTitleColor;
    private string tipsDesc;
    /// <summary>
    /// Tooltips stay off until one of the openTips overloads runs; toggleTips does nothing before
    /// then.
    /// </summary>
    private bool isShowTips = false;
    private ItemInfo item;

    // Use this for initialization
    void Start() {
        
    }

    public void init(int itemId, int count, bool displayItemName = false, bool isOpenedTips = true)
    {
        init(new ItemInfo(ItemManager.getInstance().get(itemId), count), displayItemName, isOpenedTips);
    }

    public void init(ItemInfo item, bool displayItemName = false, bool isOpenedTips = true)
    {
        this.item = item;
        icon.sprite = item.itemData.icon;
        if (!displayItemName)
        {
            itemName.gameObject.SetActive(false);
        }
        else
        {
            itemName.text = item.itemData.name;
            itemName.gameObject.SetActive(true);
        }
        countText.text = "X" + item.count;
        // A count of 0 hides the count label and its board; any other count, negative included,
        // shows them.
        if (item.count == 0)
        {
            countText.gameObject.SetActive(false);
            imgBoard.SetActive(false);
        }
        else
        {
            countText.gameObject.SetActive(true);
            imgBoard.SetActive(true);
        }
        // quality indexes Global.ColorConfig.qualityColors, so it must be a valid index; qualities
        // above 2 also turn on the Light child.
        imgBg.transform.Find("Light").gameObject.SetActive(item.itemData.quality > 2);
        imgBg.color = Global.ColorConfig.qualityColors[item.itemData.quality];
        if (isOpenedTips)
            openTips();
    }

    public void setIconScale(float scale)
    {
        icon.transform.localScale = new Vector3(scale, scale, scale);
    }

    public void setIconXY(int x, int y)
    {
        Vector3 v = icon.transform.localPosition;
        // Offsets are added to the current position, so repeated calls accumulate.
        v.x += x;
        v.y += y;
        icon.transform.localPosition = v;
    }

    public void openTips()
    {
        isShowTips = true;
        tipsTitle = item.itemData.name;
        tipsTitleColor = Global.ColorConfig.qualityTextColors[item.itemData.quality];
        tipsDesc = item.itemData.desc;
    }

    /// <summary>
    /// Overrides the tip content with any given text, independent of the item.
    /// </summary>
    public void openTips(string title, Color titleColor, string desc)
    {
        isShowTips = true;
        tipsTitle = title;
        tipsTitleColor = titleColor;
        tipsDesc = desc;
    }

    public void hideTips()
    {
        // Hides tipsTf itself, not the ItemTipsCtrl popups that toggleTips creates.
        tipsTf.gameObject.SetActive(false);
    }

    public void toggleTips()
    {
        if (!isShowTips)
            return;
        ItemTipsCtrl.show(tipsTf.position, tipsTitle, tipsTitleColor, tipsDesc);
    }
}
