/*
 * Holds the prop the player picked up and runs its timed effect. PickPropItem replaces any current
 * prop, shows it and applies its effect to Player. Each frame, Update works out the time left,
 * warns two seconds before the end, keeps guns and bombs firing, and calls Disappear at zero.
 * Reset is the shared undo step: it restores the player's animator, speed and weapons and hides
 * the shield.
 */
using UnityEngine;

public class PropEffectController : MonoBehaviour {

	public CurrentItemDisplayer currentItemDisplayer;

	public Player player;

	private PropItem owningPropItem;

	private float pickupTime;

	public GameObject shield;

	private bool isShowingWillDisAppearTip = false;

	public float speedUpRate = 1.2f;

	// Update is called once per frame
	void Update () {
		if (owningPropItem != null)
		{
			float now = Time.time - pickupTime;
			float liveTime = owningPropItem.LiveTime;
			// Time left is LiveTime minus the time since pickup. For example, LiveTime 10 with
			// pickup 8.5 s ago leaves 1.5, which is under 2 and starts the warning once.
			now = liveTime - now;
			if (!isShowingWillDisAppearTip && now < 2) {
				isShowingWillDisAppearTip = true;
				ShowPropItemWillDisappear ();
			}
			if (now <= 0) {
				// Clamped so that the display never shows a negative time before Disappear runs.
				now = 0;
			}
			currentItemDisplayer.UpdateTime (now);

			if (now <= 0) {
				Disappear();
			}
			else
			{
				// Firing is requested every frame; Player.Fire waits on the weapon's CanFire.
				if (owningPropItem.Type == PropTypes.BOMB || owningPropItem.Type == PropTypes.GUN ) {
					player.Fire(owningPropItem.Type);
				}
			}
		}
	}

	private void ShowPropItemWillDisappear() {
		player.StartShowPropItemWillDisappear ();

		if (owningPropItem.Type == PropTypes.SHIELD) {
			shield.GetComponent<ShieldController>().StartShowWillDisappearTip();
		}
	}

	public void Disappear() {
		Debug.Log("prop Disappear called");
		currentItemDisplayer.Disappear ();
		Reset ();
		owningPropItem = null;
	}

	public void PickPropItem(PropItem item) {
		pickupTime = Time.time;

		// Undoes the old prop's effects first, so a speed-up, weapon or shield does not carry over
		// into the new prop.
		if (owningPropItem != null) {
			Reset();
		}
		owningPropItem = item;
		currentItemDisplayer.ShowItem (item);
		ShowItemEffect (item);
	}

	private void Reset() {
		isShowingWillDisAppearTip = false;
		player.ResetAnimatorController ();
		player.ResetWeapons ();
		shield.SetActive (false);
	}

	private void ShowItemEffect(PropItem item) {
		switch (item.Type) {
		case PropTypes.SHIELD:
			player.ResetAnimatorController();
			shield.SetActive(true);
			break;
		case PropTypes.GUN:
			player.ChangeToAnimationControllerWithName(item.Type.ToString());
			// Player.EquipWeapon looks these fixed weapon IDs up through WeaponInfosManager.
			player.EquipWeapon(101);
			break;
		case PropTypes.BOMB:
			player.ChangeToAnimationControllerWithName(item.Type.ToString());
			player.EquipWeapon(102);
			break;
		case PropTypes.SPEEDUP:
			player.ChangeToAnimationControllerWithName(item.Type.ToString());
			// Scales the player's move step, so speed 4 × 1.2 = 4.8 units per second until Reset
			// restores the rate to 1.
			player.currentSpeedUpRate = speedUpRate;
			break;
		default:
			break;
		}
	}

	public PropItem UsingPropItem() {
		return owningPropItem;
	}

	public bool IsEquippingShield() {
		return owningPropItem != null && owningPropItem.Type == PropTypes.SHIELD;
	}
}
