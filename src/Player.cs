/*
 * Moves one ship along a sequence of track lines, with points and a menu flow around each run.
 * Every frame the chosen input handler changes a roll angle, and while racing the ship advances by
 * speed along the current line. Passing the line's length banks that length as points and moves on
 * to the next line. A state value decides which UI transforms are visible and what Time.timeScale
 * is, and changeState stores the previous state so pause can return to it. Collisions are sorted
 * by layer into coroutines for stars, shields, slowdown and projectiles. On death the score goes
 * to GameSettings for the local and online leaderboards, with repeating invokes refreshing the
 * text until a button cancels them.
 */
using System.Collections.Generic;
using UnityEngine;

public class Player : MonoBehaviour {
	/// <summary>
	/// Set in Start; hit() and other scripts reach the ship through this static reference.
	/// </summary>
	public static Player i;

	public enum State {
		TAPTOSTART,
		COUNTDOWN,
		RACE,
		DEAD,
		PAUSE
	}

    public State currentState;
    /// <summary>
    /// Restored by back() and onClickPauseCancel when leaving PAUSE.
    /// </summary>
    public State previousState;

	private Transform trans;

    public float elapsedTime = 0f;
	public float rotation = 0f;
	public float speed;
	public float defaultSpeed;
	/// <summary>
	/// Measured along the current track line only; reachedCheckpoint resets it to zero and moves
	/// the line's length into points.
	/// </summary>
	public float distance = 0f;

	public float turnSpeed;
	public int enemiesHit;
	public GameObject fireProjectile;
    public int checkpointReached;

    public int currentStarsCollected;
    public int starsSinceCombo;

    /// <summary>
    /// -1 means no ranking yet. It is set on death from GameSettings, and 0 opens the name-submit
    /// panel.
    /// </summary>
    public int numberInRanking = -1;
    /// <summary>
    /// -2 marks that no countdown digit is active. The countdown sets it to 3, 2, 1 and then 4 for
    /// GO.
    /// </summary>
    public int countDownNumber = -2;
    public string countDownString;

	public Transform cameraTarget;
    public float points;
    public float totalPoints;
    public List<int[]> highScoreDigits;

    public bool _isShielded;
    /// <summary>
    /// Counter for shield pickups, so only the newest shield coroutine may switch the shield off.
    /// </summary>
    private int amountShielded;
    public GameObject shieldGameObject;
    public GameObject shieldParticle1;
    public GameObject shieldParticle2;

    private int amountSlowed;
    public bool _slowed;
    public bool _shooting;

    public delegate void HandleUserInput();
    /// <summary>
    /// Assigned once in Start from the accelerometer setting and then called every frame from
    /// Update.
    /// </summary>
    public HandleUserInput handleUserInput;
    public InterpolateShip iShip;
    public Rect countDownRect;
    public Transform countDownObject;

    private float accel;

    public ParticleEmitter speedFlashes;
    public List<int> highScores;
    public string highscoreString = "retrieving...";
    public GameObject textPopup;
    public PointsTextPopup pointsTextPopup;
    public Transform comboGameObject;
    public AudioClip beepStart;

    public int checkpointNR;

    public Transform transPoints;
    public Transform transTaptoStart;
    public Transform transPause;
    public Transform transCountdown;
    public Transform[] transCountdownNumbers;
    public Transform transDead;
    public Transform transDeadLocal;
    public Transform transDeadOnline;
    public tk2dTextMesh textLeaderboardLOCAL;
    public tk2dTextMesh textLeaderboardONLINE;
    public tk2dTextMesh textPoints;
    public tk2dTextMesh textPointsMenu;
    public tk2dTextMesh textPointsMenu2;
    public Transform transHighscore;
    public Transform transCombo;
    public Transform transDeadSubmit;
    public Transform transDeadStatusMsg;
    public tk2dUITextInput inputName;
    public tk2dTextMesh textStatusMSG;
    /// <summary>
    /// Counter for star hits, used by hitStar to count several hits within 0.05 s as one.
    /// </summary>
    public int amountStarred;

