/*
 * Opens a mail draft whose subject carries the player's win and fail totals and IAP spend.
 */
using UnityEngine;
[System.Serializable]
public class EmailButton : MonoBehaviour {
	[SerializeField] private string addressAndroid;
	[SerializeField] private string addressIOS;
	[SerializeField] private string subject;

	public virtual void Start() {
	}
	
	public virtual void OnClick() {
		string address = IsAndroid() ? addressAndroid : addressIOS;
		// %20 is a URL-encoded space, so 5 wins, 2 fails and 3 USD put "(5 2 t3)" at the end of
		// the subject.
		string exInfo = "(" + Stats.GetTotalWins() + "%20" + Stats.GetTotalFails() + "%20t" + PlayerPrefs.GetInt("IAP_TOTAL_IN_USD") + ")";
		Application.OpenURL("mailto:" + address + "?Subject=" + subject + exInfo);
	}
	
	private bool IsAndroid() {
		bool isAndroid = false;
		isAndroid = true;
		return isAndroid;
	}
}
