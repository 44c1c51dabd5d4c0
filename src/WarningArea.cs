using UnityEngine;

/// <summary>
/// The danger marker shown where a bomb will go off. Its art is one unit in radius at scale 1, so
/// setting radius scales it to the blast; it removes itself after lifeTime seconds.
/// </summary>
public class WarningArea : MonoBehaviour {
	public float lifeTime = 1f;
	private float _radius = 1f;
	private float startTime;

	public float radius {
		get { return _radius; }
		set {
			_radius = value;
			transform.localScale = new Vector3(value, value, 1);
		}
	}

	void Start() {
		startTime = Time.time;
	}

	void Update() {
		if (Time.time - startTime >= lifeTime) {
			Destroy(gameObject);
		}
	}
}
