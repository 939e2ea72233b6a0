/*
 * Holds a serialized DuelData reference; Start and all three open methods have empty bodies.
 */
using UnityEngine;
using UnityEngine.UI;
using Common;
using Treasure;
using DG.Tweening;
using Shop;
using UI.Common;

public class MainCtrl : MonoBehaviour {
	[SerializeField]private DuelData duelData;
	// Use this for initialization
	void Start () {
	}

	public void openPlayer1Pattern() {
	}

	public void openPlayer2Pattern() {
	}

	public void openRankPattern() {
	}
}
