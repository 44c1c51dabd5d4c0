using UnityEngine;

/// <summary>
/// The one kept object, named "NativeCodeExternalObject", that the native side sends its
/// callbacks to by name. Created on first use and again if it was destroyed.
/// </summary>
public static class NativeCodeExternalObject {
	private static GameObject gameObject;

	public static GameObject GameObject {
		get {
			if (gameObject == null) {
				gameObject = new GameObject("NativeCodeExternalObject");
				Object.DontDestroyOnLoad(gameObject);
			}
			return gameObject;
		}
	}
}
