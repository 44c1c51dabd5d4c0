/*
 * A thrown area bomb that slides from its spawn point to a landing point over throwDuration. It
 * then explodes there and damages hit targets within bombRadius for bombDuration before destroying
 * itself. Enemy bombs land on the Target's position as returned by the virtual GetBombPosition;
 * player bombs land fromPlayerThrowDistence ahead along the bomb's up axis. A warning area the
 * size of the blast is shown for the whole flight, and damage is rate-limited by ShouldDoHurt.
 */
using UnityEngine;

public class BombBullet : DamageOverTimeBullet
{
    protected Vector3 bombPosition;
    protected float beginThrowTime;
    protected Vector3 beginThrowPosition;

    protected Transform tr;
    protected SpriteRenderer spriteRenderer;
    protected float bombExplodeTime;
    public float throwDuration=2f;
    public float bombDuration = 1f;
    public float bombRadius = 2f;
    public float fromPlayerThrowDistence = 2f;

    protected bool exploded;

    void Start()
    {
        // Enemy bombs aim at the target, so without one the bomb never initialises and is
        // removed before Update could fail on the null transform.
        if (isFromEnemy && !Target)
        {
            Debug.LogError("no target, no warning");
            enabled = false;
            Destroy(gameObject);
            return;
        }

        tr = transform;

        if (isFromEnemy)
        {
            bombPosition = GetBombPosition(Target.transform.position);
        }
        else 
        {
            // With the default distance of 2, a bomb spawned at (1,0,0) facing up lands at
            // (1,2,0).
            bombPosition = tr.position + tr.up.normalized * fromPlayerThrowDistence;
        }

        beginThrowTime = Time.time;
        beginThrowPosition = tr.position;

        spriteRenderer = GetComponent<SpriteRenderer>();
        // With a zero throw there is no flight, so no warning area is created.
        if (throwDuration > 0f)
        {
            ShowWarningArea(bombPosition,throwDuration,bombRadius);
        }
    }

    void Update()
    {
        if (!exploded)
        {
            float d = Time.time - beginThrowTime;
            if (d > throwDuration)
            {
                // Explodes at bombPosition, the landing point, even when the last lerp step stopped
                // short of it.
                ShowExplosionAtPosition(bombPosition);
                exploded = true;
                bombExplodeTime = Time.time;

                // Only the sprite is hidden; the object stays alive to run the damage phase below.
                spriteRenderer.enabled = false;
            }
            else
            {
                // d / throwDuration runs from 0 to 1, so with the default 2 s the bomb is halfway
                // at d = 1.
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
                    // Because of the short-circuit, ShouldDoHurt runs only for valid targets, and
                    // each such call advances its timer, so with frame times below hurtFrequency
                    // at most one target is hurt per frame.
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
