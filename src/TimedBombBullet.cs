/*
 * A stationary bomb that shows a warning and explodes after delayTime. It then damages targets
 * within radius for explodeDuration and destroys itself, optionally shaking the camera as it
 * explodes.
 */
using UnityEngine;

public class TimedBombBullet : DamageOverTimeBullet
{
    public float radius = 2f;
    public float delayTime = 1f;
    public float explodeDuration = 0.5f;
    public bool needShakeCamera;

    float aliveTime;
    bool isExploded;

    Transform tr;

    void Start()
    {
        tr = transform;
        // The warning covers the final second: with delayTime 3 it is scheduled after 2 s and
        // lasts 1 s, while with delayTime 1 or less it appears at once for the whole delay.
        float wait = delayTime - 1;
        if (wait <= 0f) {
            ShowWarningArea(tr.position, delayTime, radius);
        }
        else {
            TaskUtil.Instance.Execute(() =>
            {
                ShowWarningArea(tr.position, 1,radius);
            }, wait, false);
        }
    }

    void Update()
    {
        if (isExploded)
        {
            Collider2D[] others = Physics2D.OverlapCircleAll(tr.position, radius);
            foreach (var other in others)
            {
                if (IsHitTarget(other.gameObject.tag) && ShouldDoHurt())
                {
                    Debug.Log("Bomb");
                    NotifyHurt(other.gameObject);
                }
            }
            if (aliveTime >= delayTime + explodeDuration)
            {
                Destroy(gameObject);
            }
        }
        else if (aliveTime >= delayTime)
        {
            if (needShakeCamera) {
                GameManager.Instance.ShakeCamera();
            }
            // The explosion frame itself does no damage; the radius check starts on the next
            // frame.
            ShowExplosionAtPosition(tr.position);
            isExploded = true;
        }

        // aliveTime grows after the checks, so each test sees the time accumulated over earlier
        // frames.
        aliveTime += Time.deltaTime;
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(gameObject.transform.position,radius);
    }
}
