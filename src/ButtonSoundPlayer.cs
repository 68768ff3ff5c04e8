/*
 * Plays the shared select sound at quarter volume, for wiring to button events.
 */
using UnityEngine;

public class ButtonSoundPlayer : MonoBehaviour {
	public void Play_Select() {
		Sounds.Instance.Play(Sounds.Instance.GS.select, 0.25f);
	}
}
