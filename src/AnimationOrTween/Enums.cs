namespace AnimationOrTween
{
	/// <summary>
	/// Direction indicates whether an animation is playing forwards, in reverse, or if it's paused.
	/// </summary>

	public enum Direction
	{
		Reverse = -1,
		/// <summary>
		/// Toggle is zero, so an unassigned Direction means toggle.
		/// </summary>
		Toggle = 0,
		Forward = 1,
	}

	/// <summary>
	/// Enables the animation when it gets toggled.
	/// </summary>

	public enum EnableCondition
	{
		/// <summary>
		/// The animation will be left in its current state.
		/// </summary>

		DoNothing = 0,

		/// <summary>
		/// The animation will be re-enabled, and the target set to extreme opposite (beginning if playing in reverse, or the end if playing forward like normal).
		/// </summary>

		EnableThenPlay = 1,
	}

	/// <summary>
	/// Disable condition determines what happens to the object once a tween completes its toggling.
	/// Note that this condition is ignored if the tween's [Animation.enabled] field is checked and it's played forward.
	/// </summary>

	public enum DisableCondition
	{
		/// <summary>
		/// The -1 and 1 values equal Direction.Reverse and Direction.Forward, so each disable
		/// condition matches a play direction numerically.
		/// </summary>
		DisableAfterReverse = -1,
		DoNotDisable = 0,
		DisableAfterForward = 1,
	}
}
