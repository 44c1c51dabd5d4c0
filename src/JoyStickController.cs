/*
 * Drives the player from EasyJoystick events. Move events store a normalized direction and mark
 * the stick as pressed, and the end event clears that mark. Each frame, if the game uses joystick
 * control, the player either moves in that direction or stands up.
 */
using UnityEngine;

public class JoyStickController : MonoBehaviour {
	private Player player;
	private bool isPress;
	private bool isEnable;

	public Vector3 currentMoveDirection = Vector3.zero;

	// Use this for initialization
	void Start () {
		player = GameManager.Instance.player.GetComponent<Player>();
		// Read once in Start, so a later change of control mode is not picked up.
		isEnable = GameManager.Instance.isJoyControl;
	}
	
	/// <summary>
	/// The handlers are removed in OnDisable, so a re-enabled object does not receive each event
	/// twice.
	/// </summary>
	void OnEnable()
	{
		EasyJoystick.On_JoystickMove += OnJoystickMove;
		EasyJoystick.On_JoystickMoveEnd += this.OnJoystickMoveEnd;
	}

	void OnDisable()
	{
		EasyJoystick.On_JoystickMove -= OnJoystickMove;
		EasyJoystick.On_JoystickMoveEnd -= this.OnJoystickMoveEnd;
	}

	void OnJoystickMoveEnd(MovingJoystick move){
	
		isPress = false;

		Standup ();
	}
	
	void OnJoystickMove(MovingJoystick move){
		float joyPositionX = move.joystickAxis.x;
		float joyPositionY = move.joystickAxis.y;
		
		// A centred stick is ignored, which keeps the last direction.
		if (joyPositionY != 0 || joyPositionX != 0) 
		{
			currentMoveDirection = new Vector3(joyPositionX, joyPositionY, 0.0f).normalized;
			isPress = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (isEnable) {
			if(isPress){
				Move();
			}
			else{
				Standup();
			}
		}
	}

	private void Move(){
		player.Move(currentMoveDirection);
	}

	private void Standup()
	{
		player.Standup();
	}
}
