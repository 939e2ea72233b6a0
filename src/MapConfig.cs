/*
 * Keeps map rows in an asset and finds one by id, filling mapDic from maps on the first lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MapConfig : ScriptableObject
{
    [SerializeField]
    public List<Map> maps = new List<Map>();

    private Dictionary<int, Map> mapDic = new Dictionary<int, Map>();

    /*
     * 仅在读取配置的时候使用
     */
    [Serializable]
    public class Map
    {
        public int id;
        public int order;
        public int get;
    }

    public Map getMap(int id)
    {
        if (mapDic == null || mapDic.Count == 0)
        {
            foreach (var item in maps)
            {
                mapDic.Add(item.id, item);
            }
        }

        // An id not present in maps throws KeyNotFoundException.
        return mapDic[id];
    }
}
