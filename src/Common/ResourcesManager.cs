/*
 * Caches every GameObject prefab from three Resources folders in one dictionary keyed by name. The
 * static constructor fills it once on first use, and getPrefab then looks prefabs up by name.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Common
{
	public class ResourcesManager
	{
		private static Dictionary<string,GameObject> prefabDic = new Dictionary<string,GameObject>();
		
		static ResourcesManager()
		{
            foreach (GameObject prefab in Resources.LoadAll("Prefabs/UI"))
            {
				prefabDic.Add(prefab.name, prefab);
            }

            foreach (GameObject prefab in Resources.LoadAll("Prefabs/Rank"))
            {
                prefabDic.Add(prefab.name, prefab);
            }
			
			foreach (GameObject prefab in Resources.LoadAll("Prefabs/Level"))
            {
                prefabDic.Add(prefab.name, prefab);
            }
        }

		public static GameObject getPrefab(string name)
		{
			// An unknown name throws KeyNotFoundException.
			return prefabDic[name];
		}
	}
}
