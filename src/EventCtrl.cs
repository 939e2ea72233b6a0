/*
 * Gives a component a serializable string event, creating an empty one in Start if unset.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

[System.Serializable]
public class MiniEvent : UnityEvent<string>
{
}

public class EventCtrl : MonoBehaviour
{
    public MiniEvent miniEvent;

    void Start()
    {
        if (miniEvent == null)
            miniEvent = new MiniEvent();
    }

}
