/*
 * Moves an object in a straight diagonal from just beyond the top-left screen corner towards just
 * beyond the bottom-right one, then destroys it. Start projects both corners into world space,
 * places the object at the first one and stores the unit direction between them. Update then
 * slides the object along that direction until lifeTime has passed, and the trigger and hurt
 * callbacks do nothing.
 */
using UnityEngine;
// 恐怖分子左右移动
public class BomerWalkBehaviour : WalkBehaviour {
    public GameObject player;
    private Vector3 direction;
    private Quaternion q;
    public float moveSpeed = 1.2f;
    /// <summary>
    /// Seconds after Start before Update destroys the object; at 1.2 units per second that is 18
    /// world units of travel.
    /// </summary>
    private float lifeTime = 15f;
    private float startime;
    private Vector3 moveDirection;
	// Use this for initialization
	void Start () {
        startime = Time.time;
        if(player == null)
        {
            player = GameManager.Instance.player;
        }
        // A margin of 150 pixels past each corner keeps the path off-screen at both ends, and z =
        // 10 is the camera distance used for the projection.
        Vector3 topCornerPosition = Camera.main.ScreenToWorldPoint(new Vector3(-150, Screen.height + 150, 10));
        Vector3 bottomCornerPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width + 150, -150, 10));
        Debug.LogWarning(bottomCornerPosition);
        // Normalising makes moveSpeed units per second hold whatever the screen size.
        moveDirection = bottomCornerPosition - topCornerPosition;
        moveDirection.Normalize();
        transform.position = topCornerPosition;
	}

    // Update is called once per frame
    void Update()
    {
        if (Time.time - startime > lifeTime)
        {
            Destroy(this.gameObject);
        }
        else
        {
            // Space.World keeps the path straight even if the object's own rotation changes.
            transform.Translate(moveDirection * moveSpeed * Time.deltaTime, Space.World);
        }
    }

    public override void OnTriggerEnemy()
    {
    }

    public override void OnTriggerPlayer()
    {
    }

    public override void Hurted()
    {
    }

}
