// Stand-in for the ObjectPool plug-in: real pooling of inactive instances per prefab.
using System.Collections.Generic;
using UnityEngine;

public static class ObjectPool
{
	static readonly Dictionary<GameObject, List<GameObject>> pooled = new Dictionary<GameObject, List<GameObject>>();
	static readonly Dictionary<GameObject, GameObject> spawned = new Dictionary<GameObject, GameObject>();

	static List<GameObject> Pool(GameObject prefab)
	{
		if (!pooled.TryGetValue(prefab, out List<GameObject> list)) pooled[prefab] = list = new List<GameObject>();
		// Instances go with the scene that held them.
		list.RemoveAll(g => g == null);
		return list;
	}

	public static void CreatePool(GameObject prefab, int initialPoolSize)
	{
		List<GameObject> list = Pool(prefab);
		while (list.Count < initialPoolSize)
		{
			GameObject go = (GameObject)Object.Instantiate(prefab);
			go.SetActive(false);
			list.Add(go);
		}
	}

	public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
	{
		List<GameObject> list = Pool(prefab);
		GameObject go;
		if (list.Count > 0) { go = list[list.Count - 1]; list.RemoveAt(list.Count - 1); }
		else go = (GameObject)Object.Instantiate(prefab);
		go.transform.parent = parent;
		go.transform.localPosition = position;
		go.transform.localRotation = rotation;
		go.SetActive(true);
		spawned[go] = prefab;
		return go;
	}
	public static GameObject Spawn(GameObject prefab, Transform parent) { return Spawn(prefab, parent, Vector3.zero, Quaternion.identity); }
	public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation) { return Spawn(prefab, null, position, rotation); }
	public static GameObject Spawn(GameObject prefab, Vector3 position) { return Spawn(prefab, null, position, Quaternion.identity); }

	/// <summary>Puts a spawned instance back; anything else is destroyed.</summary>
	public static void Recycle(GameObject obj)
	{
		if (spawned.TryGetValue(obj, out GameObject prefab))
		{
			spawned.Remove(obj);
			obj.SetActive(false);
			obj.transform.parent = null;
			Pool(prefab).Add(obj);
		}
		else Object.Destroy(obj);
	}
}
