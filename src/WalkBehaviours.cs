/*
 * WalkBehaviour is the base for enemy movers. It holds volley settings and requires trigger and
 * hurt callbacks. WarcraftWalkBehaviour moves along a fixed direction at moveSpeed and destroys
 * itself after lifeTime seconds.
 */
using UnityEngine;


public abstract class WalkBehaviour : BaseMovingBehaviour {
    /// <summary>
    /// Volleys left; FoollyWalkBehaviour uses one per pause and leaves the screen at zero.
    /// </summary>
    public int bulletsCount = 3;
    public int perShootBullets = 1;
	/// <summary>
	/// Milliseconds between bullets within one volley.
	/// </summary>
	public int perShootInterval = 100;
	public abstract void OnTriggerEnemy();
	public abstract void OnTriggerPlayer();
    public abstract void Hurted();
}

/// <summary>
/// 战争迷雾上出现的角色类型
/// </summary>
public class WarcraftWalkBehaviour : MonoBehaviour
{
    private float startTime;
    public float lifeTime = 6f;
    public Vector3 moveDirection;
    public float moveSpeed = 5f;
    private Transform tr;
    // Use this for initialization
    void Start()
    {
        tr = transform;
        startTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - startTime > lifeTime)
        {
            Destroy(this.gameObject);
        }
        else
        {
            // Space.World keeps moveDirection independent of the object's rotation.
            transform.Translate(moveDirection * moveSpeed * Time.deltaTime, Space.World);
        }
    }
}