    public int timesHitTrack;

    /// <summary>
    /// Pool of 25 score popups, filled in Start and reused by hitStar instead of creating new ones.
    /// </summary>
    private List<PointsTextPopup> textPopupList = new List<PointsTextPopup>();

	// Use this for initialization
	private void Start() {
		// Assigned before anything else so that code run from here on can already reach the
		// instance through Player.i.
		i = this;
		setStartVars();
		setHandleUserInputState();

		// Runs after setStartVars so the ship is already placed behind the tap-to-start screen.
		changeState(State.TAPTOSTART);

		AudioManager.i.setBackGroundMusic();
		AudioManager.i.playBackGroundMusic();

        // If all 25 popups are active at once, hitStar shows no popup for that star.
        for (int i = 0; i < 25; i++) {
            textPopupList.Add((PointsTextPopup)Instantiate(pointsTextPopup, Vector3.zero, Quaternion.identity));
        }
	}

	/// <summary>
	/// Puts the ship at the start of track 0, faces it 20 units along the current line, then moves
	/// the camera and its target to match.
	/// </summary>
	public void setStartVars() {
		trans = transform;
        trans.position = Track.i.getStartPosition(0);
        setStartRotation();

		iShip.setCameraPositionWithoutLERP();
		setCameraTargetPosition();
	}

	// Update is called once per frame
	private void Update() {
        // Runs in every state, so Escape is still read while paused. Update keeps running when
        // timeScale is 0.
        handleUserInput();

        // Speed is 0 after respawn until startRace runs, so nothing moves during the countdown.
        if(currentState == State.RACE && speed > 0){
            elapsedTime += Time.deltaTime;

            // Example: 200 banked from one checkpoint plus 50 from stars, at distance 30, gives
            // totalPoints 280.
            totalPoints = points + distance;
            setRotation();
            setPosition();
            setCameraTargetPosition();
            checkIfNewHighscore();

            setPointsText();
        }
	}


