/*
 * A lazily created singleton that parents spawned effects under one "_Dynamic" object so they can
 * be destroyed together.
 */
using UnityEngine;

public class DynamicObjectManager : MonoBehaviour {

    static DynamicObjectManager _instance;
    public static DynamicObjectManager shareInstance {
        get {
            // Unity's null check also treats a destroyed manager as null, so a new one is created
            // once the old object is gone.
            if (_instance == null) {
                GameObject go = new GameObject("_Dynamic");
                _instance = go.AddComponent<DynamicObjectManager>();
            }
            return _instance;
        }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void AddGameObject(GameObject obj) {
        obj.transform.parent = transform;
    }

    public void CleanAllGameObjects() {
        // Destroy takes effect at the end of the frame, so the children can be iterated while they
        // are being destroyed.
        foreach (Transform t in transform) {
            Destroy(t.gameObject);
        }
    }
}
