/*
 * Manages up to five fire ports on one fighter. At start it equips weapons into them from ids set
 * in the editor, and Fire triggers every equipped weapon at once. The weapons are kept in a list
 * together with slowestWeapon, the one with the largest Frequency. Fire hands its completion
 * callback only to slowestWeapon. The port array is built lazily on the first EquipWeapon call and
 * is kept through RemoveAllWeapons.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class WeaponSystem : MonoBehaviour
{
	
	public enum FirePortPosition
	{
		FirePort1 = 1,
		FirePort2 = 2, 
		FirePort3 = 3,
		FirePort4 = 4,
		FirePort5 = 5
	}
	
	public FirePort firePort1;
	public FirePort firePort2;
	public FirePort firePort3;
	public FirePort firePort4;
	public FirePort firePort5;
	
	private FirePort[] firePorts;
	
	private IList<Weapon> weapons;

	
	//编辑器中设置，也是测试用
	public int weaponIdAtFirePort1;
	public int weaponIdAtFirePort2;
	public int weaponIdAtFirePort3;
	public int weaponIdAtFirePort4;
	public int weaponIdAtFirePort5;

	
	/// <summary>
	/// Holds the equipped weapon with the largest Frequency; on a tie, the weapon added first
	/// stays.
	/// </summary>
	Weapon slowestWeapon = null;
	// Use this for initialization
	void Start ()
	{
		// An id of zero or below leaves that port empty at start.
		if (weaponIdAtFirePort1 > 0) {
			var weaponInfo = WeaponInfosManager.GetInstance().GetConfigByID(weaponIdAtFirePort1);
			EquipWeapon(weaponInfo, FirePortPosition.FirePort1);
		}
		if (weaponIdAtFirePort2 > 0) {
			var weaponInfo = WeaponInfosManager.GetInstance().GetConfigByID(weaponIdAtFirePort2);
			EquipWeapon(weaponInfo, FirePortPosition.FirePort2);
		}
		if (weaponIdAtFirePort3 > 0) {
			var weaponInfo = WeaponInfosManager.GetInstance().GetConfigByID(weaponIdAtFirePort3);
			EquipWeapon(weaponInfo, FirePortPosition.FirePort3);
		}
		if (weaponIdAtFirePort4 > 0) {
			var weaponInfo = WeaponInfosManager.GetInstance().GetConfigByID(weaponIdAtFirePort4);
			EquipWeapon(weaponInfo, FirePortPosition.FirePort4);
		}
		if (weaponIdAtFirePort5 > 0) {
			var weaponInfo = WeaponInfosManager.GetInstance().GetConfigByID(weaponIdAtFirePort5);
			EquipWeapon(weaponInfo, FirePortPosition.FirePort5);
		}
	}
	
	#region public methods
	public bool CanFire {
		get { 
			// This is false until something is equipped. After that, it is true as soon as any one
			// weapon is off cooldown.
			if (weapons == null) {
				return false;
			}
			
			foreach (var weapon in weapons) {
				if (weapon.IsReady) {
					return true;
				}
			}
			
			return false;
		}
	}
	
	public void Fire (Vector3 direction, Quaternion roleRotation, GameObject targetObject, Action completion = null)
	{
		var enemy = GetComponent<Enemy>();
		if (enemy != null) {
			enemy.isOnFire = true;
		}

		foreach (var weapon in weapons) {
			// Only the slowest weapon carries the completion, which also clears isOnFire. If that
			// weapon is still cooling down it does not fire, so neither action happens for this
			// call.
			if (weapon == slowestWeapon) {
				weapon.Fire(direction, roleRotation, targetObject, () => {
					if (enemy != null) {
						enemy.isOnFire = false;
					}
					if (completion != null) {
						completion();
					}
				});
			} else {
				weapon.Fire(direction, roleRotation, targetObject);
			}
		}
	}
	
	public Weapon EquipWeapon (WeaponInfo info, FirePortPosition pos)
	{
		if (info == null) {
			Debug.LogError("null weapon info");
			return null;
		}
		
		firePorts = firePorts ?? new FirePort[]{
			firePort1, firePort2, firePort3, firePort4, firePort5
		};
		
		if (pos >= FirePortPosition.FirePort1 && pos <= FirePortPosition.FirePort5) {
			// Enum values start at 1, so FirePort3 maps to index 2.
			var filePort = firePorts[(int)pos - 1];
			
			// An occupied port is refused here, even though FirePort.EquipWeapon on its own would
			// replace the old weapon.
			if (!filePort.IsWeaponEquipped()) {
				var weapon = filePort.EquipWeapon(info);
				AddWeapon(weapon);
				return weapon;
			} else {
				Debug.LogError("fire port already equipped a weapon");
				return null;
			}
		} else {
			Debug.LogError("invalid firePortPos:" + pos);
			return null;
		}
	}

	private void AddWeapon (Weapon w)
	{
		weapons = weapons ?? new List<Weapon>();
		
		if (weapons.Contains(w)) {
			Debug.LogError("weapon exist:" + w);
			return;
		}
		
		weapons.Add(w);
		
		if (slowestWeapon == null) {
			slowestWeapon = w;
		} else if (w.Frequency > slowestWeapon.Frequency) {
			slowestWeapon = w;
		}
	}
	
	public void RemoveAllWeapons ()
	{
		slowestWeapon = null;
		
		if (firePorts != null) {
			foreach (var port in firePorts) {
				// Each port destroys its weapon object, and only then is the list cleared.
				port.ResetWeapon();
			}
		}
		
		if (weapons != null) {
			weapons.Clear();
		}
	}
	#endregion
}
