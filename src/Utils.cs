/*
 * Static helpers for showing or hiding a transform alone or with all its descendants, an MD5 hex
 * string, and a point on a circle.
 */
using System.Text;
using UnityEngine; 

public static class Utils
{
	public static void hideAllChilds(Transform _transform){
		_transform.gameObject.SetActive (false);
		foreach (Transform child in _transform) {
			hideAllChilds (child);
		}
	}

	public static void showAllChilds(Transform _transform){
		_transform.gameObject.SetActive (true);
		foreach (Transform child in _transform) {
			showAllChilds (child);
		}
	}

	public static void hide(Transform _transform){
		_transform.gameObject.SetActive (false);
	}

	public static void show(Transform _transform){
		_transform.gameObject.SetActive (true);
	}

	public static string MD5(string password) {
		byte[] sourceBytes = Encoding.Default.GetBytes(password);
		try
		{
			var md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();

			var hash = md5.ComputeHash(sourceBytes);
			md5.Clear();

			string passwordHash  = string.Empty;

			foreach (byte b in hash) {
				// Bytes below 16 get a leading zero, so 10 becomes "0a" and every hash gives 32
				// characters.
				if(b < 16){
					passwordHash += "0" + b.ToString("x");
				}else{
					passwordHash += b.ToString ("x");
				}
			}
			return passwordHash;
		}
		catch
		{
			// Any exception while hashing returns this fixed string instead of a hash.
			return "wrong";
		}
	}

	public static Vector2 GetUnitOncircle(float angleDegrees, float radius)
	{
		// Degrees are converted to radians first; 90 degrees at radius 2 gives roughly (0, 2).
		float angleRadians = angleDegrees * Mathf.PI / 180;
		float x = radius * Mathf.Cos(angleRadians);
		float y = radius * Mathf.Sin(angleRadians);
		return new Vector2(x, y);
	}
}
