/*
 * Applies both players' chosen looks to the scene: head icons by avatar index, suit displays, then
 * skin colour on body sprites. HeadIcon objects with droite set take player 2's avatar; all others
 * take player 1's.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SkinCtrl : MonoBehaviour {

    [SerializeField]
    private GameObject Player1, Player2;// 皮肤

    //设置头像皮肤 颜色 view层的渲染
    public void setSkin()
    {
		// FindObjectsOfType returns only active objects, so inactive head icons keep their old
		// avatar.
		HeadIcon[] obj = GameObject.FindObjectsOfType<HeadIcon>();
		foreach (HeadIcon o in obj) {
            if (o.droite)
            {
                o.changeByIndex(GameManager.Instance.player2Suit.avatarIndex);
            }
            else
            {
                o.changeByIndex(GameManager.Instance.player1Suit.avatarIndex);
            }
        }
		Player1.GetComponent<SuitDisplayCtrl> ().refresh (GameManager.Instance.player1Suit);
		Player2.GetComponent<SuitDisplayCtrl> ().refresh (GameManager.Instance.player2Suit);
        // Colouring runs last, after both suit displays are refreshed.
        this.setSkinColor();
    }

    //设置皮肤颜色
    private void setSkinColor()
    {
        skinad[] ArticulationsLeft = Player1.gameObject.GetComponentsInChildren<skinad>();
        foreach (var v in ArticulationsLeft)
        {
            // Only skinad parts without an Articulation component are tinted, and each tinted part
            // needs a SpriteRenderer.
            var a = v.GetComponent<Articulation>();
            if (a == null)
                v.GetComponent<SpriteRenderer>().color = GameManager.Instance.player1Suit.getSkinColor();
        }

        skinad[] ArticulationsRight = Player2.gameObject.GetComponentsInChildren<skinad>();
        foreach (var v in ArticulationsRight)
        {
            var a = v.GetComponent<Articulation>();
            if (a == null)
                v.GetComponent<SpriteRenderer>().color = GameManager.Instance.player2Suit.getSkinColor();
        }

    }

}
