/*
 * Shows unlock progress as bar.fillAmount = curr/max plus a two-colored curr/max label, so
 * refresh(3, 12) fills a quarter.
 */
using UI;
using UnityEngine;
using UnityEngine.UI;

namespace Pack
{
    public class PackUnlockBar : MonoBehaviour
    {
        public Image bar;
        public Text text;

        public void refresh(int curr, int max)
        {
            float percent = ((float)curr) / ((float)max);
            this.bar.fillAmount = percent;
            this.text.text = string.Format("<color=#0C5095>{0}</color>/<color=#69006D>{1}</color>", curr, max);
        }
    }

}
