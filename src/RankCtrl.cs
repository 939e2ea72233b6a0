/*
 * Result screen controller. Start finds the GameManager object and has RankManager score the
 * battle end. It then loads either the success or the failed result page prefab, based on
 * isBattleWin. The page is parented under this object, moved to the first child slot and given
 * player 1's avatar index and skin color.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using UI;
using Rank;

public class RankCtrl : MonoBehaviour {
	private GameManager gameMgr;
	// Use this for initialization
	void Start () {
		gameMgr = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		// Scoring runs before isBattleWin is queried.
		RankManager.getInstance ().ballteEndScore ();
		if (RankManager.getInstance ().isBattleWin ()) {
			openSuccess ();
		} else {
			openFailed ();
		}
	}

	void openSuccess() {
		GameObject panel = GameObject.Instantiate(ResourcesManager.getPrefab("SuccessResultPage"));
		panel.transform.SetParent(transform, false);
		// The first sibling is drawn first in Unity UI, so the page sits behind this object's
		// other children.
		panel.transform.SetAsFirstSibling();
        panel.transform.GetComponent<ResultPage> ().init (gameMgr.player1Suit.avatarIndex, gameMgr.player1Suit.getSkinColor ());
	}

	void openFailed() {
		GameObject panel = GameObject.Instantiate(ResourcesManager.getPrefab("FailedResultPage"));
		panel.transform.SetParent(transform, false);
		panel.transform.SetAsFirstSibling();
        panel.transform.GetComponent<ResultPage> ().init (gameMgr.player1Suit.avatarIndex, gameMgr.player1Suit.getSkinColor ());
	}
}
