/*
 * Shows the key count for one treasure box type with its icon, and opens the key purchase view for
 * that type. show() stores the type that the shared key refresh event later redraws, so it must
 * run before refreshes show the right count; the listener added in Start is removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Treasure;

public class BoxKeyCtrl : MonoBehaviour
{
    public Image icon;
    public Sprite silver, gold;
    public Text num;
    public Transform button;

    private BoxType boxType;

    private void Start()
    {
        TreasureManager.getInstance().keyRefreshEvent.AddListener(refresh);
    }

    private void OnDestroy()
    {
        TreasureManager.getInstance().keyRefreshEvent.RemoveListener(refresh);
    }

    public void show(BoxType t)
    {
        // Types other than Silver and Gold leave the icon and count unchanged but are still
        // stored.
        if (t == BoxType.Silver)
        {
            icon.sprite = silver;
            num.text = TreasureManager.getInstance().getKeysByBoxType(BoxType.Silver).ToString();
        }
        else if (t == BoxType.Gold)
        {
            icon.sprite = gold;
            num.text = TreasureManager.getInstance().getKeysByBoxType(BoxType.Gold).ToString();
        }
        boxType = t;
    }

    /// <summary>
    /// Any box type's key change redraws the count of the box type on display.
    /// </summary>
    private void refresh(BoxType t)
    {
        num.text = TreasureManager.getInstance().getKeysByBoxType(boxType).ToString();
    }

    public void btnBuy()
    {
        UI.Common.Effect.rebound(button, () =>
        {
            BuyKeyCtrl.Show(boxType);
        });
    }
}
