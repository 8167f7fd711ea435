// The host's part, which Unity does for the game: the prefabs, scenes 0, 1 and 2 built in code (there
// are no scene files), the leaderboard stand-in on loopback, frames at 60 a second of game time, and
// commands from standard input, one a line (see README.md).
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Example
{
	/// <summary>
	/// Picks Menu (true) or Menu2 (false) for scene 0; it is set only by start.
	/// </summary>
	static bool gui;
	/// <summary>
	/// Replaced on each start. The earlier one is stopped first, which closes its listener and ends
	/// its serve loop.
	/// </summary>
	internal static LeaderboardServer server;
	/// <summary>
	/// Made once per start and reused by every scene build. Track and Player get the enemy, rocket
	/// and popup from these.
	/// </summary>
	static GameObject settings, enemy, rocket, popup;
	static IAB iab;
	static CBUIManager ads;
	/// <summary>
	/// The three power-up prefabs in creation order, on layers 14, 15 and 16.
	/// </summary>
	static List<PowerUp> powerUps;
	/// <summary>
	/// The current scene's root for panels. show lists only what hangs under it, or what carries
	/// text.
	/// </summary>
	static Transform ui;
	/// <summary>
	/// main takes tap words that name no toggle; ship takes the hit command's trigger.
	/// </summary>
	static GameObject main, ship;

	public static void Main(string[] args)
	{
		// A "gui" argument anywhere on the command line selects the OnGUI Menu for scene 0.
		start(Array.IndexOf(args, "gui") >= 0);
		string line;
		// Stops at the end of input or once Application.Quit has set Host.quit. Each reply brings
		// its own newlines.
		while (!Host.quit && (line = Console.ReadLine()) != null)
			Console.Write(command(line));
	}

	/// <summary>Starts the game afresh: the prefabs, the server and scene 0.</summary>
	public static void start(bool _gui)
	{
		gui = _gui;
		Host.reset();
		if (server != null)
			server.stop();
		server = new LeaderboardServer();

		settings = new GameObject("__GAMESETTINGS");
		// The address ends in "/", so GameSettings can append paths such as "scores?..." directly.
		settings.AddComponent<GameSettings>().server = server.address;
		iab = new GameObject("IAB").AddComponent<IAB>();
		ads = new GameObject("CBUIManager").AddComponent<CBUIManager>();
		enemy = prefab("enemy", 10);
		enemy.AddComponent<Enemy>();
		powerUps = new List<PowerUp>();
		foreach (string name in new[] { "rocketPowerUp", "shieldPowerUp", "slowPowerUp" })
		{
			// Layers follow list order: rocketPowerUp gets 14, shieldPowerUp 15 and slowPowerUp
			// 16.
			PowerUp p = prefab(name, 14 + powerUps.Count).AddComponent<PowerUp>();
			p.child = child(p.transform, "model").gameObject;
			powerUps.Add(p);
		}
		rocket = new GameObject("rocket");
		rocket.tag = "spells";
		popup = new GameObject("pointsTextPopup");
		popup.AddComponent<PointsTextPopup>();
		popup.AddComponent<tk2dTextMesh>();
		foreach (GameObject g in new[] { settings, iab.gameObject, ads.gameObject, enemy, rocket, popup })
			Host.asset(g);
		powerUps.ForEach(p => Host.asset(p.gameObject));

		// Assigned before the first load so that loading scene 0 has build to call.
		Host.buildScene = build;
		Host.load(0);
		Host.frame();
	}

	static GameObject prefab(string name, int layer)
	{
		GameObject g = new GameObject(name);
		g.layer = layer;
		g.AddComponent<Collider>();
		return g;
	}

	static Transform child(Transform parent, string name)
	{
		Transform t = new GameObject(name).transform;
		t.parent = parent;
		return t;
	}

	/// <summary>A panel under parent, named after owner's field and set in it; panels start hidden.</summary>
	static Transform panel(object owner, string field, Transform parent)
	{
		Transform t = child(parent, field);
		t.gameObject.SetActive(false);
		// Needs a public instance field of that name that can hold a Transform. The panel is
		// hidden before it is handed over.
		owner.GetType().GetField(field).SetValue(owner, t);
		return t;
	}

	/// <summary>A widget under parent, named after owner's field and set in it; widgets start shown.</summary>
	static Transform widget<T>(object owner, string field, Transform parent) where T : Component, new()
	{
		T c = child(parent, field).gameObject.AddComponent<T>();
		// The field must accept a T. Unlike a panel, the widget's object stays active.
		owner.GetType().GetField(field).SetValue(owner, c);
		return c.transform;
	}

	static T add<T>(string name) where T : Component, new()
	{
		return new GameObject(name).AddComponent<T>();
	}

	static void build(int scene)
	{
		// A new UI root per scene. Scenes above 0 are races, and the scene number is the level.
		ui = new GameObject("UI").transform;
		if (scene > 0)
			race(scene);
		else if (gui)
			menu();
		else
			menu2();
	}

	static void menu()
	{
		Menu m = add<Menu>("Menu");
		main = m.gameObject;
		m.gameSettings = settings;
		// Fills all 53 custom styles so that no index Menu reads is null.
		m.skin = new GUISkin { customStyles = new GUIStyle[53] };
		for (int n = 0; n < m.skin.customStyles.Length; n++)
			m.skin.customStyles[n] = new GUIStyle();
		m.optionsOnTex = new Texture2D { name = "optionsOnTex" };
		m.optionsOffTex = new Texture2D { name = "optionsOffTex" };
	}

	static void menu2()
	{
		Menu2 m = add<Menu2>("Menu2");
		main = m.gameObject;
		m.gameSettings = settings;
		m.iab = iab;
		m.chartboost = ads;
		Transform main2 = panel(m, "transMain", ui);
		// Nested panels show only while their parent is active too, because show tests
		// activeInHierarchy.
		panel(m, "transContactingStore", main2);
		panel(m, "transRemoveAds", main2);
		panel(m, "transSelectTrack", ui);
		Transform instructions = panel(m, "transInstructions", ui);
		panel(m, "transInstructionsGyro", instructions);
		panel(m, "transInstructionsNOGyro", instructions);
		Transform options = panel(m, "transOptions", ui);
		widget<tk2dUIToggleButton>(m, "UISound", options);
		widget<tk2dUIToggleButton>(m, "UIInstructions", options);
		widget<tk2dUIToggleButton>(m, "UIGyroscope", options);
		widget<tk2dUITextInput>(m, "promoInputText", options);
		panel(m, "transPromoSucces", options);
		Transform boards = panel(m, "transLeaderboards", ui);
		widget<tk2dTextMesh>(m, "textLeaderboardCurrentLevel", boards);
		// These two go through panel, so Menu2's fields of these names hold a Transform and start
		// hidden.
		panel(m, "textLeaderboardTrack1", boards);
		panel(m, "textLeaderboardTrack2", boards);
		Transform online = panel(m, "transLeaderboardsONLINE", boards);
		widget<tk2dTextMesh>(m, "textLeaderboardONLINE", widget<tk2dUIScrollableArea>(m, "scrollAreaLeaderboardONLINE", online));
		widget<tk2dTextMesh>(m, "textLeaderboardLOCAL", panel(m, "transLeaderboardsLOCAL", boards));
		panel(m, "transLoading", ui);
	}

	static void race(int level)
	{
		Track t = add<Track>("Track");
		t.level = level;
		t.subLevels = 3;
		t.segments = 100;
		t.amountEnemies = 8;
		t.enemy = enemy.GetComponent<Enemy>();
		t.PowerUps = powerUps;
		t.spawnedPowerups = new List<PowerUp>();
		t.spawnedStars = new List<GameObject>();
		t.easyEnemies = new List<Enemy>();
		t.midEnemies = new List<Enemy>();
		t.hardEnemies = new List<Enemy>();
		t.trackModel = new GameObject("trackModel").transform;
		t.starModel = new GameObject("starModel").transform;
		// With subLevels 3 this makes track0 to track2 under trackModel, and stars0 to stars2 on
		// layer 13 under starModel.
		for (int n = 0; n < t.subLevels; n++)
		{
			child(t.trackModel, "track" + n);
			child(t.starModel, "stars" + n).gameObject.layer = 13;
		}

		AudioManager a = add<AudioManager>("AudioManager");
		a.music = a.gameObject.AddComponent<AudioSource>();
		a.effects = a.gameObject.AddComponent<AudioSource>();
		a.shield = a.gameObject.AddComponent<AudioSource>();
		// Each public AudioClip field gets a clip named after it; for example, backGroundMusic
		// gets a clip named "backGroundMusic".
		foreach (FieldInfo f in typeof(AudioManager).GetFields())
			if (f.FieldType == typeof(AudioClip))
				f.SetValue(a, new AudioClip { name = f.Name });

		GameObject camera = new GameObject("Main Camera");
		// The tag is what lets Camera.mainCamera find this camera.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.AddComponent<RotatingCamera>();

		Player p = add<Player>("Player");
		main = p.gameObject;
		p.defaultSpeed = 40f;
		p.turnSpeed = 90f;
		p.fireProjectile = rocket;
		p.pointsTextPopup = popup.GetComponent<PointsTextPopup>();
		p.highScores = new List<int>();
		p.cameraTarget = new GameObject("cameraTarget").transform;
		p.countDownObject = new GameObject("countDownObject").transform;
		p.speedFlashes = add<ParticleEmitter>("speedFlashes");
		p.iShip = add<InterpolateShip>("ship");
		ship = p.iShip.gameObject;
		p.shieldGameObject = child(ship.transform, "shield").gameObject;
		p.shieldParticle1 = child(ship.transform, "shieldParticle1").gameObject;
		p.shieldParticle2 = child(ship.transform, "shieldParticle2").gameObject;
		p.comboGameObject = new GameObject("comboGameObject").transform;
		child(p.comboGameObject, "comboParticles");
		// The shield, both shield particles and comboParticles all start inactive.
		foreach (GameObject g in new[] { p.shieldGameObject, p.shieldParticle1, p.shieldParticle2, p.comboGameObject.GetChild(0).gameObject })
			g.SetActive(false);

		panel(p, "transTaptoStart", ui);
		panel(p, "transPause", ui);
		Transform countdown = panel(p, "transCountdown", ui);
		p.transCountdownNumbers = new Transform[4];
		for (int n = 0; n < 4; n++)
		{
			// Index 0 to 3 are named "3", "2", "1" and "GO", and all start hidden.
			p.transCountdownNumbers[n] = child(countdown, n < 3 ? (3 - n).ToString() : "GO");
			p.transCountdownNumbers[n].gameObject.SetActive(false);
		}
		widget<tk2dTextMesh>(p, "textPoints", panel(p, "transPoints", ui));
		panel(p, "transHighscore", ui);
		panel(p, "transCombo", ui);
		widget<tk2dTextMesh>(p, "textPointsMenu", panel(p, "transDead", ui));
		widget<tk2dTextMesh>(p, "textLeaderboardLOCAL", panel(p, "transDeadLocal", ui));
		widget<tk2dTextMesh>(p, "textLeaderboardONLINE", panel(p, "transDeadOnline", ui));
		Transform submit = panel(p, "transDeadSubmit", ui);
		widget<tk2dTextMesh>(p, "textPointsMenu2", submit);
		widget<tk2dUITextInput>(p, "inputName", submit);
		widget<tk2dTextMesh>(p, "textStatusMSG", panel(p, "transDeadStatusMsg", ui));
	}

	static void frames(float seconds)
	{
		// Rounds seconds times 60, so "wait 1.5" runs 90 frames. It stops early once quit is set.
		for (int n = 0; n < Math.Round(seconds * 60) && !Host.quit; n++)
			Host.frame();
	}

	/// <summary>Carries out one command; returns what it prints.</summary>
	public static string command(string line)
	{
		// Words are split on single spaces. Numbers parse in the invariant culture, and a word
		// that is not a number leaves 0.
		string[] w = line.Trim().Split(' ');
		float[] f = new float[w.Length];
		for (int n = 1; n < w.Length; n++)
			float.TryParse(w[n], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out f[n]);
		switch (w[0])
		{
			case "wait":
				frames(f[1]);
				break;
			case "tap":
				GameObject g = GameObject.Find(w[1]);
				// An object with a toggle is flipped, as in "tap UISound". Any other word is sent
				// as a message to the scene's main object.
				tk2dUIToggleButton toggle = g ? g.GetComponent<tk2dUIToggleButton>() : null;
				if (toggle)
					toggle.IsOn = !toggle.IsOn;
				else
					main.SendMessage(w[1]);
				break;
			case "type":
				// The text after "type " goes to the first active text input. "type" alone clears
				// it.
				Host.objects.Find(o => o.activeInHierarchy && o.GetComponent<tk2dUITextInput>()).GetComponent<tk2dUITextInput>().Text = line.Trim().Length > 4 ? line.Trim().Substring(5) : "";
				break;
			case "click":
				Host.click(f[1], f[2]);
				break;
			case "hold":
				// Presses at the point, runs f[3] seconds of frames, then releases.
				Host.press(new Vector2(f[1], f[2]));
				frames(f[3]);
				Host.press(null);
				break;
			case "tilt":
				// Only the x of the acceleration is set; y and z become 0.
				Input.acceleration = new Vector3(f[1], 0, 0);
				break;
			case "back":
				// The flag answers GetKeyDown for any key. A frame runs so the scene can react.
				Input.escape = true;
				Host.frame();
				break;
			case "hit":
				// A throwaway collider on the given layer is handed to the ship's trigger. For
				// example, "hit 14" touches as the rocketPowerUp layer does.
				GameObject touched = new GameObject("layer " + w[1]);
				touched.layer = (int)f[1];
				ship.SendMessage("OnTriggerEnter", touched.AddComponent<Collider>());
				Object.Destroy(touched);
				break;
			case "show":
				return show();
			default:
				return "unknown command: " + line + "\n";
		}
		return string.Empty;
	}

	/// <summary>The scene, each shown panel and widget (indented under its parent), the OnGUI controls drawn, and the race.</summary>
	public static string show()
	{
		StringBuilder s = new StringBuilder("scene " + Application.loadedLevel + "\n");
		foreach (GameObject g in Host.objects)
		{
			int depth = 0;
			Transform root = g.transform;
			// depth counts the ancestors, and root ends at the topmost one.
			for (; root.parent != null; root = root.parent)
				depth++;
			// Text comes from a text mesh's shown text, a toggle's on/off or an input's Text.
			// Anything else gives null.
			string text = g.GetComponent<tk2dTextMesh>() ? g.GetComponent<tk2dTextMesh>().shown
				: g.GetComponent<tk2dUIToggleButton>() ? (g.GetComponent<tk2dUIToggleButton>().IsOn ? "on" : "off")
				: g.GetComponent<tk2dUITextInput>() ? g.GetComponent<tk2dUITextInput>().Text : null;
			// Listed only while active, and only if it is under UI (but not UI itself) or has
			// text. A direct child of UI gets no indent, and each deeper level adds two spaces.
			if (g.activeInHierarchy && (root == ui && g != ui.gameObject || text != null))
				s.Append(new string(' ', 2 * Math.Max(depth - 1, 0)) + g.name + (text == null ? "" : ": " + text.Replace("\n", " | ")) + "\n");
		}
		foreach (string d in GUI.drawn)
			s.Append(d + "\n");
		// The race line is added only while Player.i tests true.
		if (Player.i)
			s.Append("player " + Player.i.currentState + " score " + (int)Player.i.totalPoints + " sub-level " + Track.i.currentSubLevel + "\n");
		return s.ToString();
	}
}
