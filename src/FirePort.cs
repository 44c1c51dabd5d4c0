/*
 * Holds at most one weapon per mount point. Equipping builds a child GameObject at the port's
 * origin carrying a Weapon plus a fire mode, destroying any previous weapon first.
 */
using UnityEngine;

public class FirePort : MonoBehaviour {
	public WeaponSystem.FirePortPosition position;
	
	private Weapon usingWeapon;

	public bool IsWeaponEquipped ()
	{
		return usingWeapon != null;
	}
	
	public Weapon EquipWeapon (WeaponInfo info)
	{
		if (usingWeapon != null) {
			ResetWeapon();
		}
		
		var weaponObject = new GameObject("weapon-test:" + position);
		weaponObject.transform.parent = transform;
		weaponObject.transform.localPosition = Vector3.zero;
		var weapon = weaponObject.AddComponent<Weapon>();
		
		weapon.Info = info;
		// This runs after the Info setter, so it overrides the name that setter copied from the
		// info.
		weapon.Name = weaponObject.name;
		
		var fireModeClassName = info.FireMode;
		if (string.IsNullOrEmpty(fireModeClassName)) {
			weaponObject.AddComponent<SimpleFireMode>();
		} else {
			// FireMode holds a component type name; a null or empty value falls back to
			// SimpleFireMode.
			weaponObject.AddComponent(info.FireMode);
		}
		
		usingWeapon = weapon;
		
		return weapon;
	}

	public void ResetWeapon ()
	{
		if (usingWeapon != null) {
			Destroy(usingWeapon.gameObject);
			usingWeapon = null;
		}
	}
	
	void OnDrawGizmos ()
	{
		Gizmos.DrawIcon(transform.position, "fire_port_" + (int)position + ".png");
	}
}