    private void handleUserInputTOUCH() {
        if (currentState == State.RACE && Input.GetButton("Fire1")) {
            // Touching the left half of the screen raises rotation and touching the right half
            // lowers it, at turnSpeed per second.
            if (Input.mousePosition.x < Screen.width * 0.5f) {
                rotation += Time.smoothDeltaTime * turnSpeed;
            } else {
                rotation -= Time.smoothDeltaTime * turnSpeed;
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            back();
        }
    }

    private void handleUserInputACCEL() {
        if (currentState == State.RACE) {
            // Tilt is clamped to ±0.25 and then scaled to ±0.95. The minus sign makes tilting
            // right lower rotation, as touching the right half does.
            accel = Mathf.Clamp(Input.acceleration.x, -0.25f, 0.25f)*3.8f;
            rotation += Time.smoothDeltaTime * turnSpeed * -accel;
        }

        if (Input.GetKeyDown(KeyCode.Escape)) {
            back();
        }
    }

    private void setHandleUserInputState() {
        if (GameSettings.i.accelometer) {
            handleUserInput = handleUserInputACCEL;
        } else {
            handleUserInput = handleUserInputTOUCH;
        }
    }

    private void setStartRotation() {
        // Aims at the point 20 units along the current line from the start position.
        Vector3 target = Vector.GetLinePoint3D(Track.i.getCurrentTrackLine(), 20f);
        trans.rotation = Quaternion.LookRotation(target - trans.position);
    }

    private void setRotation() {
        // Looks ahead by 40 frames of travel. Example: speed 10 and smoothDeltaTime 0.02 put the
        // look point 8 units past distance.
        Vector3 target = Vector.GetLinePoint3D(Track.i.getCurrentTrackLine(), distance + (Time.smoothDeltaTime * speed) * 40f);
        Quaternion lookAt = Quaternion.LookRotation(target - trans.position);

        // The roll is applied about the local forward axis on top of the look-at rotation.
        Quaternion rotX = Quaternion.Euler(0, 0, rotation);
        // Lerping by smoothDeltaTime times 6 makes turns and roll ease in over several frames
        // instead of snapping.
        trans.rotation = Quaternion.Lerp(trans.rotation, lookAt * rotX, Time.smoothDeltaTime * 6f);
    }

    private void setPosition() {
        // Distance grows before the position is read, so the ship sits exactly on the line at the
        // new distance.
        distance += Time.smoothDeltaTime * speed;
        Vector3 position = Vector.GetLinePoint3D(Track.i.getCurrentTrackLine(), distance);
        trans.position = position;

        // Any distance past the line's end is dropped, because reachedCheckpoint sets distance
        // back to 0.
        if (distance > Track.i.getCurrentTrackLength()) {
            reachedCheckpoint();
        }
    }

    private void setCameraTargetPosition() {
        Vector3 position;
        // The camera target runs 21.75 units ahead and carries over onto the next line. Example:
        // length 100 and distance 90 give 111.75, which is 11.75 along the next line.
        float viewDistance = distance + 21.75f;
        if (viewDistance > Track.i.getCurrentTrackLength()){
            position = Vector.GetLinePoint3D(Track.i.getNextTrackLine(), viewDistance - Track.i.getCurrentTrackLength());
        } else {
            position = Vector.GetLinePoint3D(Track.i.getCurrentTrackLine(), viewDistance);
        }

        cameraTarget.position = position;
        cameraTarget.rotation = trans.rotation;
    }

    private void checkIfNewHighscore(){
        for (int i = 0; i < highScores.Count; i++) {
            // The beaten entry is removed from this run's copy so it is not announced again on
            // later frames. respawn reloads the list.
            if((int)totalPoints > highScores[i]){
                Debug.Log("new highscore!!");
                AudioManager.i.playHighScore();
                highScores.RemoveAt(i);
                StartCoroutine(showHighscorePopup());
            }
        }
    }

    private void clearPowerUps() {
        // Destroys every object tagged "spells" so pickups from the previous run are gone.
        GameObject[] powerups = GameObject.FindGameObjectsWithTag("spells");
        foreach (GameObject powerup in powerups) {
            Destroy(powerup);
        }
    }

    public void hitEnemy() {
        // While shielded, enemy hits are ignored completely, including enemiesHit.
        if (!_isShielded) {
            Debug.Log("Player hitted an Enemy!");
            enemiesHit++;

            if (currentState != State.DEAD) {
                changeState(State.DEAD);
            }
        }
    }

    /// <summary>
    /// Each hit raises the counter and waits 0.05 s, and only the coroutine whose value is still
    /// current scores. Example: hits at 0 s and 0.02 s make the counter 1 and then 2, so only the
    /// second one counts.
    /// </summary>
    public System.Collections.IEnumerator hitStar() {
        amountStarred++;
        int _amount = amountStarred;

        yield return new WaitForSeconds(0.05f);

        if (_amount == amountStarred) {
            AudioManager.i.playHitStar();

            currentStarsCollected++;
            starsSinceCombo++;

            points += 10;

            // Every 12th star adds 40 points and starts the combo display.
            if (currentStarsCollected % 12 == 0 && currentStarsCollected > 0) {
                // Resetting here makes the popup's count start again after each combo. The 12th
                // star is worth 10 + 40 = 50.
                starsSinceCombo = 0;
                points += 40;
                StartCoroutine(combo());
            }

            foreach (PointsTextPopup p in textPopupList) {
                // Takes the first inactive popup from the pool and shows it at a fixed screen
                // position with the stars counted since the last combo.
                if (!p.gameObject.activeInHierarchy) {
                    p.activate(new Vector3(600, 338, 0), starsSinceCombo);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Shows the combo banner and its children, shakes the banner for 3 s, and hides everything
    /// after 4 s through disableCombo.
    /// </summary>
    public System.Collections.IEnumerator combo() {
        AudioManager.i.playCombo();

        Utils.show(transCombo);
        iTween.ShakePosition(transCombo.gameObject, iTween.Hash("time", 3f, "x", 15f, "y", 15f));
        foreach (Transform child in comboGameObject) {
            child.gameObject.active = true;
        }

        yield return new WaitForSeconds(4f);

        disableCombo();
    }

    public void disableCombo() {
        Utils.hide(transCombo);
        foreach (Transform child in comboGameObject) {
            child.gameObject.active = false;
        }
    }

    /// <summary>
    /// A new pickup raises amountShielded, so an older coroutine that finishes its wait leaves the
    /// shield on. Example: pickups at 0 s and 2 s keep the shield on until 5.5 s.
    /// </summary>
    public System.Collections.IEnumerator shield() {
        Debug.Log("****************** SHIELDED!");
        StartCoroutine(AudioManager.i.playShielded());

        amountShielded++;
        int _amount = amountShielded;

        shieldGameObject.active = true;

        shieldParticle1.active = true;
        shieldParticle2.active = true;

        _isShielded = true;

        yield return new WaitForSeconds(3.5f);

        if (amountShielded == _amount) {
            shieldGameObject.active = false;

            shieldParticle1.active = false;
            shieldParticle2.active = false;

            _isShielded = false;
        }
    }

    public System.Collections.IEnumerator slowSpeed() {
        Debug.Log("****************** SLOWED!");

        // Ignored while already slowed. The current speed is saved, held at 7.2 for 3 s and then
        // put back.
        if (!_slowed) {
            _slowed = true;
            float cachedSpeed = speed;
            speed = 7.2f;

            yield return new WaitForSeconds(3f);

            speed = cachedSpeed;
            _slowed = false;
        }
    }

    public System.Collections.IEnumerator shootProjectile(int amount) {
        // Ignored while a volley is already firing. Each rocket after the first comes 0.8 s later,
        // and a turn outside RACE fires nothing and does not wait.
        if (!_shooting) {
            AudioManager.i.playPowerup();
            _shooting = true;

            for (int i = 0; i < amount; i++) {
                if (currentState == State.RACE) {
                    AudioManager.i.playRocketLaunch();
                    Instantiate(fireProjectile, trans.position, trans.rotation);

                    yield return new WaitForSeconds(0.8f);
                }
            }

            _shooting = false;
        }
    }

    /// <summary>
    /// Banks the finished line's length into points so totalPoints does not fall when distance
    /// resets. The track index advances before the new start position is read.
    /// </summary>
    private void reachedCheckpoint(){
        checkpointReached++;
        points += Track.i.getCurrentTrackLength();
        distance = 0;
        Track.i.setCurrentTrackIncrease();
        trans.position = Track.i.getCurrentStartPosition();
    }

    /// <summary>
    /// Resets every per-run value, puts the ship back at the start and runs the countdown, which
    /// finally starts the race.
    /// </summary>
    private void respawn(int _sublevel) {
        checkpointReached = 0;
        Track.i.resetCurrentSubLevel();
        clearPowerUps();

        totalPoints = 0;
        speed = 0;
        distance = 0;
        elapsedTime = 0;
        points = 0;
        rotation = 0;
        numberInRanking = -1;
        currentStarsCollected = 0;
        starsSinceCombo = 0;

        disableCombo();

        setStartVars();

        // Reloaded every run because checkIfNewHighscore removes entries during play.
        highScores = GameSettings.i.getHighScoresTop1();
        RotatingCamera.i.cameraFade();

        StartCoroutine(startCountdown());
    }

    /// <summary>
    /// Setting speed here is what lets Update move the ship, since the race branch needs speed
    /// above 0.
    /// </summary>
    private void startRace() {
        changeState(State.RACE);
        speed = defaultSpeed;
        speedFlashes.emit = true;
    }

    /// <summary>
    /// One silent second, then 3, 2 and 1 a second apart, then GO, which starts the race and is
    /// hidden 0.75 s later. transCountdownNumbers needs at least four entries.
    /// </summary>
    private System.Collections.IEnumerator startCountdown() {
        StartCoroutine(RotatingCamera.i.restart());
        countDownNumber = -2;
        changeState(State.COUNTDOWN);

        yield return new WaitForSeconds(1f);

        AudioManager.i.playBeep();
        Utils.show(transCountdownNumbers[0]);
        iTween.ShakePosition(transCountdown.gameObject, iTween.Hash("time", 0.7f, "x", 13f, "y", 13f, "z", 0f));
        countDownString = ">>> 3! <<<";
        countDownNumber = 3;
        iTween.ShakePosition(countDownObject.gameObject, iTween.Hash("time", 0.7f, "x", 13f, "y", 13f, "z", 0f));
        iTween.ShakePosition(Camera.mainCamera.gameObject, new Vector3(0.02f, 0.02f, 0.02f), 0.7f);

        yield return new WaitForSeconds(1f);

        Utils.hide(transCountdownNumbers[0]);
        Utils.show(transCountdownNumbers[1]);
        iTween.ShakePosition(transCountdown.gameObject, iTween.Hash("time", 0.7f, "x", 13f, "y", 13f, "z", 0f));

        AudioManager.i.playBeep();
        iTween.ShakePosition(countDownObject.gameObject, iTween.Hash("time", 0.7f, "x", 13f, "y", 13f, "z", 0f));
        iTween.ShakePosition(Camera.mainCamera.gameObject, new Vector3(0.02f, 0.02f, 0.02f), 0.7f);

        countDownNumber = 2;
        countDownString = ">>> 2! <<<";

        yield return new WaitForSeconds(1f);

        Utils.hide(transCountdownNumbers[1]);
        Utils.show(transCountdownNumbers[2]);
        iTween.ShakePosition(transCountdown.gameObject, iTween.Hash("time", 0.7f, "x", 13f, "y", 13f, "z", 0f));

        AudioManager.i.playBeep();
        iTween.ShakePosition(countDownObject.gameObject, iTween.Hash("time", 0.7f, "x", 13f, "y", 13f, "z", 0f));
        iTween.ShakePosition(Camera.mainCamera.gameObject, new Vector3(0.02f, 0.02f, 0.02f), 0.7f);

        countDownNumber = 1;
        countDownString = ">>> 1! <<<";

        yield return new WaitForSeconds(1f);

        Utils.hide(transCountdownNumbers[2]);
        Utils.show(transCountdownNumbers[3]);
        iTween.ShakePosition(transCountdown.gameObject, iTween.Hash("time", 0.7f, "x", 13f, "y", 13f, "z", 0f));

        AudioManager.i.playBeep2();
        iTween.ShakePosition(countDownObject.gameObject, iTween.Hash("time", 0.7f, "x", 13f, "y", 13f, "z", 0f));

        countDownNumber = 4;
        countDownString = ">>> GO GO GO! <<<";
        startRace();

        yield return new WaitForSeconds(0.75f);

        Utils.hide(transCountdownNumbers[3]);

        countDownNumber = -2;
        countDownString = string.Empty;
    }

    /// <summary>
    /// Each target state shows and hides its own panels and sets timeScale. previousState is
    /// updated even when the state does not change.
    /// </summary>
    private void changeState(State _state) {
        if (_state == State.TAPTOSTART) {
            Utils.hide(transPoints);
            Utils.hide(transPause);
            Utils.show(transTaptoStart);

            speedFlashes.emit = false;

            Time.timeScale = 1f;
        }

        if (_state == State.PAUSE) {
            // A timeScale of 0 stops movement and pauses every WaitForSeconds coroutine until
            // another state sets it back to 1.
            Time.timeScale = 0f;
            Utils.hide(transTaptoStart);
            Utils.hide(transCountdown);
            Utils.show(transPause);
            AudioManager.i.pauseBackGroundMusic();
        }

        if (_state == State.RACE) {
            Utils.show(transPoints);
            Utils.hide(transPause);
            Time.timeScale = 1f;
        }

        if (_state == State.COUNTDOWN) {
            Utils.hide(transPoints);
            Utils.hide(transDead);
            Utils.hide(transDeadLocal);
            Utils.hide(transDeadOnline);
            Utils.hide(transPause);
            Utils.hide(transTaptoStart);
            Utils.show(transCountdown);
            Time.timeScale = 1f;
        }

        if (_state == State.DEAD) {
            // The death handling runs only on the first switch into DEAD, so the score is recorded
            // once per run.
            if (currentState != State.DEAD) {
                GameSettings.i.addUserPlayedToDB();

                AudioManager.i.playDeath();
                // The ranking is taken before addScoreLocal records this score.
                numberInRanking = GameSettings.i.checkIfNewHighScore((int)totalPoints);

                textPointsMenu.text = "SCORE: " + (int)totalPoints;
                textPointsMenu.Commit();

                GameSettings.i.addScoreLocal((int)totalPoints);
                highscoreString = GameSettings.i.getHighScoresLocalString();
                textLeaderboardLOCAL.text = highscoreString;
                textLeaderboardLOCAL.Commit();

                // Refreshes the online leaderboard text every 0.25 s until TryAgain or Exit
                // cancels it.
                InvokeRepeating("setLeaderboardOnlineText", 0.01f, 0.25f);

                if(CBUIManager.i && !IAB.i.isTrackPurchased() && !GameSettings.i.isPromoUnlocked){
                    CBUIManager.i.showAd();
                }

                Utils.hide(transCombo);
                Utils.hide(transHighscore);
                Utils.hide(transPoints);

                // Rank 0 opens the name-submit panel. Any other rank shows the death panels and
                // requests the online board.
                if (numberInRanking == 0) {
                    textPointsMenu2.text = "NEW HIGHSCORE: " + (int) totalPoints;
                    textPointsMenu2.Commit();
                    Utils.show(transDeadSubmit);
                } else {
                    Utils.show(transDead);
                    Utils.show(transDeadLocal);
                    GameSettings.i.getOnlineLeaderBoard(0);
                }
            }
        }

        previousState = currentState;
        currentState = _state;
    }

    /// <summary>
    /// TAPTOSTART, COUNTDOWN and RACE pause. PAUSE resumes the music and returns to the stored
    /// state, and DEAD ignores the key.
    /// </summary>
    private void back() {
        Debug.Log("****** BACK PRESSED");
        if (currentState == State.TAPTOSTART) {
            changeState(State.PAUSE);
            return;
        }

        if (currentState == State.COUNTDOWN) {
            changeState(State.PAUSE);
            return;
        }

        if (currentState == State.RACE) {
            changeState(State.PAUSE);
            return;
        }

        if (currentState == State.PAUSE) {
            AudioManager.i.playBackGroundMusic();
            changeState(previousState);
            return;
        }
    }

    private void loadMenu() {
        // Resets timeScale because the exit may come from PAUSE, where it is 0.
        Time.timeScale = 1f;
        Application.LoadLevel(0);
    }

    public void hit(Collider col) {
        // A layer 9 hit only increases timesHitTrack and still goes on to the layer dispatch
        // below.
        if (col.gameObject.layer == 9) {
            timesHitTrack++;
            Debug.Log("HIT TRACK");
        }

        if (col.gameObject.layer == 10) {
            i.hitEnemy();
        } else if (col.gameObject.layer == 13) {
            StartCoroutine(i.hitStar());
        } else if (col.gameObject.layer == 14) {
            StartCoroutine(i.shootProjectile(3));
        } else if (col.gameObject.layer == 15) {
            StartCoroutine(i.shield());
        } else if (col.gameObject.layer == 16) {
            StartCoroutine(i.slowSpeed());
        }
    }

    #region callbacks
    void onClickTap2Start() {
        // Nothing happens until Track reports it is ready.
        if(Track.i._ready)
            respawn(0);
    }

    void showCountdown() {
    }

    void onClickPauseExit() {
        loadMenu();
    }

    void onClickPauseCancel() {
        AudioManager.i.playBackGroundMusic();
        changeState(previousState);
    }

    void onClickDeadTryAgain() {
        // The repeating leaderboard refresh is cancelled before a new run starts.
        CancelInvoke("setLeaderboardOnlineText");
        respawn(0);
    }

    void onClickDeadExit() {
        CancelInvoke("setLeaderboardOnlineText");
        loadMenu();
    }

    void onClickDeadLeaderboardOnline() {
        // The online view cannot be opened while CBUIManager reports an ad on screen.
        if (CBUIManager.i && CBUIManager.i.adIsShowing())
            return;

        Utils.hide(transDeadLocal);
        Utils.show(transDeadOnline);
    }

    void onClickDeadLeaderboardLocal() {
        Utils.hide(transDeadOnline);
        Utils.show(transDeadLocal);
    }

    void setLeaderboardOnlineText() {
        textLeaderboardONLINE.text = GameSettings.i.getOnlineScoreboardMSG();
        textLeaderboardONLINE.Commit();
    }

    void setPointsText() {
        textPoints.text = ((int)totalPoints).ToString();
        textPoints.Commit();
    }

    /// <summary>
    /// Shows the highscore banner with a 0.9 s shake and hides it once the shake ends.
    /// </summary>
    private System.Collections.IEnumerator showHighscorePopup() {
        Utils.show(transHighscore);
        iTween.ShakePosition(transHighscore.gameObject, iTween.Hash("time", 0.9f, "x", 10f, "y", 10f));
        yield return new WaitForSeconds(0.9f);
        Utils.hide(transHighscore);
                
    }

    void onClickDeadSubmitOK() {
        // An empty name or one under 3 characters sets an error message. Example: "Al" has length
        // 2, so it fails. A valid name is saved as the user ID and the score is sent online.
        if (inputName.Text != string.Empty) {
            if (inputName.Text.Length < 3) {
                Debug.Log("You need a longer name..." + inputName.Text.Length);
                GameSettings.i.setStatusMSG("You need a longer name (atleast 3characters)");
                GameSettings.i.setMSGstate(GameSettings.MessageState.ERROR);
            } else {
                GameSettings.i.setMSGstate(GameSettings.MessageState.RETRIEVING);
                GameSettings.i.setSavedUSERID(inputName.Text);
                GameSettings.i.addScoreOnline((int)totalPoints);
            }
        } else {
            Debug.Log("You need to enter a name.." + inputName.Text);
            GameSettings.i.setStatusMSG("You need to enter a name..");
            GameSettings.i.setMSGstate(GameSettings.MessageState.ERROR);
        }

        setStatusMSG();
        // The status text is written once right away and then every 0.25 s until
        // onClickDeadStatusMSG cancels the refresh.
        InvokeRepeating("setStatusMSG", 0.01f, 0.25f);

        Utils.hide(transDeadSubmit);
        Utils.show(transDeadStatusMsg);
    }

    void onClickDeadSubmitSKIP() {
        GameSettings.i.getOnlineLeaderBoard(0);
        Utils.hide(transDeadSubmit);
        Utils.show(transDead);
        Utils.show(transDeadLocal);
    }

    /// <summary>
    /// On ERROR, returns to the submit panel. On SUCCES, shows the online leaderboard. In any other
    /// message state, a tap leaves the status panel as it is.
    /// </summary>
    void onClickDeadStatusMSG() {
        if (GameSettings.i.isMSGstate(GameSettings.MessageState.ERROR)) {
            CancelInvoke("setStatusMSG");
            Utils.hide(transDeadStatusMsg);
            Utils.show(transDeadSubmit);
        }

        if (GameSettings.i.isMSGstate(GameSettings.MessageState.SUCCES)) {
            CancelInvoke("setStatusMSG");
            GameSettings.i.getOnlineLeaderBoard(0);
            Utils.hide(transDeadStatusMsg);
            Utils.hide(transDeadSubmit);
            Utils.show(transDead);
            Utils.show(transDeadOnline);
        }
    }

    void setStatusMSG() {
        textStatusMSG.text = GameSettings.i.getStatusMSG();
        textStatusMSG.Commit();
    }
    #endregion
}
