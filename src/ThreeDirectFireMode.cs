/*
 * Fires a spread of three bullets at the same target. One follows the given direction, and the
 * other two have their z rotation turned by plus and minus angle degrees.
 */
using UnityEngine;

public class ThreeDirectFireMode : FireMode {
	public float angle = 30;


	public override void Fire (Vector3 direction, Quaternion roleRotation, GameObject targetObject)
	{
		var bullet = CreateOneBullet();
		
		var mainBulletTransform = bullet.transform;
		mainBulletTransform.up = direction;
		
		bullet.Target = targetObject;
		bullet.InitDirection = mainBulletTransform.up;
		
		
		var mainBullet2 = CreateOneBullet();
		
		var mainBullet2Transform = 
			mainBullet2.transform;
		mainBullet2Transform.up = direction;
		
		mainBullet2.Target = targetObject;
		mainBullet2.InitDirection = mainBullet2Transform.up;
		
		Vector3 mainBullet2Angle =
			mainBullet2Transform.rotation.eulerAngles;
		var plusAngleZ = mainBullet2Angle.z + angle;
		// Rebuilding the rotation from z alone drops any x and y tilt. With angle 30 and a base z
		// of 90, this bullet ends at 120 and the next one at 60.
		mainBullet2Transform.rotation
			= Quaternion.Euler(0, 0, plusAngleZ);
			

		var bullet2 = CreateOneBullet();

		var bullet2Transform = bullet2.transform;
		bullet2Transform.up = direction;
		
		bullet2.Target = targetObject;
		bullet2.InitDirection = bullet2Transform.up;
		
		Vector3 bullet2Angle = bullet2Transform.rotation.eulerAngles;
		var minusAngleZ = bullet2Angle.z - angle;
		bullet2Transform.rotation 
			= Quaternion.Euler(0, 0, minusAngleZ);
	}
}
