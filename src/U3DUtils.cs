using System.Collections.Generic;
using UnityEngine;

public class U3DUtils {
	private static Dictionary<string, GameObject> cachedPrefabs = new Dictionary<string, GameObject>();

	/// <summary>
	/// Loads a prefab from Resources. Both callers load the same prefab again for every bullet or
	/// prop they spawn, so with useCache the loaded prefab is kept and handed out again; a kept
	/// prefab that has been destroyed is loaded anew. Returns null, with an error, when the path
	/// holds no prefab.
	/// </summary>
	public static GameObject LoadPrefab(string path, bool useCache) {
		GameObject prefab;
		if (useCache && cachedPrefabs.TryGetValue(path, out prefab) && prefab != null) {
			return prefab;
		}
		prefab = Resources.Load(path) as GameObject;
		if (prefab == null) {
			Debug.LogError("no prefab in Resources:" + path);
		} else if (useCache) {
			cachedPrefabs[path] = prefab;
		}
		return prefab;
	}
}
