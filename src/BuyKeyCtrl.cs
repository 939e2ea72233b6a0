/*
 * Runs a popup that offers to buy a treasure-box key with gold. The static Show instantiates the
 * prefab under Canvas/ToastUI and calls init, which stores the box type and fills the text with
 * its cost. btnBuy and btnClose then act on that stored type. Analytics go to event 150003 for
 * silver boxes and to 150004 for any other type.
 */
using Lean.Localization;
using Treasure;
using UnityEngine;
using UnityEngine.UI;

public class BuyKeyCtrl : MonoBehaviour
{
    [SerializeField]
    Text detailText;
    [SerializeField]
    Transform buyBtn;
    [SerializeField]
    Transform closeBtn;

    BoxType boxType;

    public void init(BoxType t)
    {
        detailText.text = string.Format(LeanLocalization.GetTranslationText("UI/NoKeyText"), TreasureManager.getInstance().getBuyKeyCost(t));
        boxType = t;
    }

    public void btnClose()
    {
        // Destroy waits until the press effect finishes, while the close event is logged at once.
        UI.Common.Effect.rebound(closeBtn, delegate
        {
            Destroy(gameObject);
        });
        var m1 = new System.Collections.Generic.Dictionary<string, string>();
        string eventId = (BoxType.Silver == boxType) ? "150003" : "150004";
        m1.Add("type", "2");
        Common.StatUtil.onEvent(eventId, m1);
    }

    public void btnBuy()
    {
        UI.Common.Effect.rebound(buyBtn, delegate
        {
            // The purchase call decides success. On success the popup closes and the cost, read
            // again here, is logged; otherwise a not-enough-coins notice shows and the popup stays
            // open.
            if (TreasureManager.getInstance().useGoldBuyKeyByBoxType(boxType, TreasureManager.getInstance().getBuyKeyCost(boxType)))
            {
                Destroy(gameObject);
                string eventId = (BoxType.Silver == boxType) ? "150003" : "150004";
                var m2 = new System.Collections.Generic.Dictionary<string, string>();
                m2.Add("type", "2");
                Common.StatUtil.onEvent(eventId, m2);
                Common.StatUtil.buy((BoxType.Silver == boxType) ? "Key_1" : "Key_2", 1, TreasureManager.getInstance().getBuyKeyCost(boxType));

            }
            else
            {
                UI.NoticeMessage.showNotices("UI/NoCoins");
            }
        });
    }

    /// <summary>
    /// 入口函数
    /// </summary>
    public static BuyKeyCtrl Show(BoxType t)
    {
        GameObject go = Instantiate(Resources.Load("Prefabs/UI/BuyKey")) as GameObject;
        go.transform.SetParent(GameObject.Find("Canvas/ToastUI").transform, false);
        BuyKeyCtrl ctrl = go.GetComponent<BuyKeyCtrl>();
        ctrl.init(t);
        string eventId = (BoxType.Silver == t) ? "150003" : "150004";
        var m2 = new System.Collections.Generic.Dictionary<string, string>();
        m2.Add("type", "1");
        Common.StatUtil.onEvent(eventId, m2);
        return ctrl;
    }
}
