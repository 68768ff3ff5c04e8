/*
 * Sound-effects toggle: the off flag is read from PlayerPrefs on enable, flipped on click, saved
 * as 1 or 0, passed to Sounds and shown as On or Off.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSoundEffects : MonoBehaviour
{
	public static string pref = "SOUND_EFFECTS_OFF";

	[SerializeField]
	private Text buttonText;

	private bool off = false;

	void OnEnable ()
	{
		off = (PlayerPrefs.GetInt (pref) == 1);
		UpdateDisplay ();
	}

	public void OnClick ()
	{
		off = (off) ? false : true;
		UpdateDisplay ();
		PlayerPrefs.SetInt (pref, (off) ? 1 : 0);
		Sounds.Instance.Off = off; 
		Sounds.Instance.Play (Sounds.Instance.GS.select, 0.25f);
	}

	void UpdateDisplay ()
	{		
		if (off) {
			buttonText.text = "Off";
		} else {
			buttonText.text = "On";
		}
	}

}
