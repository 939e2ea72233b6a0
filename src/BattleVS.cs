/*
 * Shows the between-rounds score panel for a two-player duel. It tints each side's figure and bars
 * with that player's skin colour, sets the head icon, and shows the running score from
 * GameManager's win counters. The winner of the last round is first shown one point lower; 0.5 s
 * later addScore raises it, and 1.5 s after that readyGo hides the panel and the toolbar's sp
 * object. initByGameBegin is the entry point and runs init before refreshScore.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class BattleInfoVS{

	public Image man;
	public Image barUp;
	public Image barDown;
	public Text score;
	public Image headIcon;
	
}

public class BattleVS : MonoBehaviour
{

	/// <summary>
	/// Index 0 is the left player (player1Suit, GaucheVictory) and index 1 is the right
	/// (player2Suit, DroiteVictory); init and refreshScore need both entries.
	/// </summary>
	public List<BattleInfoVS> lor;
	private int add;
	private bool isLeftAdd;
	public TopToolbarCtrl topToolbar;

    private GameObject go321;

	public void initByGameBegin(){
		this.init();

		if (GameManager.Instance.DroiteVictory == 0 && GameManager.Instance.GaucheVictory == 0){
			this.refreshScore(0, 0, false, 0);
		}else{
			// Example: GaucheVictory 2, DroiteVictory 1, left won: the panel shows 1 : 1, then
			// addScore sets the left score to 2.
			int l = GameManager.Instance.isLeftWin ? GameManager.Instance.GaucheVictory - 1 : GameManager.Instance.GaucheVictory;
			int r = GameManager.Instance.isLeftWin ? GameManager.Instance.DroiteVictory : GameManager.Instance.DroiteVictory - 1;
			this.refreshScore(l, r, GameManager.Instance.isLeftWin, 1);
		}

        // 321-Go失效问题
        go321 = GameObject.Find("Canvas/Centre/321Go_0");
	}

    public void init() {
        BattleInfoVS left = lor[0];
        {
            Color skinColor = GameManager.Instance.player1Suit.getSkinColor();
            left.man.color = skinColor;
            left.barUp.color = skinColor;
            left.barDown.color = skinColor;
            changeByIndex(GameManager.Instance.player1Suit.avatarIndex, left.headIcon, true);
        }

        BattleInfoVS right = lor[1];
        {
            Color skinColor = GameManager.Instance.player2Suit.getSkinColor();
            right.man.color = skinColor;
            right.barUp.color = skinColor;
            right.barDown.color = skinColor;
            changeByIndex(GameManager.Instance.player2Suit.avatarIndex, right.headIcon, false);
        }
	}

	public void setScoreActive(bool actived){
		lor [0].score.gameObject.SetActive(actived);
		lor [1].score.gameObject.SetActive(actived);
	}

	public void refreshScore(int l, int r, bool isLeft, int add){
		lor[0].score.text = l.ToString();
		lor[1].score.text = r.ToString();
		// add holds the winner's final total, not the increment. With add 0, as at game start, the
		// same value is written again, but the hide timer still runs.
		this.add = isLeft ? (l + add) : (r + add);
		isLeftAdd = isLeft;
		Invoke ("addScore", 0.5f);	 
	}

    public void changeByIndex(int index, Image icon, bool isLeft)
    {
        // Avatar index 0 means no head icon; any other value loads the Resources path
        // HeadIcon/head_<index>.
        if (index == 0) {
            icon.gameObject.SetActive(false);
            return;
        }
        icon.gameObject.SetActive(true);
        string path = "HeadIcon/head_" + index;
        icon.sprite = Resources.Load(path, typeof(Sprite)) as Sprite;
   }

    public void addScore()
    {
        if (isLeftAdd)
            lor[0].score.text = add.ToString();
        else
            lor[1].score.text = add.ToString();
        Invoke("readyGo", 1.5f);	 
	}
    
    public void readyGo()
    {
        this.gameObject.SetActive(false);
		topToolbar.sp.SetActive(false);
	}

}
