/*
 * Passes the given event id straight through to StatUtil.onEvent.
 */
using UnityEngine;
using Common;

public class GuideStat : MonoBehaviour
{
    public void onEventOnly(string eventId)
    {
        StatUtil.onEvent(eventId);
    }
}
