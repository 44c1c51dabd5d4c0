/*
 * Drives the player character. With drag control, Update moves it toward the pointer and keeps the
 * offset from where the press began. With joystick control, Move steps it along a given direction.
 * Both paths are clamped by FixedPostion and scaled by currentSpeedUpRate. Collisions pass enemy
 * hits to the enemy and, in prop mode only, pick up props and gems; props go to
 * PropEffectController, which calls back here to swap animator controllers, equip weapons and
 * fire. The isDead and onAttackStatus flags gate movement and animation on all these paths, and
 * Hurt, ShowDead and PlayerDeadAnimationFinished run in that order on death.
 */
using UnityEngine;
using System.Collections.Generic;

public class Player : BaseMovingBehaviour {
	public float speed = 4;
	public AudioClip reviveAudioClip;
	public AudioClip deadAudioClip;
	WeaponSystem weaponSystem;
	public PropEffectController propEffectController;
	private PropItem usingItem;
	private float lastPickItemTime;

	private Vector3 preStartPos = Vector3.zero;
	private Vector3 playerOriginPos = Vector3.zero;
	public float noHurtTime = 3;

	private PlayerNoHurtModeAnimation noHurtAnimation;
	private WillDisappearAnimation propitemWillDisappearAnimation;
	private bool isNoHurtMode = false;

	private Collider2D collider2D;
	private Vector3 newPosition;

	private Transform tf;
	private Vector3 offsetTofinger;
	private Animator animator;
	private bool isDead = false;
	private Vector3 lastMoveDirection;

	public RuntimeAnimatorController bombAnimatorController,
		gunAnimatorController,
		speedupAnimatorController;

	private bool isSurviveModel = true;
	private RuntimeAnimatorController originAnimatorController;
	private Dictionary<string, RuntimeAnimatorController> runtimeAnimatorControllers;
	public float currentSpeedUpRate = 1f;
	private Vector3 shootDirection = Vector3.up;
	
	private bool onAttackStatus = false;

