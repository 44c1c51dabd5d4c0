using UnityEngine;

/// <summary>
/// Test helper: logs Time.time and an interpolated value each frame and moves this object along x.
/// </summary>
public class Test : MonoBehaviour
{
    public float minimum = 10.0f;
    public float maximum = 20.0f;
    // Use this for initialization
    void Start()
    {
        // Children keep their world position but stop following this transform.
        this.transform.DetachChildren();
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log("Time.time:" + Time.time);
        var f = Mathf.Lerp(minimum, maximum, Time.time);
        Debug.Log("f:" + f);
        var q = Mathf.LerpAngle(0, 90, 1080);
        transform.position = new Vector3(f, 0, 0);
    }
}
