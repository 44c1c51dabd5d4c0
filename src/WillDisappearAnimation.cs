/// <summary>
/// The warning blink of something about to disappear: the renderer turns off and on every
/// blinkInterval seconds from Play until Stop. Its owner starts it when liveTime seconds are left.
/// </summary>
public class WillDisappearAnimation : BlinkAnimation {
	public float liveTime = 1f;
	public float blinkInterval = 0.1f;

	protected override float Interval {
		get { return blinkInterval; }
	}
}
