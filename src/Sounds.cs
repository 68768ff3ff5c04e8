/*
 * Lazily creates one shared sound player that instantiates the GameSounds prefab from Resources
 * and plays one-shot clips through its AudioSource unless sound is switched off.
 */
using UnityEngine;

public class Sounds {

	private static Sounds instance = null;
	private bool off = false;
	private GameSounds gameSounds;

	public Sounds() {
		Debug.Log("Sounds.cs: Insantiate the GameSounds!");
		GameObject go = Object.Instantiate(Resources.Load("GameSounds")) as GameObject;
		if (go != null) {
			gameSounds = go.GetComponent<GameSounds>();
		}
		// The mute state is read from PlayerPrefs only here; later changes must go through the Off
		// setter.
		off = PlayerPrefs.GetInt(ToggleSoundEffects.pref) == 1;
	}

	public GameSounds GS {
		get { return gameSounds; }
	}

	public static Sounds Instance {
		get {
			if (instance == null) {
				instance = new Sounds();
			}
			return instance;
		}
	}

	public bool Off {
		set { off = value; }
	}

	public void Play(AudioClip audioClip, float volume = 1f) {
		if (off) return;
		gameSounds.audioSource.PlayOneShot(audioClip, volume);
	}
}
