using UnityEngine;

/// <summary>
/// Shows one panel of the main menu at a time: a tab, or a screen in place of the tabs, with modals
/// over them. The statics outlive the scene, so MainUI reopens where it was sent.
/// </summary>
public class MainUiManager : MonoBehaviour {
	public static MainUiScreen currentScreen = MainUiScreen.NotSet;
	public static MainUiTab currentTab = MainUiTab.Home;
	public static MainUiBackButtonDest currentBackButtonDest;

	// Each array is indexed by its enum's value: tabs Shop..Leaderboards, screens Settings..Pvp,
	// modals RatePrompt..FinishedAllLevels.
	[SerializeField] private GameObject[] tabPanels;
	[SerializeField] private GameObject[] screenPanels;
	[SerializeField] private GameObject[] modalPanels;
	[SerializeField] private TopNavBar topNavBar;

	void Start() {
		if (currentScreen != MainUiScreen.NotSet) {
			SetToScreen(currentScreen);
		}
		else {
			SetToTab(currentTab);
		}
	}

	public void SetToScreen(MainUiScreen screen) {
		Debug.Log("MainUiManager.SetToScreen(): " + screen);
		currentScreen = screen;
		ShowOnly(tabPanels, -1);
		ShowOnly(screenPanels, (int)screen);
		topNavBar.UpdateDisplay(false, true);
	}

	public void SetToTab(MainUiTab tab) {
		Debug.Log("MainUiManager.SetToTab(): " + tab);
		currentTab = tab;
		currentScreen = MainUiScreen.NotSet;
		ShowOnly(screenPanels, -1);
		ShowOnly(tabPanels, (int)tab);
		topNavBar.UpdateDisplay(true, false);
	}

	/// <summary>
	/// A modal opens over whatever is showing; None closes every modal.
	/// </summary>
	public void ShowModal(MainUiModal modal) {
		Debug.Log("MainUiManager.ShowModal(): " + modal);
		if (modal == MainUiModal.None) {
			ShowOnly(modalPanels, -1);
		}
		else {
			modalPanels[(int)modal].SetActive(true);
		}
	}

	private void ShowOnly(GameObject[] panels, int index) {
		for (int i = 0; i < panels.Length; i++) {
			panels[i].SetActive(i == index);
		}
	}
}
