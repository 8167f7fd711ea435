/*
 * Draws every menu screen with Unity's immediate-mode GUI, one screen at a time. Start makes sure
 * a game-settings object exists, caches the screen size, then selects the main menu. changeState
 * puts one screen method into the showGUI delegate, which OnGUI calls on each GUI event. Escape is
 * handled by back, which returns to the main menu or quits from it. Screens read and toggle values
 * on the GameSettings.i singleton, and the leaderboard screen shares one scroll offset between its
 * local and online tabs.
 */
using UnityEngine;

public class Menu : MonoBehaviour
{
	public enum State
	{
		MAIN,
		SURVIVAL,
		CHALLENGES,
		ACHIEVEMENTS,
		LEADERBOARDS_MAIN,
		OPTIONS,
		LOADING,
		HOWTOPLAY
	};
	/// <summary>
	/// Signature of the screen-drawing methods that showGUI holds; each takes and returns nothing.
	/// </summary>
	public delegate void ShowGUI();

	public GameObject gameSettings;

	public State state = State.MAIN;
	public ShowGUI showGUI = null;
	
	public GUISkin skin;

	/// <summary>
	/// Screen size cached once in Start, so later size changes are not picked up by screens that
	/// use these fields.
	/// </summary>
	public float width;
	public float height;

	public float width_halfed;
	public float height_halfed;

	/// <summary>
	/// A fifth of the height, used to lay out rows; with a height of 800 it is 160, so the main
	/// menu buttons sit at y 160, 320 and 480, each 160 tall.
	/// </summary>
	public float height_fifth;

	string local_highscores;
	/// <summary>
	/// Leaderboard tab: 0 shows local scores, 2 shows online scores. It also offsets the background
	/// style index, giving 44 or 46.
	/// </summary>
	int endscreen_mode = 0;
	int page_nr = 0;

	public Texture2D optionsOnTex;
	public Texture2D optionsOffTex;

	/// <summary>
	/// Saved offsets for the tab not being shown, swapped with scrollPosition when the tab changes.
	/// </summary>
	float scrollPositionOnline = 0f;
	float scrollPositionLocal = 0f;
	public float scrollPosition = 0f;
	public float scrollVelocity;
	public float timeTouchPhaseEnded;

	public float deltaPos = 0f;
	public float deltaTime = 0f;

	Touch touch;

