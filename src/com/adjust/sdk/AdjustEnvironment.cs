/*
 * Selects the Adjust environment in declaration order: Sandbox is 0 and Production is 1.
 */
using UnityEngine;
using System.Runtime.CompilerServices;
using com.adjust.sdk;

namespace com.adjust.sdk {
	public enum AdjustEnvironment
    {
        Sandbox,
        Production
    }
}
