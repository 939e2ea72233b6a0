/*
 * Waits the given seconds of scaled game time, then calls the action; it runs only when handed to
 * StartCoroutine.
 */
using System;
using System.Collections;
using UnityEngine;

namespace Common
{
    public class DelayUtil : MonoBehaviour
    {
        public static IEnumerator DelayToInvokeDo(Action action, float delaySeconds)
        {
            yield return new WaitForSeconds(delaySeconds);
            action();
        }
    }
}
