using UnityEngine;

/// <summary>
/// Sits on the object whose Animator plays the attack states; their end event calls
/// AttackAnimationFinished by name.
/// </summary>
public abstract class AbstractAttackAnimationController : MonoBehaviour {
	public abstract void AttackAnimationFinished();
}