	// Use this for initialization
	void Start () {
		tf = transform;
		newPosition = tf.position;
		InitValidRect ();
		animator = GetComponent<Animator>();
		originAnimatorController = animator.runtimeAnimatorController;
		collider2D = GetComponent<Collider2D>();
		noHurtAnimation = GetComponent<PlayerNoHurtModeAnimation>();
		propitemWillDisappearAnimation = GetComponent<WillDisappearAnimation>();

		// The mode is read once, here. The controller map and weaponSystem exist only in prop
		// mode, so ChangeToAnimationControllerWithName, EquipWeapon, ResetWeapons and Fire need
		// prop mode.
		isSurviveModel = GameManager.Instance.isSurviveModel;

		if (!isSurviveModel) {
			runtimeAnimatorControllers = new Dictionary <string, RuntimeAnimatorController>();
			// The keys are PropTypes names, which match the item.Type.ToString() that
			// PropEffectController passes. SHIELD has no entry.
			runtimeAnimatorControllers.Add(PropTypes.BOMB.ToString(), bombAnimatorController);
			runtimeAnimatorControllers.Add(PropTypes.GUN.ToString(), gunAnimatorController);
			runtimeAnimatorControllers.Add(PropTypes.SPEEDUP.ToString(), speedupAnimatorController);
		}

		if (!GameManager.Instance.isSurviveModel) {
			weaponSystem = GetComponent<WeaponSystem>();
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Pointer input over an NGUI widget is left to the UI, so pressing a button does not move
		// the player.
		if (UICamera.hoveredObject != null) {
			return;
		}
		if (isDead) {
			return;
		}

		// Drag input is handled only when joystick control is off; joystick movement arrives
		// through Move instead.
		if (!GameManager.Instance.isJoyControl) {
				
			if (Input.GetMouseButtonDown (0)) {
				preStartPos = CurrentMouseWorldPosition ();
				playerOriginPos = tf.position;
				// Keeping the press offset makes the player follow the finger at the same relative
				// spot instead of jumping under it.
				offsetTofinger = preStartPos - playerOriginPos;
			} else if (Input.GetMouseButton (0)) {
				// This is the vector from the player to where the finger, minus the press offset,
				// says it should be.
				Vector3 direction = (CurrentMouseWorldPosition () - offsetTofinger) - transform.position;
				Vector3 offset = direction.normalized * speed * currentSpeedUpRate * Time.deltaTime;
				Vector3 oldFinalPos = transform.position + offset;
				Vector3 newFinalPos = FixedPostion (oldFinalPos);
				// The player moves only when this frame's step does not pass the target; otherwise
				// it would overshoot and jitter around the finger. For example, speed 4, rate 1
				// and a 0.02 s frame give a 0.08 step, so a target 0.05 away leaves the player
				// where it is.
				if (offset.magnitude <= direction.magnitude) {
					lastMoveDirection = newFinalPos - transform.position;
					lastMoveDirection.Normalize ();
					
					float angle = Mathf.Atan2 (lastMoveDirection.y, lastMoveDirection.x);
					
					if (!onAttackStatus) {
						SetMovingAnimationState (angle, animator);
					}
					
					transform.position = newFinalPos;
				}

				// Aim follows the drag direction even on frames when no step is taken.
				shootDirection = direction;
					
			} else {
				// With no press, the player falls back to the standing pose for the last move
				// direction.
				Standup ();
			}
			
			if (Input.GetMouseButtonUp (0)) {
				preStartPos = Vector3.zero;
			}
			
			
		}
	}

	public void Standup() {
		if (!GameManager.Instance.isPlaying || isDead) {
			return;
		}

		if (!onAttackStatus) {
			SetStandupAnimationState (lastMoveDirection, animator);
		}
	}

	public void Move(Vector3 direction) {
		if (isDead) {
			return;
		}

		if (GameManager.Instance.isJoyControl) {
			shootDirection = direction;
			// The direction is not normalized, so a shorter joystick vector moves the player more
			// slowly.
			Vector3 offset = direction * speed * currentSpeedUpRate * Time.deltaTime;
			Vector3 oldFinalPos = transform.position + offset;
			Vector3 newFinalPos = FixedPostion (oldFinalPos);
			lastMoveDirection = newFinalPos - transform.position;
			lastMoveDirection.Normalize ();

			float angle = Mathf.Atan2 (lastMoveDirection.y, lastMoveDirection.x);
			if (!onAttackStatus) {
				SetMovingAnimationState (angle, animator);
			}
			// When FixedPostion changes exactly one axis, the player slides along the free axis at
			// a full step instead of stopping. For example, if a bound changes only y, the player
			// moves speed*rate*deltaTime along x alone.
			if (newFinalPos == oldFinalPos) {
				transform.position = newFinalPos;
			} else if (newFinalPos.x == oldFinalPos.x && newFinalPos.y != oldFinalPos.y) {
				offset = new Vector3 (lastMoveDirection.x, 0, 0).normalized * speed * currentSpeedUpRate * Time.deltaTime;
				transform.position += offset;
			} else if (newFinalPos.y == oldFinalPos.y && newFinalPos.x != oldFinalPos.x) {
				offset = new Vector3 (0, lastMoveDirection.y, 0).normalized * speed * currentSpeedUpRate * Time.deltaTime;
				transform.position += offset;
			} else {
				transform.position = newFinalPos;
			}
		}
		
	}

	Vector3 CurrentMouseWorldPosition() {
		Vector3 pos = Input.mousePosition;
		pos = Camera.main.ScreenToWorldPoint(pos);
		pos.z = 0;
		return pos;
	}

	/// <summary>
	/// Pauses the game before hiding the player, then offers a revive or the game-over screen
	/// depending on GameManager.CanRevive.
	/// </summary>
	void PlayerDeadAnimationFinished() {
		Debug.Log("DIE FINISH!");

		GameManager gamemanger = GameManager.Instance;
		gamemanger.PauseGame();
		gameObject.SetActive(false);
		if(gamemanger.CanRevive())
		{
			gamemanger.ShowReviveTip();
		}
		else
		{
			gamemanger.ShowGameOver();
		}
	}



	/// <summary>
	/// Runs at the end of the bomb attack animation. It clears onAttackStatus first so that the
	/// closing Standup is allowed to set the standing pose.
	/// </summary>
	public void FireOnAnimationFinished() {
		onAttackStatus = false;

		if (weaponSystem.CanFire) {
			weaponSystem.Fire(shootDirection, Quaternion.FromToRotation(Vector3.up, shootDirection), null, null);
		}

		Standup ();
	}

	void ShowDead() {
		// isDead stops Update, Move and Standup. Disabling the collider stops further triggers
		// while the death animation plays.
		isDead = true;
		collider2D.enabled = false;
		Debug.Log("SHOW DIE");
		NGUITools.PlaySound(deadAudioClip);
		// Ends any held prop so that its effects and its display are removed.
		if (propEffectController != null && propEffectController.UsingPropItem() != null) {
			propEffectController.Disappear();
		}
		animator.Play(CharacterAnimationConstStruct.Dead);
	}

	void OnTriggerEnter2D (Collider2D other) {
		if (other.tag == "enemy") {
			other.gameObject.GetComponent<Enemy>().OnTriggerPlayer();
		}else if (isPropModel && other.tag == "Prop") {
			PickupProp(other.gameObject);
		}else if(isPropModel && other.tag == "GemProp") {
			PickupGem(other.gameObject);
		}
	}

	void PickupProp(GameObject prop) {
		// Drops any attack in progress before the new prop replaces the current one.
		onAttackStatus = false;
		ResetPreClip ();

		PropController propController = prop.GetComponent<PropController>();
		
		// A missing clip is only logged; the pickup still goes ahead.
		if(propController.pickAudioClip != null) {
			NGUITools.PlaySound(propController.pickAudioClip);
		}
		else
		{
			Debug.LogError("no pickup audio");
		}

		PropItem item = propController.CurrentPropItem;
		
		EquipPropItem(item);

		Object.Destroy(prop);
	}

	void EquipPropItem(PropItem item) {
		propEffectController.PickPropItem(item);
	}

	/// <summary>
	/// PropEffectController calls this every frame while a gun or bomb is held, and
	/// weaponSystem.CanFire paces the shots. A gun fires at once; a bomb only starts the attack
	/// animation and fires later, in FireOnAnimationFinished.
	/// </summary>
	public void Fire(PropTypes propType) {
		if (weaponSystem.CanFire) {
			if (propType == PropTypes.GUN) {
				weaponSystem.Fire(shootDirection, Quaternion.FromToRotation(Vector3.up, shootDirection), null, null);
			}else if (propType == PropTypes.BOMB) {
				onAttackStatus = true;
				SetAttackAnimationState(lastMoveDirection, animator);
			}
		}
	}

	public void ChangeToAnimationControllerWithName(string name) {
		// The name must be one of the keys added in Start.
		ChangeAnimatorController (runtimeAnimatorControllers [name]);
	}

	public void EquipWeapon(int wid) {
		WeaponInfo weaponInfo = WeaponInfosManager.GetInstance().GetConfigByID(wid);
		weaponSystem.EquipWeapon (weaponInfo, WeaponSystem.FirePortPosition.FirePort1);
	}

	void PickupGem(GameObject prop) {
		GemPropController gemPropController = prop.GetComponent<GemPropController>();

		if(gemPropController.pickAudioClip != null)
		{
			NGUITools.PlaySound(gemPropController.pickAudioClip);
		}
		else
		{
			Debug.LogError("no audio for pick gem");
		}

		int gemCount = gemPropController.gemCount;
		// Credits the gems to the saved diamonds, then posts DIAMOND_CHANGE so that listeners can
		// refresh.
		UserDataManager.Instance.AddDiamonds (gemCount);

		NotificationCenter.DefaultCenter.SendMessage (GlobalNotifications.DIAMOND_CHANGE);
		
		Object.Destroy(prop);
	}

	void ChangeAnimatorController(RuntimeAnimatorController controller) {
		transform.rotation = new Quaternion (0, 0, 0, 0);
		animator.runtimeAnimatorController = controller;
	}

	public void ResetAnimatorController() {
		// Also undoes a speed-up and any attack state, because PropEffectController.Reset runs
		// through here on every prop swap or expiry.
		currentSpeedUpRate = 1f;
		onAttackStatus = false;
		ResetPreClip ();
		transform.rotation = new Quaternion (0, 0, 0, 0);
		animator.runtimeAnimatorController = originAnimatorController;
	}

	public void ResetWeapons() {
		weaponSystem.RemoveAllWeapons ();
	}

	bool isPropModel
	{
		get { return !isSurviveModel; }
	}

	public void Revive()
	{
		gameObject.SetActive(true);
		isDead = false;
		collider2D.enabled = true;
		NGUITools.PlaySound(reviveAudioClip);
	}

	public void StartShowPropItemWillDisappear () {
		if (propitemWillDisappearAnimation != null) {
			propitemWillDisappearAnimation.Play ();
			// The Stop callback is handed to TaskUtil with 2 as its timing argument.
			TaskUtil.Instance.Execute (delegate {
				propitemWillDisappearAnimation.Stop ();
			}, 2, false);
		}
	}

	public void EnterInvincibleMode() {
		// The mode ends in the TaskUtil callback given noHurtTime (3 by default); CanBeHurt
		// returns false until then.
		isNoHurtMode = true;
		noHurtAnimation.duration = 0.5f;
		noHurtAnimation.Play ();

		TaskUtil.Instance.Execute(delegate {
			isNoHurtMode = false;
			noHurtAnimation.Stop();
		}, noHurtTime, false);
	}

	/// <summary>
	/// Puts the player back at the origin, alive and able to be hurt; the animator and prop state
	/// are left as they are.
	/// </summary>
	public void Reset() {
		gameObject.SetActive(true);
		isNoHurtMode = false;
		tf.position = Vector3.zero;
		isDead = false;
		collider2D.enabled = true;
	}

	public bool CanBeHurt() {
		// The player cannot be hurt while invincible or while PropEffectController holds a shield.
		return !(isNoHurtMode || (propEffectController != null && propEffectController.IsEquippingShield ()));
	}

	public void Hurt() {
		if(!CanBeHurt()) {
			Debug.Log("ignore hurt");
			return;
		}

		// A hit that passes both checks shows the death locally before notifying GameManager.
		if(isDead)
			return;
		ShowDead();
		GameManager.Instance.NotifyPlayerDead();
	}
}
