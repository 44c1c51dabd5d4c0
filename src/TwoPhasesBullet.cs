/*
 * A bullet that flies straight toward where Target was at spawn and then splits into child
 * bullets. Start needs Target to be set, aims at its current position and plays the
 * fireExplodePrefab effect. Update moves the bullet until it comes within
 * distanceToExplodeWhenNearTargetOriginPosition of that point or firstPhaseLiveTime passes. It
 * then shows the explosion, spawns eight phase2BulletPrefab bullets and destroys itself.
 */
using UnityEngine;

public class TwoPhasesBullet : Bullet
{
    public GameObject phase2BulletPrefab;
    private int childBulletsCount = 8;
    public float firstPhaseLiveTime = 1.2f;
    public float distanceToExplodeWhenNearTargetOriginPosition = 0.1f;

    public GameObject fireExplodePrefab;

    Transform tr;
    /// <summary>
    /// The target position captured in Start; the bullet does not follow the target's later
    /// movement.
    /// </summary>
    Vector3 targetOriginPos;

    void Start()
    {
        tr = transform;
        targetOriginPos = Target.transform.position;
        Quaternion normal = Quaternion.FromToRotation(Vector3.up, targetOriginPos - tr.position);
        tr.rotation = normal;

        ShowExplosionAtPosition(fireExplodePrefab, tr.position, tr.rotation);
    }

    void Update()
    {
        // With firstPhaseLiveTime below 4 s, the split always happens before this cap is reached.
        if (AliveTime > GetAliveTime(4))
        {
            Destroy(gameObject);
        }
        else
        {
            bool nearTarget = Vector3.Distance(tr.position, targetOriginPos) < distanceToExplodeWhenNearTargetOriginPosition;
            if ((nearTarget || AliveTime >= firstPhaseLiveTime))
            {
                ShowExplosionAtPosition(tr.position);
                CreateChildBullets(tr.position, 0f);
                Destroy(gameObject);
            }
            else
            {
                transform.Translate(tr.up * Time.deltaTime * speed, Space.World);
            }
            AliveTime += Time.deltaTime;
        }
    }

    private void CreateChildBullets(Vector3 pos, float radius) {
        for(int i = 0; i < childBulletsCount; i++) {
            GameObject childBullet = Instantiate(phase2BulletPrefab) as GameObject;
            Bullet bullet = childBullet.GetComponent<Bullet>();

            Transform childTransform = bullet.transform;
            childTransform.position = pos;
            childTransform.up = tr.up;
            // Children are spaced 360/8 = 45° apart, starting from the parent's heading: at 30°
            // they face 30, 75, 120 … 345°. This rotation replaces the up set just above.
            float currentAngle = tr.rotation.eulerAngles.z + (360.0f / childBulletsCount) * i;
            childTransform.rotation = Quaternion.Euler(0, 0, currentAngle);
            // With radius 0, as passed from Update, the children start exactly at pos.
            childTransform.Translate(tr.up * radius, Space.World);

            // Each child gets the parent's target, and the parent's heading as InitDirection.
            bullet.Target = Target;
            bullet.InitDirection = tr.up;
        }
    }
}
