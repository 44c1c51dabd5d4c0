/*
 * Forwards the end of an attack animation to a HumanBombWalkBehaviour on the parent, if the parent
 * has one.
 */
using UnityEngine;

public class HumanBombCharacter : AbstractAttackAnimationController 
{

	public override void AttackAnimationFinished()
	{
		HumanBombWalkBehaviour parentComp = transform.parent.GetComponent<HumanBombWalkBehaviour>();
		if (parentComp != null)
		{
			parentComp.AttackAnimationFinished ();
		}
	}
}
