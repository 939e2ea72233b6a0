using System.Collections.Generic;
using UnityEngine;

namespace DragonBones {
    /// <summary>
    /// - The bounding box type.
    /// </summary>
    /// <language>en_US</language>
    /// <version>5.0</version>
    public enum BoundingBoxType
    {
        /// <summary>
        /// - Hid bounding box.
        /// </summary>
        /// <language>en_US</language>
        None = -1,
        /// <summary>
        /// - Rectangular bounding box.
        /// </summary>
        /// <language>en_US</language>
        Rectangle = 0,
        /// <summary>
        /// - Ellipse bounding box.
        /// </summary>
        /// <language>en_US</language>
        Ellipse = 1,
        /// <summary>
        /// - Polygon bounding box.
        /// </summary>
        /// <language>en_US</language>
        Polygon = 2
    }
        /// <summary>
        /// Groups slots whose meshes can be merged into one draw; proxySlot is the slot that
        /// carries the merged mesh, and combines and slots are read as parallel lists.
        /// </summary>
        public struct CombineMeshInfo
    {
        /// <summary>
        /// The slot chosen to render the combined result for the whole group.
        /// </summary>
        public UnitySlot proxySlot ;
        /// <summary>
        /// One CombineInstance per merged slot mesh, in the same order as slots.
        /// </summary>
        public List<CombineInstance> combines;
        /// <summary>
        /// Source slots folded into the proxy; keep in step with combines when adding or removing.
        /// </summary>
        public List<UnitySlot> slots;
    }

    /// <summary>
    /// - The display type.
    /// </summary>
    /// <language>en_US</language>
    /// <version>5.0</version>
    public enum DisplayType
    {
        /// <summary>
        /// - Hide the display.
        /// </summary>
        /// <language>en_US</language>
        None = -1,
        /// <summary>
        /// - A texture display.
        /// </summary>
        /// <language>en_US</language>
        Image = 0,
        /// <summary>
        /// - An armature display.
        /// </summary>
        /// <language>en_US</language>
        Armature = 1,
        /// <summary>
        /// - A mesh display. Only use in DragonBones Pro.
        /// </summary>
        /// <language>en_US</language>
        Mesh = 2,

        /// <summary>
        /// - A bounding box display. Only use in DragonBones Pro.
        /// </summary>
        /// <language>en_US</language>
        BoundingBox = 3,
        /// <summary>
        /// - A path display. Only use in DragonBones Pro.
        /// </summary>
        /// <language>en_US</language>
        Path = 4
    }
}
