/*
 * Runs the main menu scene as a small state machine. Start sets the static instance, spawns the
 * store, ad and settings objects if none exist, hooks up the option toggles, then enters MAIN.
 * Button handlers and the Escape key call changeState, which hides and shows panel transforms
 * through Utils and then records the new state. Most settings and scores are read from or written
 * to GameSettings.i, which Start spawns before the first changeState call. Repeating Invoke timers
 * keep the online leaderboard text and the store panel up to date, and the state changes and store
 * callbacks cancel them.
 */
using UnityEngine;

public class Menu2 : MonoBehaviour
{
	public static Menu2 i;

	public enum State
	{
		MAIN,
		SURVIVAL,
		CHALLENGES,
    	ACHIEVEMENTS,
		LEADERBOARDS_MAIN,
		OPTIONS,
		LOADING,
		HOWTOPLAY,
		SELECT_TRACK
	}

	public GameObject gameSettings;

	public Transform transLoading;
	public Transform transMain;
	public Transform transInstructions;
	public Transform transInstructionsGyro;
	public Transform transInstructionsNOGyro;
	public Transform transOptions;
	public Transform transLeaderboards,transLeaderboardsONLINE,transLeaderboardsLOCAL;
	public Transform transSelectTrack;

	public Transform transContactingStore;
	public Transform transRemoveAds;

	public tk2dTextMesh textLeaderboardONLINE,textLeaderboardLOCAL,textLeaderboardCurrentLevel;
	public Transform textLeaderboardTrack1,textLeaderboardTrack2;

	public tk2dUIScrollableArea scrollAreaLeaderboardONLINE;

	public tk2dUIToggleButton UISound;
	public tk2dUIToggleButton UIInstructions;
	public tk2dUIToggleButton UIGyroscope;

	public Transform transPromoSucces;

	public tk2dUITextInput promoInputText;

	public IAB iab;

	/// <summary>
	/// Current screen, which back() reads to pick where Escape goes; changeState sets it only after
	/// the panels have been switched.
	/// </summary>
	public State state;

	public delegate void ShowGUI();
	public ShowGUI showGUI;

	string local_highscores;
	/// <summary>
	/// Zero-based page of the online leaderboard. It goes back to 0 whenever the leaderboard opens
	/// or the track changes.
	/// </summary>
	int page_nr = 0;

	public CBUIManager chartboost;

