/*
 * Shows or hides the settings and back buttons by activating their GameObjects;
 * MainUiBackButtonDest lists the back-button destination choices.
 */
using UnityEngine;
using UnityEngine.UI;

public enum MainUiBackButtonDest {
	None,
	PrevTab,
	PrevScreen,
}

public class TopNavBar : MonoBehaviour
{
	[SerializeField]
	public Button settingsButton;
	[SerializeField]
	public Button backButton;

	public void UpdateDisplay (bool showSettingsButton, bool showBackButton)
	{
		settingsButton.gameObject.SetActive (showSettingsButton);
		backButton.gameObject.SetActive (showBackButton);
	}
}
