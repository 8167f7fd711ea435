// Stand-in for the in-app billing plug-in; there is no store here. It connects on its first frame and
// answers every purchase unpaid. Only a test's own call to answerPaid() makes it answer paid.
using UnityEngine;

public class IAB : MonoBehaviour
{
	public static IAB i;
	bool loaded;
	bool purchased;
	bool storeAnswersPaid;

	void Awake()
	{
		i = this;
		DontDestroyOnLoad(gameObject);
	}

	void Start()
	{
		loaded = true;
	}

	public bool isIABLoaded() { return loaded; }
	public bool isTrackPurchased() { return purchased; }

	/// <summary>For tests only: the store answers the next purchases paid.</summary>
	public void answerPaid() { storeAnswersPaid = true; }

	public void purchaseProduct()
	{
		if (!storeAnswersPaid)
		{
			Debug.Log("IAB: the store answers unpaid");
			return;
		}
		purchased = true;
		Menu2.i.setSuccesfullyPurchased();
	}
}
