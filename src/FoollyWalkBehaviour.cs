/*
 * Drives an enemy that alternates short moves with pauses: a move of currentMoveInterval, then
 * stopInterval standing still. FixedUpdate asks IsMove which phase it is in. In a move phase the
 * enemy either drifts near the player (MoveClose) while volleys remain, or heads for the nearest
 * screen edge (MoveOut). On the first frame of each pause, a Shooting coroutine fires one volley
 * and uses up one of bulletsCount. Once the volleys run out the enemy switches to MoveOut
 * permanently and destroys itself near the edge. Hurted freezes all further movement and any shots
 * still pending.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// 临近脚本移动路线
/// 临近时向某个方向移动若干步
/// 临近时不向某个方向移动，而是向相反方向移动若干步（貌似这个特殊处理到临近时的向远处的移动）
/// </summary>
public class FoollyWalkBehaviour : WalkBehaviour {
	private float preMoveTime;
	public float moveSpeed = 1.2f;
	public float moveInterval = 0.3f;
	public float revertInterval = 0.3f;
	public float moveOutSpeed = 2f;
    private float precaculateTime = 0;
    private Vector3 newMoveDirection;
    public GameObject player;
    private bool isUnClose = false;
    private int  unCloseMoveCount;
	public float shootDelay = 0.1f;
    public float stopInterval = 0.3f;
    private bool isShooting;
    public float caculateInterval = 0.2f;
	private float moveSpeedTmp;
    private float currentMoveInterval;
    /// <summary>
    /// Counts direction recalculations; isFirstMove stays true through the first one only.
    /// </summary>
    long recaculateCount = 0;
	private WeaponSystem weaponSystem;
	private Animator animator;

    private float targetAngle;
    private Transform weaponTrans;
    private bool onAttackStatus;

    /// <summary>
    /// Vector3.zero means the exit point has not been computed yet.
    /// </summary>
    private Vector3 nearlyOutPosition = Vector3.zero;
    private bool onMoveOut = false;
    private bool isDead;
    private bool isFirstMove = true;
    // Use this for initialization
    void Start () {
		InitValidRect ();
        if(player == null)
        {
            player = GameManager.Instance.player;
        }
		moveSpeedTmp = moveSpeed;
        // This is taken before the time-based shortening below, so the first move phase uses the
        // inspector value.
        currentMoveInterval = moveInterval;
		weaponSystem = GetComponent<WeaponSystem> ();
		animator = transform.FindChild ("Character").GetComponent<Animator> ();
		weaponTrans = transform.FindChild ("Weapons");

        if(GameManager.Instance != null)
        {
            // Full minutes since the game started; each one shortens moveInterval by 0.1 s. The
            // shortening is skipped entirely if it would leave less than 0.2 s, so with 0.3 s the
            // interval becomes 0.2 s at minute 1 but stays 0.3 s at minute 2.
            int offsetTimes = Mathf.FloorToInt((Time.time - GameManager.Instance.startTime) / 60);
            float offsetInterval = offsetTimes * 0.1f;
			if(moveInterval - offsetInterval >= 0.2f)
            {
				moveInterval -= offsetInterval;
            }
        }
	}

    void FixedUpdate()
    {
		if (isDead) {
			return;
		}
        if (IsMove())
        {
			if (bulletsCount > 0) {
				MoveClose ();
			} else {
				MoveOut ();
			}
            // Arms a single Shooting start for the next pause phase.
            isShooting = true;
        }
        else
        {
            // 计算宿主方向
			var direction = player.transform.position - transform.position;
			if (!onAttackStatus) {
				SetStandupAnimationState (direction, animator);
			}
            if(isShooting)
            {
                // Runs once per pause because isShooting is cleared right after.
                StartCoroutine(Shooting());
                isShooting = false;
            }
        }
    }

	private IEnumerator Shooting()
    {
        yield return new WaitForSeconds(shootDelay);
        if(bulletsCount> 0 && weaponSystem && weaponSystem.CanFire)
        {
			// Only this spawned object name waits 0.667 s extra so the shots line up with its
			// attack animation; it also blocks the stand-up pose until AttackAnimationFinished.
			if (gameObject.name == "Enemy10(Clone)")
            {
				onAttackStatus = true;
                var lookAtDerection = player.transform.position - transform.position;
				SetAttackAnimationState(lookAtDerection,animator);

                for(int i = 0; i < perShootBullets; i ++)
                {
                    // perShootInterval is in milliseconds; with 100 ms and 3 bullets the shots
                    // leave at 0.667, 0.767 and 0.867 s.
                    StartCoroutine(FireWithDelay(0.667f + perShootInterval/1000f* i));
                }
                
            }else{
                for(int i = 0; i < perShootBullets; i ++)
                {
                    StartCoroutine(FireWithDelay(perShootInterval/1000f* i));
                }
            }
            // One volley is used up per pause, no matter how many bullets it contained.
            bulletsCount--;
        }
    }

	IEnumerator FireWithDelay(float seconds)
    {
        yield return new WaitForSeconds(seconds);
		// Shots scheduled before death are dropped.
		if (!isDead) {
			var rotation = new Quaternion (0, 0, weaponTrans.rotation.z, weaponTrans.rotation.w);
			weaponSystem.Fire (weaponTrans.up, rotation, player, null);
		}
    }

    public void AttackAnimationFinished()
    {
		onAttackStatus = false;
        var direction = player.transform.position - transform.position;
		SetStandupAnimationState (direction, animator);
    }

    public void MoveClose()
    {
        var originPosition = transform.position;

        if (IsReCaculateDirection())
        {
            // The first recalculation leaves isFirstMove true, so the opening straight,
            // double-speed dash lasts until the second recalculation, about caculateInterval
            // later.
            if( (recaculateCount += 1) > 1 ){
                isFirstMove = false;
            }
            moveSpeedTmp = moveSpeed;
            var to = player.transform.position;
            var direction = to - originPosition;
            direction.z = 0;
            direction.Normalize();
            targetAngle = Mathf.Atan2(direction.y, direction.x);
            // After MoveUnClose, the enemy turns 100 to 180 degrees away from the player and moves
            // at double speed for revertInterval.
            if (isUnClose)
            {
                currentMoveInterval = revertInterval;
                moveSpeedTmp = moveSpeedTmp * 2;
                targetAngle += Random.Range(100f * Mathf.Deg2Rad, Mathf.PI);
                unCloseMoveCount++;

                isUnClose = false;
            }
            else
            {
                currentMoveInterval = moveInterval;
                if(!isFirstMove){
                    // Later moves wander up to 90 degrees either side of the direct line to the
                    // player.
                    targetAngle += Random.Range(-Mathf.PI*0.5f, Mathf.PI * 0.5f);
                }else{
                    moveSpeedTmp = moveSpeedTmp * 2;
                }
            }
            var ty = Mathf.Sin(targetAngle);
            var tx = Mathf.Cos(targetAngle);
            // (cos, sin), the unit vector at targetAngle.
            newMoveDirection = new Vector3(tx, ty, 0);
        }

		SetMovingAnimationState (targetAngle, animator);
        // 计算目标位置
        var targetPosition = newMoveDirection + originPosition;
        // The target is one unit ahead and the direction has unit length, so the Lerp moves
        // deltaTime·moveSpeedTmp units; at 1.2 and a 0.02 s step that is 0.024 units.
        var destination = Vector3.Lerp(originPosition, targetPosition,  Time.deltaTime * moveSpeedTmp);
        if(!isFirstMove){
            destination = FixedPostion(destination);
        }
        transform.position = destination;
    }
    
    public void MoveUnClose()
    {
        isUnClose = true;
        // Restarting the move timer opens a fresh move phase, and isUnClose forces a direction
        // recalculation in it.
        preMoveTime = Time.time; 
    }

    public void MoveStop()
    {
        // Backdating the timer makes the elapsed time equal currentMoveInterval, which ends the
        // move phase at once and starts the pause.
        preMoveTime = Time.time - currentMoveInterval;
    }

	public override void OnTriggerEnemy()
    {

    }
    public override void OnTriggerPlayer()
    {
        MoveStop();
    }
    
	public override void Hurted()
    {
		isDead = true;
    }

	public void MoveOut() {
		onMoveOut = true;
		// The exit point is chosen once and kept, even if the enemy drifts.
		if (nearlyOutPosition == Vector3.zero) {
			nearlyOutPosition = NearlyOutline ();
		}
		if (Vector3.Distance (transform.position, nearlyOutPosition) <= 0.2) {
			Destroy (gameObject);
		} else {
            // Lerping by a fraction of the remaining gap slows the approach, so the 0.2 unit
            // threshold is what ends it.
            transform.position = Vector3.Lerp(transform.position, nearlyOutPosition, Time.deltaTime * moveOutSpeed);
		}
	}

    // 判断是否在移动
    private bool IsMove()
    {
		// Once leaving has begun, pauses never happen again.
		if (onMoveOut) {
			return true;
		}

		// A preMoveTime of 0 marks the first call; it starts the clock and begins in a move phase.
		if (preMoveTime == 0 || (Time.time - preMoveTime) < currentMoveInterval)
        {
            if (preMoveTime == 0)
			{
				preMoveTime = Time.time;
			}
            return true;
        }
        // The clock restarts only after move plus pause time has passed; that frame still returns
        // false and the next one starts a move.
        if(Time.time - preMoveTime >= (currentMoveInterval + stopInterval))
        {
            preMoveTime = Time.time;
        }
        return false;
    }

    private bool IsReCaculateDirection()
    {
        var intervalPassed = precaculateTime == 0 || (Time.time - precaculateTime) > caculateInterval;
        if(isUnClose || intervalPassed)
        {
            precaculateTime = Time.time;
        }
        // The timestamp is refreshed whenever true is returned, so the next recalculation is at
        // least caculateInterval away unless isUnClose is set again.
        return isUnClose || intervalPassed;
    }

	/// <summary>
	/// 获取border最近也最近的位置
	/// </summary>
	/// <returns>The <see cref="UnityEngine.Vector3"/>.</returns>
	public Vector3 NearlyOutline() {
        var offset = 100f;

        // The work is done in screen pixels; z keeps the camera distance so the point maps back to
        // world space at the same depth.
        var currentPosition = Camera.main.WorldToScreenPoint(this.transform.position);
        
        var result = new Vector3(currentPosition.x, contenorHeight + offset, currentPosition.z);
        var  distance = contenorHeight - currentPosition.y;
        
        // Each test keeps the smaller gap, so the nearest edge wins. Assuming a 750 × 1334
        // container and position (50, 400): top 934, right 700, bottom 400, left 50, so the result
        // is (-100, 400).
        if(contenorWidth - currentPosition.x < distance){
            distance = contenorWidth - currentPosition.x;
            result = new Vector3(contenorWidth + offset,currentPosition.y, currentPosition.z);
        }
        if(currentPosition.y < distance)
        {
            distance = currentPosition.y;
            result = new Vector3(currentPosition.x, -offset, currentPosition.z);
        }
        if(currentPosition.x < distance)
        {
            distance = currentPosition.x;
            result = new Vector3(-offset, currentPosition.y, currentPosition.z);
        }
        return Camera.main.ScreenToWorldPoint(result);
	}
}
