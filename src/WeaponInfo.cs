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

	/// <summary>
	/// Positional constructor: arguments map in declared field order, so callers must pass them in
	/// exactly this sequence.
	/// </summary>
	public WeaponInfo(int p0, string p1, string p2, float p3, int p4, float p5, float p6, string p7)
	{
		this.Id = p0;
		this.Name = p1;
		this.BulletName = p2;
		this.Frequency = p3;
		this.BulletCount = p4;
		this.ExplosionDuration = p5;
		this.ThrowTime = p6;
		this.FireMode = p7;
	}
}
