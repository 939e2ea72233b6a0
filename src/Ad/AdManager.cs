using UnityEngine;
namespace Ad
{
    /// <summary>
    /// Adds no members. AdManager.getInstance() resolves to the inherited static and returns the
    /// shared AdManagerAlnovik instance.
    /// </summary>
    public class AdManager : AdManagerAlnovik
    {
    }
}
