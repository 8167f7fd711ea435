using UnityEngine;

/// <summary>
/// An obstacle on the track. It starts hidden until Track enables its tier, and reset puts it back
/// where it was spawned.
/// </summary>
public class Enemy : MonoBehaviour {
	Vector3 spawnPosition;
	Quaternion spawnRotation;

	void Awake() {
		spawnPosition = transform.position;
		spawnRotation = transform.rotation;
		disable();
	}

	public void enable() {
		gameObject.SetActive(true);
	}

	public void disable() {
		gameObject.SetActive(false);
	}

	public void reset() {
		transform.position = spawnPosition;
		transform.rotation = spawnRotation;
	}
}
