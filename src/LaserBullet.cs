/*
 * A laser beam that charges for prepareTime, showing prepareColor and doing no damage. For the
 * next durationTime it shows color, scrolls its textures, pulses its width and damages targets
 * along a ray from its position up its axis. It is destroyed after both phases, and
 * ShouldFollowFighter returns true for it.
 */
using UnityEngine;

public class LaserBullet : DamageOverTimeBullet
{
    public float distance = 10f;
    public Color prepareColor;
    public Color color;
    public float scrollSpeed = 0.5f;
    public float pulseSpeed = 1.5f;
    public float noiseSize = 1f;
    public float minWidth;
    public float maxWidth = 1f;
    public float durationTime = 1f;
    public float prepareTime = 1f;
    LineRenderer lRenderer;

    Vector2 materialOffset;

    private float aniDir = 1f;

    Transform tr;

    float aliveTime;

    void Start()
    {
        lRenderer = gameObject.GetComponent<LineRenderer>();
        tr = transform;
        renderer.material.color = prepareColor;
    }

    void Update()
    {
        if (aliveTime <= prepareTime) {
        }
        else {
            renderer.material.color = color;
            materialOffset.x += Time.deltaTime * aniDir * scrollSpeed;
            renderer.material.mainTextureOffset = materialOffset;
            renderer.material.SetTextureOffset("_NoiseTex", new Vector2(-Time.time * aniDir * scrollSpeed, 0f));
            // PingPong moves the width from 0 to maxWidth and back; with pulseSpeed 1.5 and
            // maxWidth 1, one cycle takes about 1.33 s, and values under minWidth are raised to
            // it.
            float pulse = Mathf.PingPong(Time.time * pulseSpeed, maxWidth);
            if (pulse < minWidth) {
                pulse = minWidth;
            }
            lRenderer.SetWidth(pulse, pulse);

            //touch 
            RaycastHit2D[] hits = Physics2D.RaycastAll(tr.position, tr.up, 10);
            // The 10-unit ray can return several colliders. Each valid target that passes the
            // throttle gets an explosion at its contact point, and with frame times below
            // hurtFrequency at most one passes per frame.
            if (hits.Length > 0) {
                foreach (var hit in hits) {
                    if (IsHitTarget(hit.transform.gameObject.tag) && ShouldDoHurt())
                    {
                        ShowExplosionAtPosition(hit.point);
                        NotifyHurt(hit.transform.gameObject);
                    }
                }
            }
        }
        aliveTime += Time.deltaTime;
        // The lifetime counts both phases, so with the defaults the laser is destroyed after 2 s.
        if (aliveTime > durationTime + prepareTime) {
            Destroy(gameObject);
        }
    }

    public override bool ShouldFollowFighter() {
        return true;
    }
}
