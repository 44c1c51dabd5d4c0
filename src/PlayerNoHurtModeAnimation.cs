/// <summary>
/// The blink of the player's invincibility: the renderer is off for half of each duration and on
/// for the other half, from Play until Stop.
/// </summary>
public class PlayerNoHurtModeAnimation : BlinkAnimation {
	public float duration = 0.5f;

	protected override float Interval {
		get { return duration / 2; }
	}
}
