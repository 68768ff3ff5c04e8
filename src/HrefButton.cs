/*
 * Opens a configured link for the platform chosen by IsAndroid when the button is clicked.
 */
using UnityEngine;

public class HrefButton : MonoBehaviour {
	[SerializeField] private string addressAndroid;
	[SerializeField] private string addressIOS;

	public virtual void Start() {
	}
	
	public virtual void OnClick() {
		string address = IsAndroid() ? addressAndroid : addressIOS;
		Application.OpenURL(address);
	}
	
	private bool IsAndroid() {
		bool isAndroid = false;
		isAndroid = true;
		return isAndroid;
	}
}
