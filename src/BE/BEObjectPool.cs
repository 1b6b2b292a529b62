using System.Collections.Generic;
using UnityEngine;

namespace BE
{
/// <summary>
/// Inactive copies of prefabs kept ready, so reels take symbols without making new objects
/// during a spin. Copies destroyed with their scene are dropped.
/// </summary>
public static class BEObjectPool
{
	static Dictionary<GameObject, List<GameObject>> pools = new Dictionary<GameObject, List<GameObject>>();
	static Dictionary<GameObject, GameObject> prefabOfCopy = new Dictionary<GameObject, GameObject>();

	static List<GameObject> Pool(GameObject prefab)
	{
		if (!pools.ContainsKey(prefab))
			pools[prefab] = new List<GameObject>();
		pools[prefab].RemoveAll(copy => !copy);
		return pools[prefab];
	}

	public static void AddPoolItem(GameObject prefab, int count)
	{
		List<GameObject> pool = Pool(prefab);
		while (pool.Count < count)
		{
			GameObject copy = Object.Instantiate(prefab);
			copy.SetActive(false);
			prefabOfCopy[copy] = prefab;
			pool.Add(copy);
		}
	}

	public static GameObject Take(GameObject prefab, Transform parent)
	{
		AddPoolItem(prefab, 1);
		List<GameObject> pool = Pool(prefab);
		GameObject copy = pool[pool.Count - 1];
		pool.RemoveAt(pool.Count - 1);
		copy.transform.SetParent(parent);
		copy.SetActive(true);
		return copy;
	}

	public static void GiveBack(GameObject copy)
	{
		copy.SetActive(false);
		copy.transform.SetParent(null);
		Pool(prefabOfCopy[copy]).Add(copy);
	}
}
}
