/*
 * Shows the player's gold in a text label. Start sets the label, and the gold manager's refresh
 * event keeps it current until the component is destroyed. The buy handler plays a rebound effect,
 * then opens one of two purchase screens depending on Global.IAP_ENABLE.
 */
using UI.Common;
using UnityEngine;

namespace Gold
{
    public class GoldDisplayCtrl : MonoBehaviour
    {
        public UnityEngine.UI.Text gold;
        public Transform button;

        // Start is called before the first frame update
        void Start()
        {
            gold.text = GoldManager.getInstance().getGold().ToString();
			GoldManager.getInstance().goldRefreshEvent.AddListener(refresh);
        }

		private void OnDestroy()
		{
			// Unsubscribing stops the manager from calling refresh on a destroyed component.
			GoldManager.getInstance().goldRefreshEvent.RemoveListener(refresh);
		}

		private void refresh(int g)
        {
            gold.text = g.ToString();
		}

        public void btnBuy()
        {
            Effect.rebound(button, () => {
				if (Global.IAP_ENABLE)
				{
					ShopLayerIAP.Show();
				}
				else
				{
					BuyGoldCtrl.Show();
				}

			});
        }
	}
}
