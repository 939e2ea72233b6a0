/*
 * Draws random ints while skipping an exclusion list, redrawing until a value falls outside it; a
 * null list means no exclusions.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
    public class RandomUtil
    {
        /// <summary>
        /// 传入要排除的数组与查找范围，返回随机的数，如果没有传入要排除的数组则返回随机
        /// </summary>
        public static int RandomIntList(List<int> exclude, int count)
        {
            // Unity's int Random.Range excludes its upper bound, so results lie in 0..count-1. At
            // least one value in that range must be outside exclude, or the loop keeps drawing.
            var index = Random.Range(0, count);
            while (exclude != null && exclude.Contains(index))
            {
                index = Random.Range(0, count);
            }

            return index;
        }
        
        public static int RandomIntList(List<int> exclude, List<int> list)
        {
            // Returns an element of list rather than an index into it.
            var index = list[Random.Range(0, list.Count)];
            while (exclude != null && exclude.Contains(index))
            {
                index = list[Random.Range(0, list.Count)];
            }

            return index;
        }
    }
}
