/*
 * A mission: id, a type that selects its handler, a threshold value and bonus items.
 */
using System.Collections.Generic;
using Item;

namespace Mission
{
    public class Mission
    {
        public int id;
        public MissionType missionType;
        public int conditionValue;
        public List<ItemInfo> bonusItems = new List<ItemInfo>();
    }
}