	// Use this for Start
	void Start ()
	{
		// The prefab is cloned only when no clone is found, so reopening this scene does not add a
		// second settings object.
		if(GameObject.Find("__GAMESETTINGS(Clone)") == null)
		{
			Instantiate(gameSettings);
		}

		width = Screen.width;
		height = Screen.height;

		width_halfed = width / 2;
		height_halfed = height / 2;

		height_fifth = height / 5;

		// Assigns showGUI before drawing starts, since OnGUI calls the delegate without a null
		// check.
		changeState (State.MAIN);
	}
		
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetKeyDown (KeyCode.Escape))
		{
			back ();	
		}
	}

	void OnGUI ()
	{
		GUI.skin = skin;
		showGUI ();
	}
	
	// return back to main menu or close app when on main menu.
	void back()
	{
		// Each screen starts at the top when leaving one.
		scrollPosition = 0;
		
		// Any sub-screen goes back to the main menu. In a state not listed here, such as LOADING,
		// back does nothing.
		if(state == State.SURVIVAL 		||
		   state == State.CHALLENGES	||
		   state == State.LEADERBOARDS_MAIN || 
		   state == State.HOWTOPLAY || 
		   state == State.OPTIONS)
		{
			changeState (State.MAIN);
			return;
		}

		if(state == State.LEADERBOARDS_MAIN)
		{
			changeState(State.LEADERBOARDS_MAIN);
			return;
		}

		if( state == State.MAIN)
		{
			Application.Quit();
		}
	}

	// changes the current state of the game to a new one and calls approriate menu method.
	void changeState(State _state)
	{
		// With instructions turned off, the game scene loads at once. Otherwise the instructions
		// screen shows first, and tapping it loads the scene.
		if(_state == State.SURVIVAL)
		{
			if(!GameSettings.i.getInstructionOption())
			{
				loadLevel(1);
			}
			else
				showGUI = new ShowGUI(menuInstructions);
		}
			

		if(_state == State.CHALLENGES)
			showGUI = new ShowGUI(menuChallenges);

		if(_state == State.LEADERBOARDS_MAIN)
		{
			// Entering the leaderboard caches the local scores string, resets paging and requests
			// page 0 online, so the screen always opens on the first page.
			local_highscores = GameSettings.i.getHighScoresLocalString();
			page_nr = 0;
			GameSettings.i.getOnlineLeaderBoard(0);
			showGUI = new ShowGUI(menuLeaderBoardsMain);		
		}

		if(_state == State.MAIN)
			showGUI = new ShowGUI(menuMain);

		if(_state == State.OPTIONS)
		{
			showGUI = new ShowGUI(menuOptions);
		}

		// The state is recorded after the delegate is chosen, so back sees the screen that was
		// entered.
		state = _state;
	}

	void loadLevel(int _level)
	{
		// A play is counted before the scene load is requested, and the screen switches to the
		// loading image.
		GameSettings.i.addTimesPlayed();
		showGUI = new ShowGUI(menuLoading);
		Application.LoadLevel(_level);
	}

	void menuMain()
	{
		GUI.Label(new Rect(0f,0f,width,height), string.Empty, skin.customStyles[0]);

		if(GUI.Button(new Rect(0f,height_fifth,width,height_fifth), string.Empty, skin.customStyles[1]))
			changeState(State.SURVIVAL);

		if(GUI.Button(new Rect(0f,height_fifth*2,width,height_fifth), string.Empty, skin.customStyles[2]))
			changeState(State.LEADERBOARDS_MAIN);

		if(GUI.Button(new Rect(0f,height_fifth*3,width,height_fifth), string.Empty, skin.customStyles[3]))
			changeState(State.OPTIONS);

	}

	void menuChallenges()
	{
		GUI.Label(new Rect(0f,0f,width,height), string.Empty, skin.customStyles[0]);
	}

	void menuAchievements()
	{
		GUI.Label(new Rect(0f,0f,width,height), string.Empty, skin.customStyles[0]);
	}

	void menuLeaderBoardsOnline()
	{
		GUI.Label(new Rect(0f,0f,width,height), string.Empty, skin.customStyles[0]);

		GUI.Label(new Rect(0f,0f,width,height_fifth), string.Empty, skin.customStyles[37]);

		// The group clips its content. The label inside is offset by scrollPosition, so negative
		// values move the text up to show lower lines.
		GUI.BeginGroup(new Rect(Screen.width * 0.12f, height_fifth, Screen.width*0.90f, height_fifth * 4 - 25), GUI.skin.customStyles[6]);
		GUI.Label(new Rect(14, scrollPosition,1000f, 2000f), GameSettings.i.getStatusMSG());
		GUI.EndGroup();

		GUI.Label(new Rect(Screen.width * 0.12f, height_fifth, 3, height_fifth * 4 - 25 ), string.Empty, skin.customStyles[40]);
	}

	void menuLeaderBoardsLocal()
	{
		GUI.Label(new Rect(0f,0f,width,height), string.Empty, skin.customStyles[0]);
		
		GUI.Label(new Rect(0f,0f,width,height_fifth), string.Empty, skin.customStyles[38]);
		GUI.BeginGroup(new Rect(Screen.width * 0.2f, height_fifth, Screen.width*0.85f, height_fifth * 4 - 25), GUI.skin.customStyles[6]);
		GUI.Label(new Rect(14, scrollPosition,1000f, 2000f), local_highscores);
		GUI.EndGroup();
		
		GUI.Label(new Rect(Screen.width * 0.2f, height_fifth, 3, height_fifth * 4 - 25 ), string.Empty, skin.customStyles[40]);
	}

	void menuLeaderBoardsMain()
	{
		GUI.Label(new Rect(0f,0f,width,height), string.Empty, skin.customStyles[0]);

		// The background changes with the tab: style 44 for local, 46 for online.
		GUI.Label(new Rect(0f , 0f , Screen.width, Screen.height), string.Empty, skin.customStyles[44 + endscreen_mode]);

		// The left half of the tab bar switches to local only when it is not already shown,
		// keeping the online offset and restoring the local one.
		if(GUI.Button(new Rect(0f, (Screen.height * 0.17f), (Screen.width * 0.50f), (Screen.height * 0.11f)), string.Empty, skin.customStyles[6]) && endscreen_mode != 0)
		{
			endscreen_mode = 0;
			scrollPositionOnline = scrollPosition;
			scrollPosition = scrollPositionLocal;
		}

		if(GUI.Button(new Rect((Screen.width * 0.50f), (Screen.height * 0.17f), (Screen.width * 0.50f), (Screen.height * 0.11f)), string.Empty, skin.customStyles[6]) && endscreen_mode != 2)
		{
			endscreen_mode = 2;
			scrollPositionLocal = scrollPosition;
			scrollPosition = scrollPositionOnline;
		}

		if(GUI.RepeatButton(new Rect((Screen.width * 0.74f) , (Screen.height * 0.30f), (Screen.height * 0.13f), (Screen.height * 0.13f)), string.Empty, skin.customStyles[51]))
		{
			// RepeatButton fires on every frame it is held, scrolling about 275 pixels per second.
			// The lower bound is -1.57h + 0.49h = -1.08h, so with a height of 800 the list can
			// move up at most 864 pixels.
			scrollPosition = Mathf.Clamp(scrollPosition + (Time.smoothDeltaTime * 275f), ( -Screen.height * 1.57f ) + (Screen.height * 0.49f), 0);
		}
		if(GUI.RepeatButton(new Rect((Screen.width * 0.74f) , (Screen.height * 0.67f), (Screen.height * 0.13f), (Screen.height * 0.13f)), string.Empty, skin.customStyles[52]))
		{
			scrollPosition = Mathf.Clamp(scrollPosition - (Time.smoothDeltaTime * 275f), ( -Screen.height * 1.57f ) + (Screen.height * 0.49f), 0);
		}

		GUI.Label(new Rect(0f, 0f, Screen.width, GameSettings.i.height_fifth), "Leaderboard", skin.customStyles[45]);

		GUI.BeginGroup(new Rect(Screen.width * 0.16f, Screen.height * 0.315f, Screen.width*0.68f, Screen.height * 0.49f), GUI.skin.customStyles[6]);
		if(endscreen_mode == 0)
			GUI.Label(new Rect(0f, scrollPosition, Screen.width * 0.67f, 2000f), local_highscores, skin.customStyles[47]);
		else
			GUI.Label(new Rect(0f, scrollPosition, Screen.width * 0.67f, 2000f), GameSettings.i.getOnlineScoreboardMSG(), skin.customStyles[47]);
		
		GUI.EndGroup();

		if(endscreen_mode == 0)
			GUI.Label(new Rect(0f, GameSettings.i.height_fifth * 4, Screen.width, GameSettings.i.height_fifth), string.Empty, skin.customStyles[49]);
		else
			GUI.Label(new Rect(0f, GameSettings.i.height_fifth * 4, Screen.width, GameSettings.i.height_fifth), string.Empty, skin.customStyles[50]);

		// First-page button: resets both scroll offsets and asks for page 0.
		if(GUI.Button(new Rect((Screen.width * 0.25f), GameSettings.i.height_fifth * 4 , Screen.width * 0.25f, GameSettings.i.height_fifth), string.Empty, skin.customStyles[6]))
		{
			scrollPosition = 0;
			scrollPositionOnline = 0;
			page_nr = 0;
			GameSettings.i.getOnlineLeaderBoard(0);
		}

		if(GUI.Button(new Rect((Screen.width * 0.50f), GameSettings.i.height_fifth * 4 , Screen.width * 0.25f, GameSettings.i.height_fifth), string.Empty, skin.customStyles[6]))
		{
			scrollPosition = 0;
			scrollPositionOnline = 0;
			// Previous page, kept within 0 to 999 so it never goes below the first page.
			page_nr = Mathf.Clamp(page_nr - 1, 0, 999);
			GameSettings.i.getOnlineLeaderBoard(page_nr);
		}
		if(GUI.Button(new Rect((Screen.width * 0.75f), GameSettings.i.height_fifth * 4 , Screen.width * 0.25f, GameSettings.i.height_fifth), string.Empty, skin.customStyles[6]))
		{
			scrollPosition = 0;
			scrollPositionOnline = 0;
			page_nr = Mathf.Clamp(page_nr + 1, 0, 999);
			GameSettings.i.getOnlineLeaderBoard(page_nr);
		}
	}

	void menuLoading()
	{
		GUI.Label(new Rect(0f,0f,width,height), string.Empty, skin.customStyles[0]);
		GUI.Label(new Rect(0f,height_fifth*2,width,height_fifth), string.Empty, skin.customStyles[4]);
	}

	void menuInstructions()
	{
		GUI.Label(new Rect(0f,0f,width,height), string.Empty, skin.customStyles[0]);
		
		// Shows one of two instruction images, matching the gyroscope setting.
		if(!GameSettings.i.accelometer)
			GUI.Label(new Rect(0f,0f,width,height), string.Empty, skin.customStyles[5]);
		else
			GUI.Label(new Rect(0f,0f,width,height), string.Empty, skin.customStyles[35]);

		if(GUI.Button(new Rect(0f,0f,width,height), string.Empty, skin.customStyles[6]))
			loadLevel(1);
	}

	void menuOptions()
	{
		GUI.Label(new Rect(0f,0f,width,height), string.Empty, skin.customStyles[0]);

		// One GUIContent is reused for all three rows. Image and text are set again before each
		// button.
		GUIContent tempContent = new GUIContent();

		if(GameSettings.i.sound)
			tempContent.image = optionsOnTex;
		else
			tempContent.image = optionsOffTex;

		tempContent.text = " SOUND?";

		if(GUI.Button(new Rect(0f,height_fifth,width,64f), tempContent))
		{
			// Each row flips its flag, then calls the matching GameSettings method so the new
			// value takes effect.
			GameSettings.i.sound = !GameSettings.i.sound;
			GameSettings.i.setSoundOptions();
		}

		if(GameSettings.i.showInstructions)
			tempContent.image = optionsOnTex;
		else
			tempContent.image = optionsOffTex;
		
		tempContent.text = " SHOW INSTRUCTIONS?";

		if(GUI.Button(new Rect(0f,height_fifth*2,width,64f), tempContent))
		{
			GameSettings.i.showInstructions = !GameSettings.i.showInstructions;
			GameSettings.i.setInstructionOptions();
		}

		if(GameSettings.i.accelometer)
			tempContent.image = optionsOnTex;
		else
			tempContent.image = optionsOffTex;
		
		tempContent.text = " USE GYROSCOPE?";
		
		if(GUI.Button(new Rect(0f,height_fifth*3,width,64f), tempContent))
		{
			GameSettings.i.accelometer = !GameSettings.i.accelometer;
			GameSettings.i.setAccelometerOptions();
		}
	}

	/// <summary>
	/// Touch scrolling with inertia. While one finger moves, the offset follows the finger's
	/// vertical movement. On release, a flick of at least 10 pixels in the last move sets a
	/// velocity in pixels per second, truncated to a whole number.
	/// </summary>
	void setScrollPosition()
	{
		if (Input.touchCount == 1) 
		{
			touch = Input.GetTouch(0);
			if(touch.phase == TouchPhase.Moved)
			{
				deltaPos = touch.deltaPosition.y;
				deltaTime = touch.deltaTime;
				
				scrollPosition -=deltaPos;
			}
			else if(touch.phase == TouchPhase.Ended)
			{
				if (Mathf.Abs(deltaPos) >= 10.0f)
				{
					scrollVelocity = (int)(deltaPos / deltaTime);
					timeTouchPhaseEnded = Time.time;
					deltaPos = 0.0f;
					deltaTime = 0.0f;
				}
			}
		} 
		else if (scrollVelocity != 0.0f) 
		{		
			// slow down over time
			float t = 0.5f;
			// With t = 0.5, elapsedTime reaches 1 after 0.5 s, but the velocity is cleared once it
			// reaches 0.5, that is 0.25 s after release. A velocity of 1000 gives 800 at 0.1 s,
			// about 13 pixels in a 60 fps frame.
			float elapsedTime = (Time.time - timeTouchPhaseEnded) / t;
			float velocity = Mathf.Lerp (scrollVelocity, 0.0f, elapsedTime);
			float velocityThisFrame = velocity * Time.deltaTime;
			
			scrollPosition -= velocityThisFrame;
			
			if (elapsedTime >= t)
				scrollVelocity = 0.0f;
		}
		
		// The offset never goes above 0, so content can't be dragged down past its top.
		scrollPosition = Mathf.Clamp(scrollPosition,-999999, 0);
	}
}
