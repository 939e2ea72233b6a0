/*
 * On Start, pops the panel from 0.2 scale to full size over 0.2 seconds, then shows blackBlock.
 */
using UnityEngine;

using DG.Tweening;

public class ShowLayerEffect : MonoBehaviour {
    public GameObject pannel;
    public GameObject blackBlock;

    void Start(){
        pannel.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        blackBlock.SetActive(false);

        Sequence sequence = DOTween.Sequence();
        sequence.Append(pannel.transform.DOScale(new Vector3(1, 1, 1), 0.2f).SetEase(Ease.InSine));
        sequence.AppendCallback (() => {
            blackBlock.SetActive(true);
        });
        // Runs independently of timeScale, so the pop still plays while AlertDialog has the game
        // paused at 0.
        sequence.SetUpdate (true);
    }
}
