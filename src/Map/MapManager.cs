/*
 * A singleton over map unlock state, which is stored as a list of map ids in SaveData. On
 * creation, if the saved list is null or empty, it is seeded with each config map whose id is
 * above 0 and whose get is 0. The manager also keeps its own copy of the config maps sorted by
 * order, which index lookups use. Map id 0 always counts as unlocked, and isUnlock records on its
 * first query any map whose config get is 0.
 */
using System.Collections.Generic;
using Common;
using UnityEngine;

namespace Map
{
    public class MapManager
    {
        private static readonly string TAG = "MapManager";
        private static MapManager mapMgr = new MapManager();

        private List<MapConfig.Map> mapList = new List<MapConfig.Map>();

        private MapManager()
        {
            init();
        }

        public static MapManager getInstance()
        {
            return mapMgr;
        }

        private void init()
        {
            if (SaveData.getInstance().unlockMapList == null || SaveData.getInstance().unlockMapList.Count == 0)
            {
                var unlockList = new List<int>();
                foreach (MapConfig.Map map in ConfigsManager.getInstance().mapConfig.maps)
                {
                    if (map.id > 0 && map.get == 0)
                    {
                        unlockList.Add(map.id);
                    }
                }

                // The seeded list is assigned without a save call here.
                SaveData.getInstance().unlockMapList = unlockList;
            }

            if (mapList == null || mapList.Count == 0)
            {
                mapList = new List<MapConfig.Map>(ConfigsManager.getInstance().mapConfig.maps);
                // getMap, getMapIndex and getRandomMap all use this sorted order, not the config
                // order.
                mapList.Sort((map1, map2) => { return map1.order.CompareTo(map2.order); });
            }
        }

        public int getRandomUnlockMap()
        {
            // The int overload of Random.Range excludes its max, so any saved index can be picked;
            // an empty list leads to an out-of-range index.
            var index = Random.Range(0, SaveData.getInstance().unlockMapList.Count);
            return SaveData.getInstance().unlockMapList[index];
        }
        
        public int getRandomMap()
        {
            // Starts at 1, so the first map in sorted order is never picked; with 5 maps the index
            // falls in 1 to 4.
            var index = Random.Range(1, getMapCount());
            return mapList[index].id;
        }

        public MapConfig.Map getMap(int index)
        {
            return mapList[index];
        }

        public int getMapIndex(int mapId)
        {
            var size = mapList.Count;
            for (int i = 0; i < size; i++)
            {
                if (mapList[i].id == mapId)
                {
                    return i;
                }
            }

            // An unknown id returns 0, the same result as the first sorted map.
            return 0;
        }

        public int getMapCount()
        {
            return ConfigsManager.getInstance().mapConfig.maps.Count;
        }

        public bool isUnlock(int mapId)
        {
            if (mapId == 0)
            {
                return true;
            }
            
            bool isSaved = SaveData.getInstance().unlockMapList.Contains(mapId);
            // A map whose config get is 0 counts as unlocked, and is saved the first time it is
            // queried.
            if (!isSaved && ConfigsManager.getInstance().mapConfig.getMap(mapId).get == 0)
            {
                SaveData.getInstance().unlockMapList.Add(mapId);
                SaveData.getInstance().save();
                return true;
            }
            
            return isSaved;
        }

        public void unlock(int mapId)
        {
            if (mapId == 0)
            {
                return;
            }
            
            if (ConfigsManager.getInstance().mapConfig.getMap(mapId) == null)
            {
                WaterLogger.LogWarning(TAG, "map is not existed, map id:" + mapId);
                return;
            }

            SaveData.getInstance().unlockMapList.Add(mapId);
            SaveData.getInstance().save();
        }
    }
}
