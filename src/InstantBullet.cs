/*
 * Flies straight along its up axis at speed and destroys itself after 4 seconds of AliveTime.
 */
using UnityEngine;

public class InstantBullet : Bullet
{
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
            transform.Translate(tr.up * Time.deltaTime * speed, Space.World);
            AliveTime += Time.deltaTime;
        }
    }
}
