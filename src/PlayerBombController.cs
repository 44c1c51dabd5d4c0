/*
 * Forwards the end of the bomb attack animation to Player.FireOnAnimationFinished on the same
 * object, which fires and restores the standing pose.
 */
using UnityEngine;

public class PlayerBombController : AbstractAttackAnimationController {
	public override void AttackAnimationFinished ()
	{
		Player player = GetComponent<Player> ();
		if (player != null) {
			player.FireOnAnimationFinished ();
		}
	}
}
