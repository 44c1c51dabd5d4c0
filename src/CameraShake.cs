/*
 * A coroutine that shakes the camera for gap seconds. Each frame it sets the camera position to
 * small sine offsets (amplitude 0.1, with different frequencies on x and y) at z = -10. It then
 * resets the projection matrix and puts the camera back at (0, 0, -10).
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour {

    float timer = 0.0f;
    
    public IEnumerator Shake(float gap)
    {
        timer = Time.time;
        while (Time.time - timer <= gap)
        {
            Vector3 pos = Vector3.zero;
            pos.x = Mathf.Sin(Time.time * 120) * 0.1f;
            pos.y = Mathf.Sin(Time.time * 150) * 0.1f;
            pos.z = -10;
            camera.transform.position = pos;
            yield return 0;
        }
        camera.ResetProjectionMatrix();

        camera.transform.position = new Vector3(0, 0, -10);
    }

}
