// Stand-in for iTween's shake: the object is moved by random offsets up to the amounts for the time
// (scaled time), then put back.
using System.Collections;
using UnityEngine;

/// <summary>
/// ShakePosition reads Hash's x, y, z and time, then an added component shakes the object, restores
/// its position and removes itself.
/// </summary>
public class iTween : MonoBehaviour
{
	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable();
		for (int n = 0; n + 1 < args.Length; n += 2)
			table[args[n]] = args[n + 1];
		return table;
	}

	static float amount(Hashtable args, string axis) { return args.ContainsKey(axis) ? (float)args[axis] : 0f; }

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		ShakePosition(target, new Vector3(amount(args, "x"), amount(args, "y"), amount(args, "z")), (float)args["time"]);
	}

	public static void ShakePosition(GameObject target, Vector3 amount, float time)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.StartCoroutine(tween.shake(amount, time));
	}

	IEnumerator shake(Vector3 amount, float time)
	{
		Vector3 start = transform.position;
		for (float left = time; left > 0; left -= Time.deltaTime)
		{
			transform.position = start + new Vector3(Random.Range(-amount.x, amount.x), Random.Range(-amount.y, amount.y), Random.Range(-amount.z, amount.z));
			yield return null;
		}
		transform.position = start;
		Destroy(this);
	}
}
