/*
 * Keeps a character inside a world rectangle derived from the screen, and picks directional
 * animation clips. The rectangle is computed from the main camera on first use by FixedPostion or
 * IsInRect, or by an explicit InitValidRect call, and is then cached. FixedPostion clamps any
 * point outside it back onto it. The three Set...AnimationState methods map a direction to one of
 * four clips (right, up, left, down). They share preState, so a clip is played only when it
 * differs from the last one any of them played, and ResetPreClip clears that memory.
 */
using UnityEngine;

public class BaseMovingBehaviour : MonoBehaviour
{
    /// <summary>
    /// World-space corners of the allowed area, set only by InitValidRect.
    /// </summary>
    private Vector3 maxPosition;
    private Vector3 minPosition;
    /// <summary>
    /// Pixel values used by InitValidRect: titleHeight is scaled to the screen height and trimmed
    /// from the top, and edgePix is inset on every side.
    /// </summary>
    public int titleHeight=116;
    public int edgePix=16;

  
 /// <summary>
 /// Animator state names passed to Animator.Play; each string must match a state in the animator
 /// controller.
 /// </summary>
 public struct CharacterAnimationConstStruct{
		public const string Dead="player@Die";
		public const string Down="a@Down";
		public const string Left="a@Left";
		public const string Up="a@Up";
		public const string Right="a@Right";
		public const string MoveDown="a@Rundown";
		public const string MoveLeft="a@RunLeft";
		public const string MoveUp="a@Runup";
		public const string MoveRight="a@Runright";
		public const string AttackDown="hb@Attackdown";
		public const string AttackLeft="hb@Attackleft";
		public const string AttackUp="hb@Attackup";
		public const string AttackRight="hb@Attackright";
  }

	
    protected int contenorWidth;
    protected int contenorHeight;
    private int selfObjWidth;
    private int selfObjHeight;
    private bool isInited;

    void Start()
    {
    }

    void Update()
    {
    }

    /// <summary>
    /// Clamps each axis separately and keeps z. Example with min (-3,-5) and max (3,5): (4,-6,1)
    /// becomes (3,-5,1), while (2,0,1) is inside and is returned as is.
    /// </summary>
    public Vector3 FixedPostion(Vector3 targetPosition) {
        if(!isInited) {
            InitValidRect();
        }
        if (IsInRect(targetPosition)) {
            return targetPosition;
        }
        float x = targetPosition.x;
        float y = targetPosition.y;
        if (maxPosition.x < targetPosition.x) {
            x = maxPosition.x;
        } 
        else if (minPosition.x > targetPosition.x) {
            x = minPosition.x;
        }
        if (maxPosition.y < targetPosition.y) {
            y = maxPosition.y;
        } 
        else if (minPosition.y > targetPosition.y) {
            y = minPosition.y;
        }
        return new Vector3(x, y, targetPosition.z);
    }

    public bool IsInRect(Vector3 targetPosition) {
        if(!isInited) {
            InitValidRect();
        }
        // The comparisons are strict, so a point exactly on an edge counts as outside;
        // FixedPostion then leaves it unchanged, because the clamp only moves points beyond the
        // edge.
        return maxPosition.x > targetPosition.x && 
               maxPosition.y > targetPosition.y &&
               minPosition.x < targetPosition.x &&
               minPosition.y < targetPosition.y;
    }

