/*
 * Base class for projectiles. It holds speed, the explosion and warning prefabs, the faction flag
 * isFromEnemy, and the Target and InitDirection set by whoever spawns it; subclasses move the
 * bullet and track AliveTime. Collision handling decides which tags count as hits, applies damage
 * through the Player or Enemy component and destroys the bullet when the hit lands. Explosions and
 * warning areas are parented under DynamicObjectManager so they can be cleared together.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public float speed = 20f;
    public GameObject warningAreaPrefab;
    public GameObject explotionPrefab;
    protected float AliveTime { get; set; }
    public bool isFromEnemy = true;

    public Vector3 InitDirection {
        get;
        set;
    }

    public GameObject Target {
        get;
        set;
    }

    /// <summary>
    /// Matches any AudioSource on the bullet to the NGUI sound volume at spawn.
    /// </summary>
    void Awake() {
        AudioSource source = GetComponent<AudioSource>();
        if (source != null) {
            source.volume = NGUITools.soundVolume;
        }
    }

    public virtual bool ShouldFollowFighter() {
        return false;
    }

    /// <summary>
    /// Returns its input; subclasses call GetAliveTime(4) to get a 4-second lifetime.
    /// </summary>
    protected float GetAliveTime(float time)
    {
        return time;
    }

    void OnTriggerEnter2D(Collider2D coll) {
        GameObject targetGO = coll.gameObject;
        string targetTag = targetGO.tag;
        if (IsHitTarget(targetTag))
        {
            // A shield stops the bullet without doing damage. Any other target destroys the bullet
            // only if NotifyHurt reports that the hurt was applied, so a player that cannot be
            // hurt lets it pass through.
            if (targetTag != "Shield")
            {
                bool destroy = NotifyHurt(targetGO);
                if (destroy)
                {
                    ShowExplosionAtPosition(transform.position);
                    Destroy(gameObject);
                }
            }
            else
            {
                ShowExplosionAtPosition(transform.position);
                Destroy(gameObject);
            }
        }
    }

    protected void ShowExplosionAtPosition(Vector3 position)
    {
        ShowExplosionAtPosition(position, Quaternion.identity);
    }

    protected void ShowExplosionAtPosition(Vector3 position, Quaternion rotation)
    {
        ShowExplosionAtPosition(explotionPrefab, position, rotation);
    }

    /// <summary>
    /// Logs and returns when no prefab is set, so bullets without an explosion effect still work.
    /// </summary>
    protected void ShowExplosionAtPosition(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        if (prefab == null)
        {
            Debug.LogWarning("no explotion effect prefab setted");
            return;
        }
        GameObject explosion = Instantiate(prefab, position, rotation) as GameObject;
        if (explosion != null)
        {
            DynamicObjectManager.shareInstance.AddGameObject(explosion);
        }
    }

    /// <summary>
    /// Radius and lifetime are copied onto the WarningArea component; the radius defaults to 1 when
    /// callers omit it.
    /// </summary>
    protected void ShowWarningArea(Vector3 position,float duration,float radius = 1f)
    {
        if (warningAreaPrefab != null)
        {
            GameObject warningArea = Instantiate(warningAreaPrefab, position, Quaternion.identity) as GameObject;
            DynamicObjectManager.shareInstance.AddGameObject(warningArea);
            WarningArea area = warningArea.GetComponent<WarningArea>();
            if (area == null)
            {
                Debug.LogError("No WarningArea component found!");
            }
            else
            {
                area.radius = radius;
                area.lifeTime = duration;
            }
        }
        else
        {
            Debug.LogError("warning area prefab is null");
        }
    }

    /// <summary>
    /// Tag comparisons are case-sensitive: enemy bullets hit Player or Shield, and player bullets
    /// hit only "enemy".
    /// </summary>
    protected bool IsHitTarget(string targetTag)
    {
        if (isFromEnemy)
        {
            if (targetTag.Equals("Player") || targetTag.Equals("Shield"))
            {
                return true;
            }
            return false;
        }
        else
        {
            if (targetTag.Equals("enemy"))
            {
                return true;
            }
            return false;
        }
    }

    /// <summary>
    /// Returns true only when damage was applied: the target has the expected component and, for a
    /// player, CanBeHurt allowed it.
    /// </summary>
    protected bool NotifyHurt(GameObject go)
    {
        if (isFromEnemy)
        {
            Player player = go.GetComponent<Player>();
            if (player != null)
            {
                if (player.CanBeHurt())
                {
                    player.Hurt();
                    return true;
                }
                return false;
            }
            return false;
        }
        else
        {
            Enemy enemy = go.GetComponent<Enemy>();
            if (enemy != null)
            {
                enemy.Hurt();
                return true;
            }
            return false;
        }
    }
}
