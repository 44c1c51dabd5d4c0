/*
 * Makes an enemy walk straight at the player until maxLifeTime runs out or it touches the player,
 * then play its attack. Update moves it with MoveClose while IsMove holds. After that it calls
 * Shooting each frame until the weapon can fire. Shooting sets onAttackStatus and starts the
 * attack animation, which permanently blocks further movement and retries. When
 * AttackAnimationFinished is called, it fires the weapon once and destroys the object 0.1 s later,
 * unless Hurted has marked it dead.
 */
using UnityEngine;
using System.Collections;
public class HumanBombWalkBehaviour : WalkBehaviour {
    public float moveSpeed = 1f;
    public float shootDelay = 0.1f;
    public float maxLifeTime = 5;
    public float caculateInterval = 2f;
    private Vector3 newMoveDirection;
    public GameObject player;
    private float moveSpeedTmp;
    private WeaponSystem weaponSystem;
    private Animator animator;
	private float targetAngle;
    private Transform weaponTrans;
    private bool onAttackStatus;
    private bool isDead = false;
    private float startMoveTime;
    // Use this for initialization
    void Start () {
        InitValidRect();
        if(player == null)
        {
            player = GameManager.Instance.player;
        }
        weaponSystem = GetComponent<WeaponSystem>();
        animator = transform.FindChild ("Character").GetComponent<Animator> ();
        weaponTrans = transform.FindChild ("Weapons");
        startMoveTime = Time.time;
    }

    void Update()
    {
        if(isDead)
        {
            return;
        }
        if (IsMove())
        {
            MoveClose();
        }
        else
        {
            if(!onAttackStatus)
            {
                // If the weapon cannot fire yet, this retries on every later frame.
                Shooting();
            }
        }
    }

   private void Shooting()
    {
        if( weaponSystem && weaponSystem.CanFire)
        {
            onAttackStatus = true;
            var lookAtDerection = player.transform.position - transform.position;
            SetAttackAnimationState(lookAtDerection,animator);
        }
    }

    public void AttackAnimationFinished()
    {
        if(isDead){
            return;
        }
        var direction = player.transform.position - transform.position;
        animator.Play(CharacterAnimationConstStruct.Down);
        // Unlike the other walker, the full weapon rotation is passed unchanged.
        weaponSystem.Fire (weaponTrans.up, weaponTrans.rotation, player, null);
        StartCoroutine(DestroyOnDelay());
    }

    IEnumerator DestroyOnDelay()
    {
        yield return new WaitForSeconds(0.1f);
        Destroy(gameObject);
    }

    public void MoveClose()
    {
        var originPosition = transform.position;
        // 计算目标位置
        var to = player.transform.position;
        var direction = to - originPosition;
        direction.z = 0;
        direction.Normalize();
        targetAngle = Mathf.Atan2(direction.y, direction.x);
        SetMovingAnimationState (targetAngle, animator);
        // The direction has unit length, so each frame moves deltaTime·moveSpeed units towards the
        // player.
        transform.position = Vector3.Lerp(originPosition, direction + originPosition,  Time.deltaTime * moveSpeed);
    }

    public override void OnTriggerEnemy()
    {
        
    }
    public override void OnTriggerPlayer()
    {
        // Touching the player starts the attack early, but only once.
        if(!onAttackStatus){
            Shooting();
        }
    }

    public override void Hurted()
    {
        isDead = true;
    }

    // 判断是否在移动
    private bool IsMove() 
    {
        // Nothing here clears onAttackStatus, so once the attack starts the enemy never walks
        // again.
        return !onAttackStatus && Time.time - startMoveTime < maxLifeTime;
    }
}
