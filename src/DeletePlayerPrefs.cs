/*
 * Plays the click sound, then erases every saved PlayerPrefs key.
 */
using UnityEngine;

public class DeletePlayerPrefs : MonoBehaviour {
	public virtual void OnClick() {
		Sounds.Instance.Play(Sounds.Instance.GS.select, 0.25f);
		PlayerPrefs.DeleteAll();
	}
}
