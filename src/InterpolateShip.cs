using UnityEngine;

/// <summary>
/// The ship's model follows Player.cameraTarget smoothly, and its trigger hands what it touches to
/// Player.hit.
/// </summary>
public class InterpolateShip : MonoBehaviour {
	void LateUpdate() {
		Transform target = Player.i.cameraTarget;
		transform.position = Vector3.Lerp(transform.position, target.position, Time.deltaTime * 10f);
		transform.rotation = Quaternion.Lerp(transform.rotation, target.rotation, Time.deltaTime * 10f);
	}

	public void setCameraPositionWithoutLERP() {
		transform.position = Player.i.cameraTarget.position;
		transform.rotation = Player.i.cameraTarget.rotation;
	}

	void OnTriggerEnter(Collider col) {
		Player.i.hit(col);
	}
}
