/*
 * Builds a looping track from text resources, one per sub-level, turning each point list into a
 * spline line and placing power-ups and enemies along it. Awake sizes the per-sub-level arrays,
 * then a coroutine parses one sub-level per frame, stores its length and start point, spawns
 * objects on it and finally unlocks the first enemy tier. setCurrentTrackIncrease steps through
 * the sub-levels, wrapping to 0 and unlocking the next tier on each lap, while enableTrackModels
 * keeps only the track and star children around the current sub-level active.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

public class Track : MonoBehaviour {

	public static Track i;
	public Enemy enemy;
	public GameObject star;
	public int segments;
	public Material mat;

	VectorLine[] line;

	public int level;
	public int subLevels;
	public int currentSubLevel;

	/// <summary>
	/// Starts at -1 so the first enableEnemies call, made after parsing, lands on 0 and enables the
	/// easy tier.
	/// </summary>
	public int fullCircles = -1;

	float[] length;
	Vector3[] startPosition;
	public int amountEnemies;
	public List<PowerUp> PowerUps;
	public List<PowerUp> spawnedPowerups;
	public List<GameObject> spawnedStars;

	float totalLengthTrack;

	public List<Enemy> easyEnemies;
	public List<Enemy> midEnemies;
	public List<Enemy> hardEnemies;

	public bool _ready;

	public Transform trackModel;
	public Transform starModel;

	void Awake(){
		i = this;

		// Must run before parseFBX, which writes into the arrays sized here by subLevels.
		setStartVars ();

		StartCoroutine (parseFBX());
	}

	IEnumerator parseFBX(){
	
		for(int h = 0;h<subLevels;h++){
			
			List<Vector3> points = new List<Vector3>();
			TextAsset subLevelText = (TextAsset)Resources.Load(level + "_" + (h+1), typeof(TextAsset));
			Debug.Log ("loaded: " + level + "_" + (h+1));

			// Skips the first occurrence of this property string and reads the line after the
			// second, taking its comma-separated values as the translation offset.
			int startTranslation = subLevelText.text.IndexOf("\"Lcl Translation\", \"Lcl Translation\", \"\", \"A\",");
			string subTranslate = subLevelText.text.Substring(startTranslation+46);
			startTranslation = subTranslate.IndexOf("\"Lcl Translation\", \"Lcl Translation\", \"\", \"A\",");
			subTranslate = subTranslate.Substring(startTranslation+46);
			int finishTranslation = subTranslate.IndexOf(System.Environment.NewLine);
			subTranslate = subTranslate.Remove(finishTranslation);
			string[] splitTrans = subTranslate.Split(","[0]);

			// Same two-step search for the second "a: " marker; the text up to the next closing
			// brace is read as one comma-separated list of numbers.
			int start = subLevelText.text.IndexOf("a: ");
			string sub = subLevelText.text.Substring(start+4);
			start = sub.IndexOf("a: ");
			sub = sub.Substring(start+3);
			int finish = sub.IndexOf("}");
			string subReal = sub.Remove(finish);
			string[] split = subReal.Split(","[0]);
			Vector3 offset = new Vector3(-System.Convert.ToSingle(splitTrans[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(splitTrans[1], CultureInfo.InvariantCulture), System.Convert.ToSingle(splitTrans[2], CultureInfo.InvariantCulture));
			// Each step of nine values yields one point from its first three: x negated, the third
			// value as y and the second negated as z, then shifted by the offset built the same
			// way.
			for(int i = 0;i<split.Length;i+=9){
				Vector3 _p = new Vector3(-System.Convert.ToSingle(split[i], CultureInfo.InvariantCulture), System.Convert.ToSingle(split[i+2], CultureInfo.InvariantCulture), -System.Convert.ToSingle(split[i+1], CultureInfo.InvariantCulture));
				points.Add(_p + offset);
			}

			line[h] = new VectorLine("Spline" + h, new Vector3[segments+1], mat, 4.0f, LineType.Continuous);				//en deze nemen we van list points weer terug

			Vector.MakeSplineInLine(line[h], points.ToArray(), segments, false);
			setTrackLength(h);

			totalLengthTrack += getTrackLength(h);

			setStartPosition(h);

			spawnEnemies (h, amountEnemies);
			// Yielding per sub-level spreads loading over frames; _ready is set only after the
			// loop, in enableEnemies.
			yield return new WaitForEndOfFrame();
		}

		enableEnemies();


		Debug.Log ("Total track length: "+totalLengthTrack);
	}

	void setStartVars(){
		line = new VectorLine[subLevels];
		length = new float[subLevels];
		startPosition = new Vector3[subLevels];
	}

	void setTrackLength(int _subLevel){
		length [_subLevel] = Vector.GetLineLength (line [_subLevel]);
		Debug.Log ("SubTrack " + _subLevel + " length: " + length[_subLevel]);
	}

	void setStartPosition(int _subLevel){
		startPosition[_subLevel] = Vector.GetLinePoint3D(line [_subLevel], 0);
	}

	public Vector3 getStartPosition(int _subLevel){
		return startPosition[_subLevel];
	}

	public Vector3 getCurrentStartPosition(){
		return startPosition [currentSubLevel];
	}

	public int getCurrentSubLevel(){
		return currentSubLevel;
	}

	public void resetCurrentSubLevel(){
		// The coroutine runs up to its first yield before returning here, so easy enemies are
		// re-enabled now and mid and hard ones a frame later.
		StartCoroutine (resetEnemies());
		currentSubLevel = 0;
		resetTrackModels ();
	}

	public float getTrackLength(int _subLevel){
		return length [_subLevel];
	}

	public float getCurrentTrackLength(){
		return length [currentSubLevel];
	}

	/// <summary>
	/// Passing the last sub-level wraps to 0 and counts a lap, which unlocks the next enemy tier.
	/// </summary>
	public void setCurrentTrackIncrease(){
		currentSubLevel ++;
		if (currentSubLevel >= subLevels) {
			currentSubLevel = 0;
			enableEnemies ();
		}
		enableTrackModels (currentSubLevel);
	}

	public VectorLine getCurrentTrackLine(){
		return line [currentSubLevel];
	}

	public VectorLine getNextTrackLine(){
		if (currentSubLevel + 1 >= subLevels) {
			return line [0];
		} else {
			return line [currentSubLevel + 1];
		}
	}


	public VectorLine getTrackLine(int _subLevel){
		return line [_subLevel];
	}


	void resetTrackModels(){
		// Hides every child except the first two and the last, the window enableTrackModels keeps
		// for sub-level 0.
		for(int i = 2;i<subLevels-1;i++){
			trackModel.GetChild (i).gameObject.active = false;
			starModel.GetChild (i).gameObject.active = false;
		}

		trackModel.GetChild (0).gameObject.active = true;
		trackModel.GetChild (1).gameObject.active = true;
		trackModel.GetChild (subLevels - 1).gameObject.active = true;

		starModel.GetChild (0).gameObject.active = true;
		starModel.GetChild (1).gameObject.active = true;
		starModel.GetChild (subLevels - 1).gameObject.active = true;
	}

	/// <summary>
	/// Keeps the previous, current and next children active and hides the one two steps back,
	/// wrapping at both ends; with 5 sub-levels, _nr 3 hides 1 and shows 2, 3 and 4, while _nr 0
	/// hides 3 and shows 4, 0 and 1.
	/// </summary>
	void enableTrackModels(int _nr){
		Debug.Log ("||||| enableTrackModels "+_nr);
		if(_nr == 0){
			trackModel.GetChild(subLevels -2).gameObject.active = false;
			trackModel.GetChild(subLevels -1).gameObject.active = true;
			starModel.GetChild(subLevels -2).gameObject.active = false;
			starModel.GetChild(subLevels -1).gameObject.active = true;
		}
		if(_nr == 1){
			trackModel.GetChild(subLevels -1).gameObject.active = false;
			trackModel.GetChild(_nr -1).gameObject.active = true;
			starModel.GetChild(subLevels -1).gameObject.active = false;
			starModel.GetChild(_nr -1).gameObject.active = true;
		}
		if(_nr > 1){
			trackModel.GetChild(_nr -2).gameObject.active = false;
			trackModel.GetChild(_nr -1).gameObject.active = true;
			starModel.GetChild(_nr -2).gameObject.active = false;
			starModel.GetChild(_nr -1).gameObject.active = true;
		}

		trackModel.GetChild (_nr).gameObject.active = true;
		starModel.GetChild (_nr).gameObject.active = true;

		if (_nr >= subLevels - 1) {
			trackModel.GetChild (0).gameObject.active = true;
			starModel.GetChild (0).gameObject.active = true;
		} else {
			trackModel.GetChild (_nr + 1).gameObject.active = true;
			starModel.GetChild (_nr + 1).gameObject.active = true;
		}




	}

	void spawnStars(int _subLevel, int amount){

	}

	void spawnEnemies(int _subLevel, int _amount){

		// With 10 enemies amount is 36 and wallFreq 6, so i 0, 6, ..., 30 give six power-ups and
		// the other 30 slots ten enemies per tier.
		int wallSpace = 6;
		float startOffset = 37.0f;	//afstand spawn vanaf start
		int amount = _amount * 3 + wallSpace;		//aantal spawns + wallSpace
		// Slots are spaced evenly from startOffset after the start, the last one at
		// part*(amount-1)+startOffset, short of startOffset before the end.
		float part = (getTrackLength (_subLevel) - startOffset*2) / amount;	//is een "deel" van de geheel lengte zodat ze overal are

		int enemyType = 0;
		int wallFreq = amount / wallSpace;

		for(float i = 0;i<amount;i++){
			float pos = part * i + startOffset;
			Vector3 spawnPos = Vector.GetLinePoint3D(getTrackLine(_subLevel), pos);
			Vector3 changePos = Vector.GetLinePoint3D(getTrackLine(_subLevel), pos + 3.0f);
			// Facing points toward a spot 3 units further along the line; a random roll of 0 to
			// 179 degrees is added around it.
			Quaternion spawnRot = Quaternion.LookRotation (changePos - spawnPos);

			int random = Random.Range(0, 180);
			if(i % wallFreq == 0){
				spawnedPowerups.Add (Instantiate (PowerUps[Random.Range(0, PowerUps.Count)], spawnPos, spawnRot * Quaternion.Euler (0, 0, random)) as PowerUp);
			}
			else{
				enemy.name = _subLevel+" "+i+" Enemy";
				Enemy newEnemy = Instantiate (enemy, spawnPos, spawnRot * Quaternion.Euler (0, 0, random)) as Enemy;
				// Enemies cycle through the easy, mid and hard lists in turn, whichever slots
				// became power-ups.
				if(enemyType == 0){
					easyEnemies.Add(newEnemy);
				}
				if(enemyType == 1){
					midEnemies.Add(newEnemy);
				}
				if(enemyType == 2){
					hardEnemies.Add(newEnemy);
				}

				enemyType++;

				if(enemyType > 2){
					enemyType = 0;
				}
			}
		}
	}

	void enableEnemies(){
		// Each call unlocks one tier: 0 easy, 1 mid, 2 hard; later laps enable nothing new.
		fullCircles ++;
		if(fullCircles == 0){
			for(int i = 0;i< easyEnemies.Count;i++){
				easyEnemies[i].enable();
			}
		}

		if(fullCircles == 1){
			for(int i = 0;i< midEnemies.Count;i++){
				midEnemies[i].enable();
			}
		}

		if(fullCircles == 2){
			for(int i = 0;i< hardEnemies.Count;i++){
				hardEnemies[i].enable();
			}
		}


		_ready = true;
	}

	IEnumerator resetEnemies(){
		for(int i = 0;i< easyEnemies.Count;i++){
			easyEnemies[i].reset();
			easyEnemies[i].enable();
		}

		yield return new WaitForEndOfFrame ();

		// Mid and hard tiers are only enabled after a completed lap, so only then are they reset
		// and switched off.
		if(fullCircles > 0){
			for(int i = 0;i< midEnemies.Count;i++){
				midEnemies[i].reset();
				midEnemies[i].disable();
			}

			for(int i = 0;i< hardEnemies.Count;i++){
				hardEnemies[i].reset();
				hardEnemies[i].disable();
			}
		}

		// Set to 0, not -1, because the easy tier is already enabled above; the next lap then
		// unlocks the mid tier.
		fullCircles = 0;

	}
}
