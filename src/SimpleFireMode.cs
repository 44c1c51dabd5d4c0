/*
 * Fires one bullet that faces the normalized direction, while InitDirection keeps the direction
 * exactly as passed.
 */
using UnityEngine;

public class SimpleFireMode : FireMode {
	/// <summary>
	/// 普通的一发子弹
	/// </summary>
	/// <param name="direction">Direction.</param>
	public override void Fire (Vector3 direction, Quaternion roleRotation, GameObject targetObject)
	{
		var bullet = CreateOneBullet();
		var bulletObject = bullet.gameObject; 
		
		bulletObject.transform.up = direction.normalized;
		
		bullet.InitDirection = direction;
		bullet.Target = targetObject;
	}

}
