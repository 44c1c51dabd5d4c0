/*
 * A homing bullet that turns toward Target by at most rotateSpeed degrees per second, then moves
 * forward along its new up axis; it is destroyed after 4 seconds.
 */
using UnityEngine;

public class SeekerBullet : Bullet
{
    public float rotateSpeed = 35f;
    Transform tr;

    void Start()
    {
        tr = transform;
    }

    void Update()
    {
        if (AliveTime > GetAliveTime(4))
        {
            Destroy(gameObject);
        }
        else
        {
            // Without a target it stops moving but keeps ageing, so it is still removed after 4 s.
            if (Target == null)
            {
                Debug.LogError("target is null");
                AliveTime += Time.deltaTime;
                return;
            }

            Vector3 targetPosition = Target.transform.position;
            // At the target's exact position there is no direction, so neither rotation nor
            // movement happens that frame.
            if (targetPosition != tr.position)
            {
                Vector3 dts = Target.transform.position - tr.position;
                Quaternion normal = Quaternion.FromToRotation(Vector3.up, dts);
                // With rotateSpeed 35 and a 0.02 s frame, the heading turns at most 0.7° per
                // frame.
                Quaternion to = Quaternion.RotateTowards(tr.rotation, normal, rotateSpeed * Time.deltaTime);
                tr.rotation = to;
                float distance = speed * Time.deltaTime;
                tr.Translate(tr.up * distance, Space.World);
            }

            AliveTime += Time.deltaTime;
        }
    }
}
