/*
 * Once per second, starting right after Start, shows the red dot when TreasureManager reports any
 * box can be opened and hides it otherwise.
 */
using UnityEngine;
using Treasure;
using UI.Common;

public class TreasureBoxButton : MonoBehaviour {
	public GameObject redPoint;
	// Use this for initialization
	void Start () {
		InvokeRepeating("updateSec", 0f, 1f);
	}

	void updateSec() {
		if (TreasureManager.getInstance().canOpenBox()) {
			redPoint.SetActive (true);
		} else {
			redPoint.SetActive (false);
		}
		
	}
}
