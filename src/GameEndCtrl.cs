using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UI.LevelUI;
using System.Collections.Generic;
using Common;
using Duel;
using Level;

/// <summary>
/// Round-end timeline driven by timeToReset, which counts down once per FixedUpdate.
/// </summary>
public class GameEndCtrl : MonoBehaviour {

    /// <summary>
    /// The value 1 means idle. endRound sets it to 200, and FixedUpdate counts it down by one each
    /// fixed step.
    /// </summary>
    public int timeToReset = 1;

    [SerializeField]
    private GameObject header1, header2, endMessage;

    [SerializeField]
    private List<DeadCtrl> deadCtrlList;

    private void Start() {
    }

    private void FixedUpdate() {
        // This check runs before the decrement, so settle runs once, on the step when the counter
        // equals 100.
        if (timeToReset == 100) {
            this.settle();
        }
        if (timeToReset > 1)
        {
            timeToReset--;
            // At 2 the round ends and the scene reloads. In Level mode showLevelEndMessage has
            // already run at 40 and loaded its own scene.
            if (timeToReset == 2)
            {
                GameManager.Instance.endRound();
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);
            }
        }
        // At 40 any transition overlays are hidden. FindObjectsOfTypeAll also finds the inactive
        // ones.
        if(timeToReset == 40)
        {
            foreach (var v in Resources.FindObjectsOfTypeAll<TransisionScene>())
            {
                v.gameObject.SetActive(false);
            }
            if (GameManager.Instance.duelType == Duel.DuelType.Level) {
                showLevelEndMessage();
            }
        }
    }

    public void endRound(bool isPlayer1Win)
    {
        // Both heads are frozen so the physics cannot move them while the end sequence plays.
        header1.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
        header2.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
        timeToReset = 200;
        GameManager.Instance.isLeftWin = isPlayer1Win;
        if (isPlayer1Win)
            GameManager.Instance.GaucheVictory += 1;
        else
            GameManager.Instance.DroiteVictory += 1;
        this.logStatForPlayerWin(isPlayer1Win);

        //显示人物死亡动画
        showEndMessage(isPlayer1Win);
        if (!isPlayer1Win)
        {
            deadCtrlList[0].deadAnimation();
        }
        else
        {
            deadCtrlList[1].deadAnimation();
        }

        if (GameManager.Instance.duelType == DuelType.Two)
        {
            Dictionary<string, string> dic = new Dictionary<string, string>();
            Dictionary<string, string> dic1 = new Dictionary<string, string>();
            // Flag layout: map*1000 + weapon*10 + 1 for a win. Map 3 with weapon 5 gives 3051 for
            // a win and 3050 for a loss.
            int temp = 1000 * GameManager.Instance.map;
            int weapon1 = temp + 10 * StatUtil.currentWeapon;
            int weapon2 = temp + 10 * StatUtil.currentWeaponR;

            if (isPlayer1Win)
            {
                dic.Add("flag", (weapon1 + 1).ToString());
                StatUtil.onEvent("30005", dic);

                dic1.Add("flag", weapon2.ToString());
                StatUtil.onEvent("30006", dic1);
            }
            else
            {
                dic.Add("flag", weapon1.ToString());
                StatUtil.onEvent("30005", dic);

                dic1.Add("flag", (weapon2 + 1).ToString());
                StatUtil.onEvent("30006", dic1);
            }
        }
    }

    private void showEndMessage(bool isPlayer1Win)
    {
        endMessage.SetActive(true);
        Color skinColor = isPlayer1Win ? GameManager.Instance.player1Suit.getSkinColor() : GameManager.Instance.player2Suit.getSkinColor();
        endMessage.GetComponent<Image>().enabled = true;
        endMessage.GetComponent<Image>().color = skinColor;
    }

    private void logStatForPlayerWin(bool isPlayer1Win) {
        if (GameManager.Instance.duelType == DuelType.One) {
            // Seq for event 20001: map*10000 + weapon*100 + AI level*10 + win bit. Map 2, weapon
            // 7, level 3 and a win give 20731.
            this.logStat("10005", 2, isPlayer1Win ? 1 : 2, (DateUtil.GetTimeStamp(false) - StatUtil.gameBeginTimeStamp));
            this.logStat("20001", StatUtil.currentMap * 10000
                            + StatUtil.currentWeapon * 100
                            + GameManager.Instance.AiLevel * 10
                            + (isPlayer1Win ? 1 : 0));
        }
        if (GameManager.Instance.duelType == DuelType.Two) {
            this.logStat("10006", 2, isPlayer1Win ? 1 : 2, (DateUtil.GetTimeStamp(false) - StatUtil.gameBeginTimeStamp));
        }
        if (GameManager.Instance.duelType == DuelType.Rank) {
            this.logStat("10004", 2, isPlayer1Win ? 1 : 2, (DateUtil.GetTimeStamp(false) - StatUtil.gameBeginTimeStamp));
        }
        if (GameManager.Instance.duelType == DuelType.Level)
        {
            this.logStat("10007", 2, isPlayer1Win ? 1 : 2, (DateUtil.GetTimeStamp(false) - StatUtil.gameBeginTimeStamp));
            // In Level mode duelData must be a LevelPatternDuelData. The result of the as cast is
            // dereferenced without a null check.
            var data = GameManager.Instance.duelData as LevelPatternDuelData;
            // Seq for event 140005: weaponB*1000 + chapterId*10 + win bit. This stays unambiguous
            // only while chapterId is below 100.
            this.logStat("140005", GameManager.Instance.weaponB * 1000
                                + data.chapterId * 10
                                + (isPlayer1Win ? 1 : 0));
        }
    }

    // 记录统计
    private void logStat(string eventId, int state, int result, long timeSpent){
		Dictionary<string, string> dic = new Dictionary<string, string> ();
		dic.Add ("state", state + "");
		dic.Add ("result", result + "");
		dic.Add ("timeSpent", timeSpent + "");
		StatUtil.onEvent (eventId, dic);
	}

    // 记录统计
    private void logStat(string eventId, int seq){
		Dictionary<string, string> dic = new Dictionary<string, string> ();
		dic.Add ("seq", seq + "");
		StatUtil.onEvent (eventId, dic);

	}

	// 结算胜利后的记录，包括卡牌大师、记录段位等
	private void settle(){
		switch (GameManager.Instance.duelType) {
            case DuelType.Rank: // 对战结算
				// A rank win is recorded only in match mode. A win outside match mode goes through
				// loss().
				if (Rank.RankManager.getInstance().isaMatchMode() && GameManager.Instance.isLeftWin) {
					Rank.RankManager.getInstance().win();
				} else {
					Rank.RankManager.getInstance().loss();
				}
				break;
            case DuelType.Level: // 关卡模式结算
                break;
		}
		// 卡牌大师
		if (GameManager.Instance.isLeftWin) {
			Activity.CardMasterActivityManager.getInstance ().AfterWeaponUsedAndWin (GameManager.Instance.weaponB);
		}
	}

    private void showLevelEndMessage()
    {
        // endRound is called here at tick 40 and again at tick 2 in FixedUpdate if no scene load
        // from this method happens first.
        GameManager.Instance.endRound();
        
        var data = GameManager.Instance.duelData as LevelPatternDuelData;
        ChapterConfig.Chapter chapter = ConfigsManager.getInstance().chapterConfig.getChapter(data.chapterId);
        if (GameManager.Instance.isLeftWin)
        {
            // Level key: chapterId*100 + round. Chapter 4 round 2 gives 402, which assumes rounds
            // stay below 100.
            Common.StatUtil.finishLevel(data.chapterId * 100 + GameManager.Instance.getRound());
            // The reward dialog appears only after the final round, and only if the chapter reward
            // has not been claimed yet.
            if (!ChapterManager.getInstance().hasAcceptedReward(data.chapterId) && GameManager.Instance.getRound() >= chapter.num)
            {
                ChapterRewardDialogCtrl.show(data.chapterId, () => {
                    SceneManager.LoadScene("Settle");
                });
            }
            else
            {
                LevelSuccessResultPageCtrl.show(data.chapterId, GameManager.Instance.getRound(), () => {
                    if (GameManager.Instance.getRound() >= chapter.num)
                        SceneManager.LoadScene("Settle");
                    else
                        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
                });
            }
        }
        else
        {
            Common.StatUtil.failedLevel(data.chapterId * 100 + GameManager.Instance.getRound());
            LevelFailedDialogCtrl.show(chapter, GameManager.Instance.getRound(), () => {
                // This flag tells the reloaded scene that the round is a retry and not a fresh
                // start.
                GameManager.Instance.isRevival = true;
                SceneManager.LoadScene(SceneManager.GetActiveScene().name);//重试
            }, () =>
            {
                SceneManager.LoadScene("Settle");//返回
            });
        }
    }

}
