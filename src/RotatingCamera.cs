using UnityEngine;
using System.Collections;

/// <summary>
/// The race camera. cameraFade blacks it out, and restart puts it back at its start view and fades
/// back in over a second for a new round.
/// </summary>
public class RotatingCamera : MonoBehaviour {
	public static RotatingCamera i;

	// 1 is black, 0 is clear.
	float fade;

	Vector3 startPosition;
	Quaternion startRotation;

	void Awake() {
		i = this;
		startPosition = transform.position;
		startRotation = transform.rotation;
	}

	public void cameraFade() {
		fade = 1f;
	}

	public IEnumerator restart() {
		transform.position = startPosition;
		transform.rotation = startRotation;

		while (fade > 0) {
			fade -= Time.deltaTime;
			yield return null;
		}
		fade = 0;
	}
}
