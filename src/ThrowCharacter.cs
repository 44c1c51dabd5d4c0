/*
 * Forwards the end of the attack animation to a FoollyWalkBehaviour on the parent object, if one
 * exists.
 */
using UnityEngine;

public class ThrowCharacter : AbstractAttackAnimationController {

	public override void AttackAnimationFinished()
	{
		FoollyWalkBehaviour fb = transform.parent.GetComponent<FoollyWalkBehaviour>();
		if (fb != null)
		{
			fb.AttackAnimationFinished();
		}
	}
}
