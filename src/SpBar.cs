/*
 * Shows the player's stamina as a fill bar and count against a cap of 30, with a plus button below
 * the cap and a buy action that opens the stamina purchase popup. It redraws on the stamina
 * manager's refresh event and shows the time string from its timer event.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using TMPro;
using UI;

public class SpBar : MonoBehaviour
{
    private GameManager gameManager;

    public Image bar;
    public TextMeshProUGUI txtSP;
    public TextMeshProUGUI txtTime;
    public GameObject oPlus;

    void Start()
    {
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();

        SpManager.getInstance().spRefresh.AddListener(refreshSP);
        SpManager.getInstance().spTimeRefresh.AddListener(refreshSpTime);

        refreshSP();
    }

    void OnDestroy()
    {
        // Removes the listeners, so the persistent stamina manager does not call into this
        // destroyed bar.
        SpManager.getInstance().spRefresh.RemoveListener(refreshSP);
        SpManager.getInstance().spTimeRefresh.RemoveListener(refreshSpTime);
    }

    public void refreshSpTime(string time)
    {
        txtTime.text = time;
    }

    private void refreshSP()
    {
        var sp = SaveData.getInstance().SP;
        // For example, 15 stamina gives a fill of 0.5, the text 15/30 and a visible plus; 30 or
        // more hides the plus.
        var amount = (float)sp / 30;
        bar.fillAmount = amount;
        txtSP.text = sp.ToString() + "/" + 30.ToString();
        if (amount >= 1)
        {
            oPlus.SetActive(false);
        }
        else
        {
            oPlus.SetActive(true);
        }
    }

    public void btnBuy()
    {
        SpBuyLayer.showSpBuyLayer();
    }
}
