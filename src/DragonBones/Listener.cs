using UnityEngine;

namespace DragonBones {
    /**
    * 监听器
    */
    public delegate void ListenerDelegate<T>(string type, T eventObject);

    /// <summary>
    /// Chooses how meshes are ordered when drawn.
    /// </summary>
    public enum SortingMode
    {
        /**
         * Sort the mesh by the distance on axis z from small to large as this resource object
         */
        SortByZ,
        /**
         * Sort the mesh first by layer and then by the distance on axis z from small to large as this resource object
         */
        SortByOrder
    }
}
