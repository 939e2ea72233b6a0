/*
 * Holds page show and close callbacks and runs onClosed each time the component is disabled.
 */
using System;
using UI.Common;
using UnityEngine;

namespace UI.Common
{
    public class BasePageCtrl : MonoBehaviour
    {
        public Action onShowed;
        public Action onClosed;

        void OnDisable()
        {
            if (onClosed != null)
                onClosed();
        }
    }
}
