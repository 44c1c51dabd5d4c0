/*
 * Defines bullet patterns for a weapon. FireMode holds a delegate that builds a Bullet, and
 * subclasses call CreateOneBullet for every shot; it logs and returns null when the delegate is
 * unset or yields nothing. PelletFireMode emits a full ring one bullet at a time from a coroutine,
 * while AroundShootFireMode emits a six-bullet ring at once. Both turn each bullet's up axis to
 * its heading, push it 0.5 units outward along that axis, and hand it the target and its initial
 * direction.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Fire modes the base.定义射击模式
/// </summary>
public abstract class FireMode : MonoBehaviour {
	/// <summary>
	/// The creator receives the mode itself, so it can configure the bullet per mode.
	/// </summary>
	public delegate Bullet CreateBullet(FireMode mode);
	public CreateBullet createBulletDelegate;
	
	public abstract void Fire(Vector3 direction, Quaternion roleRotation, GameObject targetObject);
	
	protected Bullet CreateOneBullet()
	{
		if (createBulletDelegate == null) {
			Debug.LogError ("no bullet creator delegate! ignore");
			return null;
		}
		var bullet = createBulletDelegate (this);
		// Unity's object truth test also treats a destroyed Bullet as a failure.
		if (!bullet) {
			Debug.LogError ("create bullet failed");
			return null;
		}
		return bullet;
	}
}
/*
 * 扫射模式
 */
public class PelletFireMode : FireMode {
	public int bulletsEachFire = 24;
	public float angleDelta = 5f;
	public float shootDelay = 0.03f;
	private float fireTimes = 1f;
	public override void Fire(Vector3 direction, Quaternion roleRotation, GameObject targetObject)
	{
		StartCoroutine (DoFire(direction, roleRotation, targetObject));
	}
	IEnumerator DoFire(Vector3 direction, Quaternion roleRotation ,GameObject targetObject)
	{
		// The z Euler angle of the rotation from world up to the fire direction is the heading of
		// the first bullet in the ring.
		var originRotate = Quaternion.FromToRotation(Vector3.up, direction);
		float originZ = originRotate.eulerAngles.z;
		// fireTimes is 1, so only one ring is fired per call.
		for (int j = 0; j < fireTimes; j++) {
			for (int i = 0; i < bulletsEachFire; i++) {
				var bullet = CreateOneBullet ();
				var bulletTr = bullet.transform;
				// With 24 bullets the step is 360/24 = 15 degrees, so bullet i sits at originZ +
				// 15·i and the ring closes after a full turn.
				var rotatedZ = originZ +(360f / bulletsEachFire) * i;
				bulletTr.rotation = Quaternion.Euler (0, 0, rotatedZ);

				bulletTr.Translate (bulletTr.up * 0.5f, Space.World);
				bullet.Target = targetObject;
				bullet.InitDirection = bulletTr.up;
				// With a 0.03 s delay, a 24-bullet ring takes about 0.72 s to finish appearing.
				yield return new WaitForSeconds(shootDelay);
			}
		}
	}
}
/*
 *环绕射击模式 
 */
public class AroundShootFireMode : FireMode
{
	private int bulletsCount = 6;
	
	public override void Fire(Vector3 direction, Quaternion roleRotation, GameObject targetObject)
	{
		for (int i = 0; i < bulletsCount; i++) {
			var bullet = CreateOneBullet ();
			var bulletTr = bullet.transform;
			// Aligning up with the direction first makes the ring offsets relative to the aim; six
			// bullets sit 60 degrees apart.
			bulletTr.up = direction;
			float z = bulletTr.rotation.eulerAngles.z + 360f/ bulletsCount * i;
			bulletTr.rotation = Quaternion.Euler(0, 0, z);
			bulletTr.Translate (bulletTr.up * 0.5f, Space.World);
			
			bullet.Target = targetObject;
			bullet.InitDirection = bulletTr.up;
		}
	}
}