	// Use this for initialization
	void Start ()
	{
		i = this;

		// The store prefab is instantiated only when IAB.i is null, and the ad manager below
		// follows the same rule.
		if(IAB.i == null)
			Instantiate(iab);

		if(CBUIManager.i == null)
			Instantiate(chartboost);

		// Invoke timers run on scaled time, so a time scale left at 0 would stop the leaderboard
		// and store polling.
		Time.timeScale = 1;

		// Looks for the name Unity gives an instantiated clone, so the settings object is spawned
		// only when no earlier copy exists.
		if(!GameObject.Find("__GAMESETTINGS(Clone)"))
			Instantiate(gameSettings);

		enableToggleListeners();

		changeState(State.MAIN);
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetKeyDown(KeyCode.Escape))
		{
			back();
		}
	}

	void back()
	{
		// Escape from any submenu returns to MAIN. From SURVIVAL (the instructions panel) it
		// returns to track select, and from MAIN it quits. From LOADING it does nothing.
		if(state == State.SELECT_TRACK || state == State.CHALLENGES || state == State.LEADERBOARDS_MAIN || state == State.HOWTOPLAY || state == State.OPTIONS)
		{
			//change state
			changeState (State.MAIN);
		}
		else if(state == State.SURVIVAL)
		{
			changeState(State.SELECT_TRACK);
		}
		else if(state == State.MAIN)
		{
			//quit
			Application.Quit();
		}
	}

	void changeState(State _state)
	{
		// With instructions turned off, the scene loads at once. Otherwise the gyro or non-gyro
		// instructions panel is shown, and onClickLoadLevel continues from there.
		if(_state == State.SURVIVAL)
		{
			if(!GameSettings.i.getInstructionOption())
			{
				loadLevel();
			}
			else
			{
				Utils.hide(transSelectTrack);
				Utils.hide(transMain);
				Utils.show(transInstructions);

				if(GameSettings.i.accelometer)
					Utils.show(transInstructionsGyro);
				else
					Utils.show(transInstructionsNOGyro);
			}
		}

		// The instruction panels are hidden here as well, because back() from SURVIVAL arrives in
		// this state.
		if(_state == State.SELECT_TRACK)
		{
			Utils.hide(transMain);
			Utils.hide(transInstructions);
			Utils.hide(transInstructionsGyro);
			Utils.hide(transInstructionsNOGyro);
			Utils.show(transSelectTrack);
		}

		if(_state == State.LEADERBOARDS_MAIN)
		{
			setLeaderboardLocalText();
			page_nr = 0;
			// Requests page 0. The text appears later through the polling started below.
			GameSettings.i.getOnlineLeaderBoard(0);
			setLeaderboardCurrentLevelText();

			// Shows the switch button for the other track: on track 1 only the Track2 button is
			// visible.
			if(GameSettings.i.getCurrentLevel() == 1)
			{
				Utils.hide(textLeaderboardTrack1);
				Utils.show(textLeaderboardTrack2);
			}
			else if(GameSettings.i.getCurrentLevel() == 2)
			{
				Utils.hide(textLeaderboardTrack2);
				Utils.show(textLeaderboardTrack1);
			}

			Utils.hide(transMain);
			Utils.hide(transLeaderboardsONLINE);
			Utils.show(transLeaderboards);
			Utils.show(transLeaderboardsLOCAL);

			// Starts after 0.01 s and repeats every 0.2 s, copying the online scoreboard message
			// into the text mesh. Only entering MAIN cancels it.
			InvokeRepeating("setLeaderboardOnlineText",0.01f,0.2f);
		}

		if(_state == State.MAIN)
		{
			// Refreshes the remove-ads or contacting-store panel each time the main menu is shown.
			setIABScreen();

			CancelInvoke("setLeaderboardOnlineText");
			Utils.hide(transSelectTrack);
			Utils.hide(transLoading);
			Utils.hide(transOptions);
			Utils.hide(transInstructions);
			Utils.hide(transInstructionsGyro);
			Utils.hide(transInstructionsNOGyro);
			Utils.hide(transLeaderboards);
			Utils.hide(transLeaderboardsLOCAL);
			Utils.hide(transLeaderboardsONLINE);
			Utils.show(transMain);
		}

		if(_state == State.OPTIONS)
		{
			Utils.hide(transMain);
			Utils.show(transOptions);
			Utils.hide(transPromoSucces);
		}

		state = _state;
	}

	void setLeaderboardOnlineText()
	{
		textLeaderboardONLINE.text = GameSettings.i.getOnlineScoreboardMSG();
		textLeaderboardONLINE.Commit();
	}

	void setLeaderboardLocalText()
	{
		local_highscores = GameSettings.i.getHighScoresLocalString();
		
		textLeaderboardLOCAL.text = local_highscores;
		textLeaderboardLOCAL.Commit();
	}

	void setLeaderboardCurrentLevelText()
	{
		// For example, current level 2 displays "(2)".
		textLeaderboardCurrentLevel.text = "(" + GameSettings.i.getCurrentLevel() + ")";
		textLeaderboardCurrentLevel.Commit();
	}

	void loadLevel()
	{
		GameSettings.i.addTimesPlayed();

		Utils.hide(transSelectTrack);
		Utils.hide(transMain);
		Utils.hide(transInstructions);
		Utils.hide(transInstructionsGyro);
		Utils.hide(transInstructionsNOGyro);
		Utils.show(transLoading);

		// The level number is used as the build index, so track 1 loads scene 1.
		Application.LoadLevel(GameSettings.i.getCurrentLevel());
	}

	void menuLeaderBoardsOnline()
	{

	}
	 
	void menuLeaderBoardsLocal()
	{

	}
	void menuLeaderBoardsMain()
	{

	}

	void menuLoading()
	{

	}

	void menuOptions()
	{

	}

	void onClickMainPlay()
	{
		// Clicks are ignored while an ad is on screen.
		if(CBUIManager.i && CBUIManager.i.adIsShowing())
			return;

		changeState(State.SELECT_TRACK);
	}
	void onClickMainLeaderboards()
	{
		if(CBUIManager.i && CBUIManager.i.adIsShowing())
			return;

		changeState(State.LEADERBOARDS_MAIN);
	}


	void onClickMainOptions()
	{
		if(CBUIManager.i && CBUIManager.i.adIsShowing())
			return;

		changeState(State.OPTIONS);
	}

	void onClickLoadLevel()
	{
		loadLevel();
	}

	void onClickLeaderboardONLINE()
	{
		Utils.hide(transLeaderboardsLOCAL);
		Utils.show(transLeaderboardsONLINE);
	}

	void onClickLeaderboardLOCAL()
	{
		Utils.hide(transLeaderboardsONLINE);
		Utils.show(transLeaderboardsLOCAL);
	}

	void onClickLeaderboardNext()
	{
		// Clamped to the range 0..9999. For example, Prev on page 0 gives -1, which clamps to 0,
		// so page 0 is requested again.
		page_nr = Mathf.Clamp(page_nr + 1, 0, 9999);
		GameSettings.i.getOnlineLeaderBoard(page_nr);

		// Scrolls the list back to the top for the new page.
		scrollAreaLeaderboardONLINE.Value = 0;
	}

	void onClickLeaderboardPage1()
	{
		page_nr = 0;
		GameSettings.i.getOnlineLeaderBoard(0);

		scrollAreaLeaderboardONLINE.Value = 0;
	}

	void onClickLeaderboardPrev()
	{
		page_nr = Mathf.Clamp(page_nr - 1, 0, 9999);
		GameSettings.i.getOnlineLeaderBoard(page_nr);
		
		scrollAreaLeaderboardONLINE.Value = 0;
	}

	/// <summary>
	/// Also changes the current level that Play and loadLevel use, not just the leaderboard view.
	/// The local and online lists are reloaded for track 1.
	/// </summary>
	void onClickLeaderboardTrack1()
	{
		Utils.hide(textLeaderboardTrack1);
		Utils.show(textLeaderboardTrack2);
		GameSettings.i.setCurrentLevel(1);
		page_nr = 0;
		GameSettings.i.getOnlineLeaderBoard(0);
		setLeaderboardCurrentLevelText();
		setLeaderboardLocalText();

		scrollAreaLeaderboardONLINE.Value = 0;
	}

	void onClickLeaderboardTrack2()
	{
		Utils.hide(textLeaderboardTrack2);
		Utils.show(textLeaderboardTrack1);
		GameSettings.i.setCurrentLevel(2);
		page_nr = 0;
		GameSettings.i.getOnlineLeaderBoard(0);
		setLeaderboardCurrentLevelText();
		setLeaderboardLocalText();

		scrollAreaLeaderboardONLINE.Value = 0;
	}

	void onClickSelectTrack1()
	{
		GameSettings.i.setCurrentLevel(1);
		changeState(State.SURVIVAL);
	}

	void onClickSelectTrack2()
	{
		GameSettings.i.setCurrentLevel(2);
		changeState(State.SURVIVAL);
	}

	void setToggleButtons()
	{
		// Sets the toggles to match the stored settings before the handlers are attached.
		UISound.IsOn = GameSettings.i.sound;
		UIInstructions.IsOn = GameSettings.i.getInstructionOption();
		UIGyroscope.IsOn = GameSettings.i.getAccelometerOption();
	}

	void enableToggleListeners()
	{
		setToggleButtons();

		UISound.OnToggle += Clicked;
		UIInstructions.OnToggle += Clicked;
		UIGyroscope.OnToggle += Clicked;
	}

	/// <summary>
	/// Removes the same three handlers that enableToggleListeners added.
	/// </summary>
	void OnDisable()
	{
		UISound.OnToggle -= Clicked;
		UIInstructions.OnToggle -= Clicked;
		UIGyroscope.OnToggle -= Clicked;
	}

	/// <summary>
	/// Flips the GameSettings field that matches the toggle, then calls its set...Options method.
	/// </summary>
	void Clicked(tk2dUIToggleButton clickedUIItem)
	{
		if(clickedUIItem == UISound)
		{
			GameSettings.i.sound = !GameSettings.i.sound;
			GameSettings.i.setSoundOptions();
		}
	
		if(clickedUIItem == UIInstructions)
		{
			GameSettings.i.showInstructions = !GameSettings.i.showInstructions;
			GameSettings.i.setInstructionOptions();
		}

		if(clickedUIItem == UIGyroscope)
		{
			GameSettings.i.accelometer = !GameSettings.i.accelometer;
			GameSettings.i.setAccelometerOptions();
		}
		Debug.Log("Clicked:" + clickedUIItem);
	}

	void setIABScreen()
	{
		//if not unlocked -> check purchase
		if(!GameSettings.i.getPromoUnlocked())
		{
			if(IAB.i.isIABLoaded())
			{
				if(!IAB.i.isTrackPurchased())//<--Show IAB
				{
					Utils.hide(transContactingStore);
					Utils.show(transRemoveAds);
				}
				else //if purchased -> remove / already shown
				{
					Utils.hide(transContactingStore);
					Utils.hide(transRemoveAds);
				}
			}
			else
			{
				Utils.hide(transRemoveAds);
				Utils.show(transContactingStore);
				// First check after 0.2 s, then every 0.5 s until checkIAB finds the store loaded.
				InvokeRepeating("checkIAB",0.2f,0.5f);
			}
		}
		else //<-- Promo unlocked -> hide screen
		{
			Utils.hide(transContactingStore);
			Utils.hide(transRemoveAds);
		}
	}
	
	void checkIAB()
	{
		// Uses the same decision as the loaded branch of setIABScreen, and cancels itself once the
		// store reports loaded.
		if(IAB.i.isIABLoaded())
		{
			if(!IAB.i.isTrackPurchased())//<--Show IAB
			{
				Utils.hide(transContactingStore);
				Utils.show(transRemoveAds);
			}
			else //if purchased -> remove / already shown
			{
				Utils.hide(transContactingStore);
				Utils.hide(transRemoveAds);
			}
			
			CancelInvoke("checkIAB");
		}
	}

	/// <summary>
	/// Public so other objects can call it through Menu2.i. It stops the store polling and hides
	/// both store panels.
	/// </summary>
	public void setSuccesfullyPurchased()
	{
		CancelInvoke("checkIAB");

		Utils.hide(transContactingStore);
		Utils.hide(transRemoveAds);
	}

	public void onClickShowMoreApps()
	{
		if(CBUIManager.i)
			CBUIManager.i.showMoreApps();
	}

	public void onClickRemoveAds()
	{
		if(IAB.i)
			IAB.i.purchaseProduct();
	}

	void onClickPromoOK()
	{
		// The text must exactly match one of the listed strings, compared case-sensitively. On a
		// match the promo is unlocked and the success panel shown; the next entry into OPTIONS
		// hides that panel again.
		if(promoInputText.Text == "AXCSASDNJA" || promoInputText.Text == "getmyapps" || promoInputText.Text == "Getmyapps" || promoInputText.Text == "GETMYAPPS")
		{
			Debug.Log("succes");
			GameSettings.i.setPromoUnlocked();
			Utils.show(transPromoSucces);
		}
		else
		{
			Debug.Log("fail");
		}
	}
}
