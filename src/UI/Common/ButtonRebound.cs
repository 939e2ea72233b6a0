/*
 * Gives buttons a press animation that shrinks the object to 95% of its scale and back, then runs
 * an action. ButtonRebound connects this to its own onClick event.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Events;

namespace UI.Common
{
    public class Effect
    {
        public static void rebound(Transform transform, Action callback = null)
        {
            var sb = transform.GetComponent<SafeButton>();
            Vector3 localScale = transform.localScale;
            var sequence = DG.Tweening.DOTween.Sequence();
            sequence.Append(transform.DOScale(new Vector3(transform.localScale.x * 0.95f, localScale.y * 0.95f, localScale.z), 0.1f));
            sequence.Append(transform.DOScale(new Vector3(transform.localScale.x, localScale.y, localScale.z), 0.1f));
            sequence.AppendCallback(() => {
                // When the object has a SafeButton that refuses the touch, the action is dropped;
                // otherwise the touch is registered before the callback runs.
                if (sb != null && !sb.canTouch()) { 
                    return;
                }
                if (sb != null)
                {
                    sb.touch();
                }
                if (callback != null)
                    callback();
                });
            // Runs the tween on unscaled time, so the animation and its callback still fire while
            // Time.timeScale is 0.
            sequence.SetUpdate(true);
        }
    }

    public class ButtonRebound : MonoBehaviour
    {
        public UnityEvent onClick = new UnityEvent();

        public void btnClick()
        {
            Effect.rebound(transform, ()=> {
                onClick.Invoke();
            });
        }
    }
}
