using UnityEngine;

namespace Host
{
    /// <summary>
    /// The scene table: for each scene the game loads, the root objects a Unity scene would hold.
    /// </summary>
    public static class SceneTable
    {
        public static void Register()
        {
        }
    }
}
