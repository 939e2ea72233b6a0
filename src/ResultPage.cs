/*
 * Post-battle result screen. init fills the rank score panel when RankManager has point info,
 * sizes the main image and schedules showReward half a second later. continueDuel spends 5 SP to
 * start another duel, or opens the SP purchase layer when there is too little. showReward offers
 * gold for the battle's wins through a summary dialog and grants it in the dialog's callback.
 */
using Common;
using DG.Tweening;
using Rank;
using System.Collections.Generic;
using UI.Dialog;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ResultPage : MonoBehaviour
{
    private GameManager gameManager;

    void Awake()
    {
    }

    // Use this for initialization
    void Start()
    {
        // Found by object name in Start, so continueDuel relies on Start having run.
        gameManager = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public void init(int skinNum, Color skinColor)
    {
        List<RankPointInfo> rankPointInfos = RankManager.getInstance().GetRankPointInfos();

        // The score panel is filled only when there is at least one RankPointInfo; null or empty
        // leaves it as it is.
        if (rankPointInfos != null && rankPointInfos.Count > 0)
        {
            Text scoreText = transform.Find("RankInfo/Rank Bar/ScorePanel/DivisionScore/Score").GetComponent<Text>();
            renderScoreText(scoreText, RankManager.getInstance().ballteEndScore());

            int addScoreRate = RankManager.getInstance().getRankAddRate();

            // Bonus-rate text is written only for positive rates.
            if (addScoreRate > 0)
            {
                Text addScoreRateText = transform.Find("RankInfo/Rank Bar/ScorePanel/ScoreBuf/Score").GetComponent<Text>();
                addScoreRateText.text = "+" + addScoreRate + "%";
            }

            GameObject detailObj = transform.Find("RankInfo/Rank Bar/ScorePanel/DivisionScore/Detail").gameObject;
            detailObj.SetActive(true);
        }

        transform.Find("Image").GetComponent<Image>().SetNativeSize();

        Invoke("showReward", 0.5f);
    }

    private void renderScoreText(Text scoreText, int score)
    {
        // Zero and gains get a "+" and a yellow tone; losses already carry their minus sign and
        // get a red tone.
        if (score >= 0)
        {
            scoreText.text = "+" + score;

            scoreText.color = new Color(0xff / 255f, 0xe3 / 255f, 0x5b / 255f);
        }
        else
        {
            scoreText.text = "" + score;
            scoreText.color = new Color(0xf5 / 255f, 0x72 / 255f, 0x5e / 255f);
        }
    }

    public void continueDuel()
    {
        if (!SpManager.getInstance().checkSP(5))
        {
            SpBuyLayer.showSpBuyLayer();
        }
        else
        {
            // SP is deducted and GameManager prepared before the scene load is requested;
            // LoadScene takes effect on a later frame, so the lines after it still run in this
            // one.
            SpManager.getInstance().minusSP(5);

            gameManager.rankSet();
            gameManager.startDuel();

            SceneManager.LoadScene("duel");

            RankManager.getInstance().gameStart();

            gameManager.DroiteVictory = 0;
            gameManager.GaucheVictory = 0;
        }
    }

    public void showScoreDetail()
    {
        GameObject detailPfb = ResourcesManager.getPrefab("ScoreDetailDialog");
        GameObject detailObj = (GameObject)Instantiate(detailPfb);
        detailObj.transform.SetParent(GameObject.Find("Canvas").transform, false);
    }

    public void showReward()
    {
        // No wins means no reward dialog.
        if (RankManager.getInstance().getBattleWinCount() <= 0)
        {
            return;
        }

        Item.ItemInfo goldInfo = new Item.ItemInfo();
        goldInfo.itemData = Item.ItemManager.getInstance().get(1);
        // Gold is wins times the current division's rewardGold, so 3 wins at 20 give 60; both
        // entries use item 1 with the same count.
        goldInfo.count = RankManager.getInstance().getBattleWinCount() * ConfigsManager.getInstance().divisionConfig.getDivision(RankManager.getInstance().getCurrRank()).rewardGold;        

        Item.ItemInfo videoInfo = new Item.ItemInfo();
        videoInfo.itemData = Item.ItemManager.getInstance().get(1);
        videoInfo.count = RankManager.getInstance().getBattleWinCount() * ConfigsManager.getInstance().divisionConfig.getDivision(RankManager.getInstance().getCurrRank()).rewardGold;

        SummaryRewardDialogCtrl.show(goldInfo, videoInfo, (List<Item.ItemInfo> itemList,bool isExRewarded) =>
        {
            // Adds goldInfo.count once for each entry in itemList and reports each grant with a
            // source chosen by isExRewarded.
            foreach(Item.ItemInfo itemInfo in itemList)
            {
                Gold.GoldManager.getInstance().addGold(goldInfo.count);

                Common.StatUtil.bonus(goldInfo.count, isExRewarded ? Common.StatUtil.BonusSource.REWARD_VIDEO : Common.StatUtil.BonusSource.FIGHT_VICTORY);
            }

            return;
        });
    }
}
