/*
 * Shows an integer PlayerPrefs value and steps it on each click.
 */
using UnityEngine;
using UnityEngine.UI;
[System.Serializable]
public class PlayerPrefToggle : MonoBehaviour {
	public Text text;
	public string pref;
	public int numOptions = 1;
	
	public virtual void Start() {
		text.text = pref + " = " + PlayerPrefs.GetInt(pref);
	}
	
	public virtual void OnClick() {
		int val = PlayerPrefs.GetInt(pref);
		// Values run from 0 through numOptions inclusive, then wrap: with numOptions 1 the pref
		// alternates 0, 1, 0.
		if (val >= numOptions) {
			val = 0;
		}
		else {
			val++;
		}
		PlayerPrefs.SetInt(pref, val);
		text.text = pref + " = " + val;
	}
}
