using UnityEngine;
using System.Collections;

/// <summary>
/// The race camera. cameraFade blacks it out, and restart puts it back at its start view and fades
/// back in for a new round.
/// </summary>
public class RotatingCamera : MonoBehaviour {
	public static RotatingCamera i;

	/// <summary>
	/// 1 is black, 0 is clear.
	/// </summary>
	public float fade;
	public float fadeTime = 1f;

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
			fade -= Time.deltaTime / fadeTime;
			yield return null;
		}
		fade = 0;
	}
}
