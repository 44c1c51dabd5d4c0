/*
 * Fires a burst of bulletsEachFire bullets, all turned by one random angle drawn per Fire call
 * from minus to plus angleLimit.
 */
using UnityEngine;

public class RandomFireMode : FireMode {

	public int bulletsEachFire = 5;
	public float angleLimit = 30;
	public float shootDelay = 0.1f;

	public override void Fire (Vector3 direction, Quaternion roleRotation, GameObject targetObject)
	{
		var randomAngleDelta = Random.Range (-angleLimit, angleLimit);
		// Each shot passes shootDelay * i as its timing argument, which gives 0, 0.1, 0.2, 0.3 and
		// 0.4 with the defaults.
		for (var i =  0; i < bulletsEachFire; i++) {
			TaskUtil.Instance.Execute(() => {
				FireWithRotation(randomAngleDelta, direction, targetObject, i);
			}, shootDelay * i, false);
		}
	}

	private void FireWithRotation (float zDelta, Vector3 direction, GameObject targetObject, int index)
	{
		var bullet = CreateOneBullet();
		
		var bulletTransform = bullet.transform;
		bulletTransform.up = direction;
		
		Vector3 angle = bulletTransform.rotation.eulerAngles;
		var targetZ = angle.z + zDelta;
		bulletTransform.rotation = Quaternion.Euler(0, 0, targetZ);
		
		bullet.Target = targetObject;
		bullet.InitDirection = bulletTransform.up;
	}
}
