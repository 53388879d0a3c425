/*
 * Scales the orthographic size up once for screens narrower than 9:16.
 */
using UnityEngine;

public class AutoSizeCamera : MonoBehaviour
{
	private void Awake() {
		Camera camera = GetComponent<Camera>();

		if(camera == null) {
			return;
		}

		float sizeRatio = (float) Screen.width / (float) Screen.height;

		if(sizeRatio < (9f / 16f)) {
			// For example, at 720x1600 the ratio is 0.45, so the size is multiplied by 0.5625/0.45
			// = 1.25.
			float changedOrthographicSizeRatio = (9f/16f) / sizeRatio;
			camera.orthographicSize = camera.orthographicSize * changedOrthographicSizeRatio;
		}    
	}
}
