using UnityEngine;

/// <summary>
/// An enemy's part in hits: a touch of the player goes to its WalkBehaviour, and a hit from the
/// player's weapons ends it.
/// </summary>
public class Enemy : MonoBehaviour {
	/// <summary>
	/// Set by WeaponSystem while a shot is under way.
	/// </summary>
	public bool isOnFire;

	private bool isDead = false;

	public void OnTriggerPlayer() {
		WalkBehaviour walkBehaviour = GetComponent<WalkBehaviour>();
		if (walkBehaviour != null) {
			walkBehaviour.OnTriggerPlayer();
		}
	}

	/// <summary>
	/// Counts the kill once, asks for a kill drop in prop mode and removes the enemy. Several
	/// bullets may hit in one frame, so later hits are ignored.
	/// </summary>
	public void Hurt() {
		if (isDead) {
			return;
		}
		isDead = true;

		WalkBehaviour walkBehaviour = GetComponent<WalkBehaviour>();
		if (walkBehaviour != null) {
			walkBehaviour.Hurted();
		}
		GameManager.Instance.IncreaseKillCount();
		if (!GameManager.Instance.isSurviveModel) {
			PropGenerateManager.shareInstance.DropPropOnKillEnemy(transform.position);
		}
		Destroy(gameObject);
	}
}
