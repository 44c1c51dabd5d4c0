/*
 * Moves a bullet on an expanding spiral around a point that drifts forward along its fixed up
 * axis, and destroys it after 4 seconds.
 */
using UnityEngine;

public class CircleBullet : Bullet {

    private Transform tr;
    private float aliveTime;
    private Vector3 originPos;

    public float rotateSpeed = 360f;
    public float baseRadius = 0.3f;
    public float growSpeed = 1f;
    private float baseAngle = 180f;

	// Use this for initialization
	void Start () {
        tr = transform;
        originPos = tr.position;
	}
	
	// Update is called once per frame
	void Update () {
        // Computed from aliveTime before this frame's increment, so the drift lags the spiral by
        // one frame.
        Vector3 toPlayerVector = tr.up * speed * aliveTime + tr.up * baseRadius;
        aliveTime += Time.deltaTime;
        // The radius grows by growSpeed per second, and the angle advances rotateSpeed degrees per
        // second from 180. With the defaults, after 0.5 s the radius is 0.8 and the angle 360°, so
        // the offset is 0.8 along up.
        float currentRadius = baseRadius + aliveTime * growSpeed;
        float currentAngle = baseAngle;
        currentAngle = currentAngle + aliveTime * rotateSpeed;
        Quaternion rotateMatrix = new Quaternion();
        rotateMatrix.eulerAngles = new Vector3(0, 0, currentAngle);
        Vector3 thisVector = rotateMatrix * (tr.up * currentRadius);
        Vector3 thisPos = thisVector + toPlayerVector + originPos;
        tr.position = thisPos;

        if (aliveTime > 4) {
            Destroy(gameObject);
        }
	}
	

}
