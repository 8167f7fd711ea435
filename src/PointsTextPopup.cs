using UnityEngine;
using System.Collections;

/// <summary>
/// A star count that pops up and hides itself again. It starts hidden, so Player can pick a free one.
/// </summary>
public class PointsTextPopup : MonoBehaviour {
	void Awake() {
		gameObject.SetActive(false);
	}

	public void activate(Vector3 _position, int _count) {
		transform.position = _position;
		gameObject.SetActive(true);

		tk2dTextMesh text = GetComponent<tk2dTextMesh>();
		text.text = _count.ToString();
		text.Commit();

		StartCoroutine(hide());
	}

	IEnumerator hide() {
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
	}
}
