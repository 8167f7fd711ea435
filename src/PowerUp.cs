/*
 * A component that holds a child object reference and has no behaviour of its own.
 */
using UnityEngine;

public class PowerUp : MonoBehaviour {
	public GameObject child;

	private void Awake() {
		
	}
}
