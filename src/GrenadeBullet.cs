/*
 * A thrown grenade aimed at Target. It flies to the landing point over throwDuration, shows a
 * warning there and explodes explodeDelay seconds after landing. It then damages targets within
 * bombRadius for bombDuration and destroys itself. Unlike BombBullet, the warning appears only
 * after landing, and a Target is always required. With the defaults, flight lasts from 0 to 2 s,
 * the warning appears on the first frame past 2 s, the explosion comes past 3 s and removal past 4
 * s.
 */
using UnityEngine;

public class GrenadeBullet : DamageOverTimeBullet
{
    protected Vector3 bombPosition;
    protected float beginThrowTime;
    protected Vector3 beginThrowPosition;

    protected Transform tr;
    protected SpriteRenderer spriteRenderer;
    public float explodeDelay = 1f;
    public float throwDuration = 2f;
    public float bombDuration = 1f;
    public float bombRadius = 2f;
    protected float bombExplodeTime;

    protected bool exploded;
    protected bool warningAreaShowed;

    void Start()
    {
        // GetBombPosition needs the Target, so a grenade without one is removed before Update
        // runs.
        if (!Target)
        {
            Debug.LogError("no target, no warning");
            enabled = false;
            Destroy(gameObject);
            return;
        }

        tr = transform;

        bombPosition = GetBombPosition(Target.transform.position);

        beginThrowTime = Time.time;
        beginThrowPosition = tr.position;

        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void Update()
    {
        if (!exploded)
        {
            float d = Time.time - beginThrowTime;
            if (d > throwDuration)
            {
                // The warning is created on one frame and the explosion check starts on the next,
                // so the explosion never happens on the same frame as the warning.
                if (warningAreaShowed)
                {
                    if (d > throwDuration + explodeDelay)
                    {
                        ShowExplosionAtPosition(bombPosition);
                        exploded = true;
                        bombExplodeTime = Time.time;

                        spriteRenderer.enabled = false;
                    }
                }
                else
                {
                    // The warning lifetime is 1 s, which matches the default explodeDelay.
                    ShowWarningArea(bombPosition, 1f, bombRadius);
                    warningAreaShowed = true;
                }
            }
            else
            {
                Vector3 newPos = Vector3.Lerp(beginThrowPosition, bombPosition, d / throwDuration);
                tr.position = newPos;
            }
        }
        else
        {
            if (Time.time - bombExplodeTime > bombDuration)
            {
                Destroy(gameObject);
            }
            else
            {
                Collider2D[] others;
                // A zero throwDuration damages around the spawn point instead of the landing
                // point.
                if (throwDuration > 0)
                {
                    others = Physics2D.OverlapCircleAll(bombPosition, bombRadius);
                }
                else 
                {
                    others = Physics2D.OverlapCircleAll(beginThrowPosition, bombRadius);
                }
                foreach (var other in others)
                {
                    // As in BombBullet, ShouldDoHurt is called only for valid targets, and each
                    // call advances its timer.
                    if (IsHitTarget(other.gameObject.tag) && ShouldDoHurt())
                    {
                        Debug.Log("Bomb!");
                        NotifyHurt(other.gameObject);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Returns the target position unchanged; subclasses can override this to offset the landing
    /// point.
    /// </summary>
    protected virtual Vector3 GetBombPosition(Vector3 targetPosition)
    {
        return targetPosition;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(gameObject.transform.position, bombRadius);
    }
}
