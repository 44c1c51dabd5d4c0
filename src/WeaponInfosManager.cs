using System.Collections.Generic;

/// <summary>
/// The weapon table. BulletName is a prefab under Resources/Bullets and FireMode a FireMode
/// component class (see FirePort.EquipWeapon). Ids 1xx are the player's prop weapons, 2xx the
/// enemies', set on their WeaponSystem's weaponIdAtFirePort fields.
/// </summary>
public class WeaponInfosManager {
	private static WeaponInfosManager instance;

	private Dictionary<int, WeaponInfo> weaponInfos = new Dictionary<int, WeaponInfo>();

	private WeaponInfosManager() {
		// Id, Name, BulletName, Frequency (seconds between shots), BulletCount, ExplosionDuration,
		// ThrowTime, FireMode.
		Add(new WeaponInfo(101, "Gun", "PlayerBullet", 0.2f, 1, 0f, 0f, "SimpleFireMode"));
		Add(new WeaponInfo(102, "Bomb", "PlayerBomb", 1f, 1, 1f, 2f, "SimpleFireMode"));

		Add(new WeaponInfo(201, "Pistol", "InstantBullet", 0.5f, 1, 0f, 0f, "SimpleFireMode"));
		Add(new WeaponInfo(202, "TripleSeeker", "SeekerBullet", 1f, 3, 0f, 0f, "ThreeDirectFireMode"));
		Add(new WeaponInfo(203, "RandomCircle", "CircleBullet", 1f, 5, 0f, 0f, "RandomFireMode"));
		Add(new WeaponInfo(204, "Pellet", "InstantBullet", 2f, 24, 0f, 0f, "PelletFireMode"));
		Add(new WeaponInfo(205, "AroundTwoPhases", "TwoPhasesBullet", 2f, 6, 0f, 0f, "AroundShootFireMode"));
		Add(new WeaponInfo(206, "Grenade", "GrenadeBullet", 1.5f, 1, 1f, 2f, "SimpleFireMode"));
		Add(new WeaponInfo(207, "Bomb", "BombBullet", 1.5f, 1, 1f, 2f, "SimpleFireMode"));
		Add(new WeaponInfo(208, "Laser", "LaserBullet", 2.5f, 1, 0f, 0f, "SimpleFireMode"));
		Add(new WeaponInfo(209, "LaserV2", "LaserBulletV2", 2.5f, 1, 0f, 0f, "SimpleFireMode"));
		Add(new WeaponInfo(210, "TimedBomb", "TimedBombBullet", 1f, 1, 0.5f, 0f, "SimpleFireMode"));
		Add(new WeaponInfo(211, "Mine", "Bullet", 1f, 1, 0f, 0f, "SimpleFireMode"));
		Add(new WeaponInfo(212, "FirePatch", "DamageOverTimeBullet", 1f, 1, 0f, 0f, "SimpleFireMode"));
	}

	public static WeaponInfosManager GetInstance() {
		if (instance == null) {
			instance = new WeaponInfosManager();
		}
		return instance;
	}

	private void Add(WeaponInfo info) {
		weaponInfos[info.Id] = info;
	}

	/// <summary>
	/// Null for an unknown id; WeaponSystem.EquipWeapon then logs and equips nothing.
	/// </summary>
	public WeaponInfo GetConfigByID(int id) {
		WeaponInfo info;
		weaponInfos.TryGetValue(id, out info);
		return info;
	}
}
