/*
 * A laser that deals no damage until BeganHurt sets canHurt. From then on, each frame it hurts
 * valid targets along an 11-unit ray up its axis, throttled by ShouldDoHurt. It stays alive until
 * ShootFinish destroys it.
 */
using UnityEngine;

public class LaserBulletV2 : DamageOverTimeBullet
{
    Transform tr;
    bool canHurt;
    void Start()
    {
        tr = transform;
    }

    void Update()
    {
        // canHurt is never cleared, so damage checks continue every frame until ShootFinish runs.
        if (canHurt) {
            //touch 
            RaycastHit2D[] hits = Physics2D.RaycastAll(tr.position, tr.up, 11);
            if (hits.Length > 0) {
                foreach (var hit in hits) {
                    if (IsHitTarget(hit.transform.gameObject.tag) && ShouldDoHurt()) {
                        ShowExplosionAtPosition(hit.point);
                        NotifyHurt(hit.transform.gameObject);
                    }
                }
            }
        }
    }

    public override bool ShouldFollowFighter()
    {
        return true;
    }

    private void ShootFinish() {
        Destroy(gameObject);
    }

    private void BeganHurt() {
        canHurt = true;
    }
}
