/*
 * Declares an empty class that has no members or behavior.
 */
using UnityEngine;

namespace Ad
{
    public class AdManagerHippo
    {
    }
}
