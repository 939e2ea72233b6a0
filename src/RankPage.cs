/*
 * Shows the state of two rank buffs, Glory and Aegis, refreshed every second, and hosts the
 * buttons that open the buff purchase layer and start a ranked match. Each buff has its own list
 * of UI objects, which refreshState toggles by fixed index: 0 and 1 swap between the active and
 * inactive graphics, 4 and 5 hold a label and a value, and 6 shows only in the expired state. The
 * go button plays an "action" animation, then after 0.3 seconds raises goEvent and returns to
 * "wait".
 */
using Common;
using Lean.Localization;
using Rank;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class RankPage : MonoBehaviour {

    public List<GameObject> honer;
    public List<GameObject> shelter;
    public GameObject rankBuffBuyLayer;
    public GameObject goBtn;
    public UnityEvent goEvent;

    void Start () {
        // Called by method name at once and then every second, so the countdown text ticks while
        // the page is open.
        InvokeRepeating("refreshBySec", 0, 1f);        
        DBones.GoButtonShow("wait", "paiweisai", this.goBtn, 1);
    }

    private void refreshBySec()
    {
        RankBuff rankBuffHoner = RankManager.getInstance().getRankBuffByType(RankBuffType.KratosGlory);
        RankBuff rankBuffShelter = RankManager.getInstance().getRankBuffByType(RankBuffType.KratosAegis);

        refreshState(rankBuffHoner, honer);
        refreshState(rankBuffShelter, shelter);
    }

    private void refreshState(RankBuff rb,List<GameObject> list)
    {
        // Expired: objects 1 and 6 are shown and 0 and 4 are hidden; otherwise the reverse, plus a
        // label and a value picked by count type. Each list needs at least seven entries.
        if (rb.Over())
        {
            list[0].SetActive(false);
            list[1].SetActive(true);
            list[4].SetActive(false);
            list[6].SetActive(true);
            return;
        }

        list[1].SetActive(false);
        list[0].SetActive(true);

        list[4].SetActive(true);

        list[6].SetActive(false);
        if(rb.GetBuffCountType() == RankBuffCountType.Time)
        {
            list[4].GetComponent<Text>().text = LeanLocalization.GetTranslationText("Division/Title12");
            // Time buffs show the time left as mm:ss, measured from their start time; count buffs
            // show their count.
            list[5].GetComponent<Text>().text = getTimeSpanString(DateTime.Now, (rb as RankBuffTime).startTime);
            return;
        }

        if (rb.GetBuffCountType() == RankBuffCountType.Count)
        {
            list[4].GetComponent<Text>().text = LeanLocalization.GetTranslationText("Division/Title13");
            list[5].GetComponent<Text>().text = (rb as RankBuffCount).count.ToString();
            return;
        }
    } 
    
    private string getTimeSpanString(DateTime now,DateTime last)
    {
        // Time left is rankBuffMaxTime minutes minus the elapsed time; with a maximum of 30 and
        // 125 s elapsed, sec is 5, min 2, leftMin 27 and leftSec 54, giving "27:54". Values under
        // 10 get a leading zero.
        TimeSpan ts = now - last;
        long totalSec = Convert.ToInt64(ts.TotalSeconds);
        long sec = totalSec % 60;
        long min = (totalSec - sec) / 60;

        long leftMin = ConfigsManager.getInstance().systemConfig.rankBuffMaxTime - min - 1;
        long leftSec = (60 - sec) - 1;

        string leftMinStr;
        if (leftMin >= 10)
        {
            leftMinStr = (leftMin).ToString();
        }
        else
        {
            leftMinStr = "0" + leftMin;
        }
        string leftSecStr;
        if (leftSec >= 10)
        {
            leftSecStr = (leftSec).ToString();
        }
        else
        {
            leftSecStr = "0"+ leftSec;
        }

        return leftMinStr + ":" + leftSecStr;
    }

    public void btnActiveHoner()
    {
        // Both buy buttons create the same prefab, set it to one buff type, parent it under
        // Canvas/ToastUI and send a stat event with their own code.
        RankBuffRewardVideo obj = ((GameObject)Instantiate(rankBuffBuyLayer)).GetComponent<RankBuffRewardVideo>();
        obj.init(RankBuffType.KratosGlory);
        obj.gameObject.transform.SetParent(GameObject.Find("Canvas/ToastUI").transform, false);

        StatUtil.onEvent("130001");
    }

    public void btnActiveShelter()
    {
        RankBuffRewardVideo obj = ((GameObject)Instantiate(rankBuffBuyLayer)).GetComponent<RankBuffRewardVideo>();
        obj.init(RankBuffType.KratosAegis);
        obj.gameObject.transform.SetParent(GameObject.Find("Canvas/ToastUI").transform, false);

        StatUtil.onEvent("130004");
    }

    public void btnGo()
    {
        DBones.GoButtonShow("action", "paiweisai", this.goBtn, 1);
        // The delay lets the action animation play before goEvent fires.
        Invoke("go", 0.3f);
    }

    public void go()
    {
        goEvent.Invoke();
        DBones.GoButtonShow("wait", "paiweisai", this.goBtn, 1);
    }
}
