/*
 * Blocks touches for half a second after touch is called. The delay ignores timeScale, so it ends
 * even while the game is paused.
 */
using UnityEngine;

using DG.Tweening;

public class SafeButton : MonoBehaviour {
    public bool isTouching = false;
	void Start () {
		
	}
	
    public bool canTouch(){
        return !isTouching;
    }

    public void touch(){
        isTouching = true;
        DOVirtual.DelayedCall (0.5f, () => {
				isTouching = false;
			}, true);
    }
}
