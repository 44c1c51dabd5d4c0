/*
 * Throttles one weapon's shots by a cooldown copied from its WeaponInfo and passes each shot to
 * the FireMode component on the same object. It also gives that fire mode a bullet factory that
 * loads the prefab named by BulletName.
 */
using System;
using UnityEngine;

public class Weapon : MonoBehaviour {
	private WeaponInfo _info;
	
	public string Name { get; set; }
	public WeaponInfo Info {
		get {
			return _info;
		}
		set {
			_info = value;
			Frequency = value.Frequency;
			Name = _info.Name;
			BulletName = _info.BulletName;
		}
	}
	public float Frequency = 0.05f;
	public string BulletName = "InstantBullet1";

	private float lastFireTime;
	private FireMode fireMode;
	public GameObject preFireEffectPrefab;
	public float preFireTime = 0f;
	
	// Use this for initialization
	void Start () {
		fireMode = gameObject.GetComponent<FireMode>();
		if (fireMode == null) {
			fireMode = gameObject.AddComponent<SimpleFireMode>();
			Debug.LogWarning("no fireMode attached to weapon, use SimpleFireMode.");
		}
		// Fire modes build their bullets through this delegate, and fireMode is only set here, so
		// Start must have run before Fire is called.
		fireMode.createBulletDelegate = CreateBullet;
	}

	public bool IsReady {
		get {
			// Zero marks a weapon that has never fired. Otherwise more than Frequency seconds must
			// pass: fired at 2.00 with 0.05, it is ready only after 2.05.
			return lastFireTime == 0 || Time.time - lastFireTime > Frequency;
		}
	}
	
	public void Fire (Vector3 direction, Quaternion roleRotation, GameObject targetObject, Action completion = null)
	{
		if (Info == null) {
			Debug.LogError("Weapon Info is null");
			return;
		}
		
		// A call rejected by the cooldown returns silently, so its completion is never invoked.
		if (IsReady) {
			lastFireTime = Time.time;
			fireMode.Fire(direction, roleRotation, targetObject);
			
			if (completion != null) {
				TaskUtil.Instance.Execute(() => {
					if (completion != null) {
						completion();
					}
				}, Frequency, false);
			}
		}
	}

	private Bullet CreateBullet (FireMode fireMode) {
		// With the default name this becomes Bullets/InstantBullet1.
		var resourcePath = GetBulletResourcePath(BulletName);
		var prefab = U3DUtils.LoadPrefab(resourcePath, true);
		
		var newBullet = Instantiate(prefab) as GameObject;
		var bullet = newBullet.GetComponent<Bullet>();
		
		if (bullet.ShouldFollowFighter()) {
			newBullet.transform.parent = gameObject.transform;
			newBullet.transform.localPosition = Vector3.zero;
		} else {
			try {
				newBullet.transform.position = gameObject.transform.position;
				DynamicObjectManager.shareInstance.AddGameObject(newBullet);
			} catch (MissingReferenceException) {
				Debug.LogWarning("enemy destroyed.");
			}
		}
		
		return bullet;
	}

	private string GetBulletResourcePath (string bulletName)
	{
		return "Bullets/" + bulletName;
	}
}