    public void InitValidRect()
    {
        contenorWidth = Screen.width;
        contenorHeight = Screen.height;

        // The multiplication happens before the integer division, so on a 1920-pixel-high screen
        // the top inset is 116*1920/1136 = 196 pixels (truncated) plus edgePix. The z of 10 places
        // both corners 10 units in front of the camera.
        maxPosition = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width-edgePix, Screen.height-titleHeight*Screen.height/1136-edgePix, 10));
        minPosition = Camera.main.ScreenToWorldPoint(new Vector3(edgePix, 0+edgePix, 10));
        isInited = true;

    }
	string preState=string.Empty;
	
	/// <summary>
	/// radAngle is in radians, e.g. -π/2 gives -90°, then 270°, and selects MoveDown. Values beyond
	/// one turn are not wrapped: 7 rad (about 401°) matches no branch and keeps the MoveDown
	/// default.
	/// </summary>
	public void SetMovingAnimationState(float radAngle,Animator animator){
        float angle = radAngle * Mathf.Rad2Deg;
        string sAngle = CharacterAnimationConstStruct.MoveDown;      //d

        if (angle < 0)
        {  //到此 z轴度数区间是 -180 至 180度区间   ,变换区间到-360至，通过+360
            angle += 360;
        }
        if (angle <= 45 || angle > 315)
        { //右45  315-45
            sAngle = CharacterAnimationConstStruct.MoveRight;    //r
        }
        else if (angle > 45 && angle <= 135)
        { //上 45-135
            sAngle = CharacterAnimationConstStruct.MoveUp;       //u
        }
        else if (angle > 135 && angle <= 225)
        {//左 135-225
            sAngle = CharacterAnimationConstStruct.MoveLeft;  //l
        }
        else if (angle > 225 && angle <= 315)
        { //下   225-315
            sAngle = CharacterAnimationConstStruct.MoveDown; //d
        }
		// Animator.Play is called only when the chosen name differs from the last one played by
		// any of the three setters, so the same clip is not requested again on every call.
		if(preState!=sAngle){
			preState=sAngle;
			animator.Play(sAngle);
		}
	}

	public void SetStandupAnimationState(Vector3 lookAtDerection,Animator animator){
			// The vector is a copy, so normalising it does not change the caller's value; a zero
			// vector gives Atan2(0,0) = 0 and selects Right.
			lookAtDerection.Normalize();
			float angle = Mathf.Atan2(lookAtDerection.y, lookAtDerection.x) * Mathf.Rad2Deg;
			string sAngle= CharacterAnimationConstStruct.Down;    //d
			
			if(angle<0){   
				angle+=360;
			}
			if(angle <=45 || angle>315){ //右45  315<->45
				sAngle= CharacterAnimationConstStruct.Right;   //r
			}else if(angle >45 && angle<=135){ //上 45<->135
				sAngle= CharacterAnimationConstStruct.Up;      //u
			}else if(angle >135 && angle<=225){//左 135<->225
				sAngle= CharacterAnimationConstStruct.Left;		 //l
			}else if(angle >225 && angle<=315){ //下   225<->315
				sAngle= CharacterAnimationConstStruct.Down;  //d
			} 
			if(preState!=sAngle){
				preState=sAngle;
				animator.Play(sAngle);
			}
	}

	/// <summary>
	/// Uses the same sector mapping as SetStandupAnimationState; for example, direction (0,-1)
	/// gives -90°, then 270°, and selects AttackDown.
	/// </summary>
	public void SetAttackAnimationState(Vector3 lookAtDerection,Animator animator){
			lookAtDerection.Normalize();
			float angle = Mathf.Atan2(lookAtDerection.y, lookAtDerection.x) * Mathf.Rad2Deg;
			string sAngle= CharacterAnimationConstStruct.AttackDown;    //d
			
			if(angle<0){   
				angle+=360;
			}
			if(angle <=45 || angle>315){ //右45  315<->45
				sAngle= CharacterAnimationConstStruct.AttackRight;   //r
			}else if(angle >45 && angle<=135){ //上 45<->135
				sAngle= CharacterAnimationConstStruct.AttackUp;      //u
			}else if(angle >135 && angle<=225){//左 135<->225
				sAngle= CharacterAnimationConstStruct.AttackLeft;		 //l
			}else if(angle >225 && angle<=315){ //下   225<->315
				sAngle= CharacterAnimationConstStruct.AttackDown;  //d
			} 
			if(preState!=sAngle){
				preState=sAngle;
				animator.Play(sAngle);
			}
	}
	
	/// <summary>
	/// No clip name is empty, so after this the next setter call always plays its clip.
	/// </summary>
	public void ResetPreClip(){
		preState=string.Empty;
	}
}
