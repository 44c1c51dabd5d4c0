using UnityEngine;

/// <summary>
/// 持續旋轉物件的範例.
/// </summary>
public class ActRotatorExample : MonoBehaviour {
	/// <summary>
	/// 旋轉的速度.
	/// </summary>
	[Range(1, 100)]
	public float speed = 5f;
	
	// Update is called once per frame
	void Update () {
		// Multiplying by deltaTime makes speed degrees per second on each axis, independent of
		// frame rate.
		this.transform.Rotate(speed * Time.deltaTime, speed * Time.deltaTime, speed * Time.deltaTime);
	}
}
