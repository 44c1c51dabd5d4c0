/*
 * Plain data holder for one weapon's settings. It is filled field by field after the empty
 * constructor, or all at once by the eight-argument constructor, which copies each argument into
 * the field of the same name.
 */
using UnityEngine;

public class WeaponInfo
{
	public int Id;

	public string Name;

	public string BulletName;

	public float Frequency;

	public int BulletCount;

	public float ExplosionDuration;

	public float ThrowTime;

	public string FireMode;

	public WeaponInfo()
	{
	}

	public WeaponInfo(int id, string name, string bulletName, float frequency, int bulletCount, float explosionDuration, float throwTime, string fireMode)
	{
		this.Id = id;
		this.Name = name;
		this.BulletName = bulletName;
		this.Frequency = frequency;
		this.BulletCount = bulletCount;
		this.ExplosionDuration = explosionDuration;
		this.ThrowTime = throwTime;
		this.FireMode = fireMode;
	}
}
