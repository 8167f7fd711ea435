// Stand-in for the ad network's manager; there is no ad network here. No ad is ever on screen, and
// each request is logged.
using UnityEngine;

public class CBUIManager : MonoBehaviour
{
	public static CBUIManager i;

	void Awake()
	{
		i = this;
		DontDestroyOnLoad(gameObject);
	}

	public bool adIsShowing() { return false; }
	public void showAd() { Debug.Log("CBUIManager: ad requested"); }
	public void showMoreApps() { Debug.Log("CBUIManager: more apps requested"); }
}
