/*
 * Builds a randomly ordered copy of a list and leaves the input list unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
	public class ListUtil
	{
		public static List<T> shuffle<T>(List<T> origin)
		{
			List<T> temp = new List<T>(origin);
			List<T> res = new List<T>();
			int count = temp.Count;
			while(res.Count < count)
			{
				// Integer Random.Range excludes its upper bound, so index always fits temp.
				int index = Random.Range(0, temp.Count);
				res.Add(temp[index]);
				temp.RemoveAt(index);
			}
			return res;
		}
	}
}
