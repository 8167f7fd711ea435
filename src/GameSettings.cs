using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// The options, the current level, the local and online scores and the status of an online request.
/// The menus make it from the __GAMESETTINGS prefab, and it is kept across scenes.
/// </summary>
public class GameSettings : MonoBehaviour {
	public static GameSettings i;

	public enum MessageState {
		RETRIEVING,
		ERROR,
		SUCCES
	}

	public bool sound;
	public bool showInstructions;
	public bool accelometer;
	public bool isPromoUnlocked;
	public float height_fifth;

	/// <summary>
	/// The leaderboard server's address, ending in "/". Set on the prefab.
	/// </summary>
	public string server;

	// How many scores each level keeps locally.
	const int localScoresKept = 10;

	int currentLevel = 1;
	string statusMSG = string.Empty;
	MessageState msgState;
	string onlineScoreboardMSG = string.Empty;

	void Awake() {
		i = this;
		DontDestroyOnLoad(gameObject);

		height_fifth = Screen.height / 5;

		sound = PlayerPrefs.GetInt("sound", 1) == 1;
		showInstructions = PlayerPrefs.GetInt("showInstructions", 1) == 1;
		accelometer = PlayerPrefs.GetInt("accelometer", 0) == 1;
		isPromoUnlocked = PlayerPrefs.GetInt("promoUnlocked", 0) == 1;
		AudioListener.volume = sound ? 1f : 0f;
	}

	public bool getInstructionOption() {
		return showInstructions;
	}

	public bool getAccelometerOption() {
		return accelometer;
	}

	public void setSoundOptions() {
		PlayerPrefs.SetInt("sound", sound ? 1 : 0);
		AudioListener.volume = sound ? 1f : 0f;
	}

	public void setInstructionOptions() {
		PlayerPrefs.SetInt("showInstructions", showInstructions ? 1 : 0);
	}

	public void setAccelometerOptions() {
		PlayerPrefs.SetInt("accelometer", accelometer ? 1 : 0);
	}

	public void addTimesPlayed() {
		PlayerPrefs.SetInt("timesPlayed", PlayerPrefs.GetInt("timesPlayed") + 1);
	}

	public int getCurrentLevel() {
		return currentLevel;
	}

	public void setCurrentLevel(int _level) {
		currentLevel = _level;
	}

	public bool getPromoUnlocked() {
		return isPromoUnlocked;
	}

	public void setPromoUnlocked() {
		isPromoUnlocked = true;
		PlayerPrefs.SetInt("promoUnlocked", 1);
	}

	/// <summary>
	/// The current level's local scores, best first.
	/// </summary>
	List<int> getScoresLocal() {
		List<int> scores = new List<int>();
		foreach (string s in PlayerPrefs.GetString("scores" + currentLevel).Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries)) {
			scores.Add(int.Parse(s));
		}
		return scores;
	}

	public void addScoreLocal(int _score) {
		List<int> scores = getScoresLocal();
		scores.Insert(scores.FindAll(s => s >= _score).Count, _score);
		if (scores.Count > localScoresKept) {
			scores.RemoveRange(localScoresKept, scores.Count - localScoresKept);
		}
		PlayerPrefs.SetString("scores" + currentLevel, string.Join(",", scores));
	}

	public string getHighScoresLocalString() {
		List<int> scores = getScoresLocal();
		string text = string.Empty;
		for (int n = 0; n < scores.Count; n++) {
			text += (n + 1) + ". " + scores[n] + "\n";
		}
		return text;
	}

	/// <summary>
	/// The place the score would take in the level's local list: 0 when it beats the best or the list
	/// is empty, -1 when it would not be kept. A score equal to one in the list goes after it.
	/// </summary>
	public int checkIfNewHighScore(int _score) {
		int place = getScoresLocal().FindAll(s => s >= _score).Count;
		return place < localScoresKept ? place : -1;
	}

	/// <summary>
	/// The level's best score, or an empty list when it has none.
	/// </summary>
	public List<int> getHighScoresTop1() {
		List<int> scores = getScoresLocal();
		return scores.GetRange(0, Mathf.Clamp(scores.Count, 0, 1));
	}

	public void getOnlineLeaderBoard(int _page) {
		onlineScoreboardMSG = "retrieving...";
		StartCoroutine(getOnlineLeaderBoardPage(_page));
	}

	IEnumerator getOnlineLeaderBoardPage(int _page) {
		WWW www = new WWW(server + "scores?level=" + currentLevel + "&page=" + _page);
		yield return www;

		onlineScoreboardMSG = www.error == null ? www.text : www.error;
	}

	public string getOnlineScoreboardMSG() {
		return onlineScoreboardMSG;
	}

	public void addScoreOnline(int _score) {
		setStatusMSG("retrieving...");
		StartCoroutine(sendScoreOnline(_score));
	}

	IEnumerator sendScoreOnline(int _score) {
		WWW www = new WWW(server + "add?level=" + currentLevel + "&name=" + WWW.EscapeURL(PlayerPrefs.GetString("USERID")) + "&score=" + _score);
		yield return www;

		if (www.error == null) {
			setStatusMSG(www.text);
			setMSGstate(MessageState.SUCCES);
		} else {
			setStatusMSG(www.error);
			setMSGstate(MessageState.ERROR);
		}
	}

	public void addUserPlayedToDB() {
		new WWW(server + "played?level=" + currentLevel);
	}

	public void setSavedUSERID(string _name) {
		PlayerPrefs.SetString("USERID", _name);
	}

	public void setStatusMSG(string _msg) {
		statusMSG = _msg;
	}

	public string getStatusMSG() {
		return statusMSG;
	}

	public void setMSGstate(MessageState _state) {
		msgState = _state;
	}

	public bool isMSGstate(MessageState _state) {
		return msgState == _state;
	}
}
