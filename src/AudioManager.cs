using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the race's sounds: the music source loops the background track, the effects source plays
/// one-shots, and the shield source holds the shield sound while the shield lasts.
/// </summary>
public class AudioManager : MonoBehaviour {
	public static AudioManager i;

	public AudioSource music;
	public AudioSource effects;
	public AudioSource shield;

	public AudioClip backGroundMusic;
	public AudioClip highScore;
	public AudioClip hitStar;
	public AudioClip combo;
	public AudioClip powerup;
	public AudioClip rocketLaunch;
	public AudioClip beep;
	public AudioClip beep2;
	public AudioClip death;

	void Awake() {
		i = this;
	}

	public void setBackGroundMusic() {
		music.clip = backGroundMusic;
		music.loop = true;
	}

	public void playBackGroundMusic() {
		music.Play();
	}

	public void pauseBackGroundMusic() {
		music.Pause();
	}

	public void playHighScore() {
		effects.PlayOneShot(highScore);
	}

	public void playHitStar() {
		effects.PlayOneShot(hitStar);
	}

	public void playCombo() {
		effects.PlayOneShot(combo);
	}

	public void playPowerup() {
		effects.PlayOneShot(powerup);
	}

	public void playRocketLaunch() {
		effects.PlayOneShot(rocketLaunch);
	}

	public void playBeep() {
		effects.PlayOneShot(beep);
	}

	public void playBeep2() {
		effects.PlayOneShot(beep2);
	}

	public void playDeath() {
		effects.PlayOneShot(death);
	}

	/// <summary>
	/// The shield sound for the shield's 3.5 s.
	/// </summary>
	public IEnumerator playShielded() {
		shield.Play();
		yield return new WaitForSeconds(3.5f);
		shield.Stop();
	}
}
