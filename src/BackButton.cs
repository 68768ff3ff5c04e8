/*
 * Sends the UI back one step, either to the stored screen or to the stored tab, chosen by the
 * static MainUiManager state; releasing Escape runs the same path as a tap.
 */
using UnityEngine;
[System.Serializable]
public class BackButton : MonoBehaviour {
	[SerializeField] private MainUiManager mainUiManager;
	
	public virtual void OnClick() {
		Sounds.Instance.Play(Sounds.Instance.GS.select, 0.25f);
		if (MainUiManager.currentBackButtonDest == MainUiBackButtonDest.PrevScreen) {
			mainUiManager.SetToScreen(MainUiManager.currentScreen);
		}
		else if (MainUiManager.currentBackButtonDest == MainUiBackButtonDest.PrevTab) {
			// From the results screen the tab route goes to LevelSelect rather than to a tab.
			if (MainUiManager.currentScreen == MainUiScreen.GameResults) {
				mainUiManager.SetToScreen(MainUiScreen.LevelSelect);
			}
			else {
				mainUiManager.SetToTab(MainUiManager.currentTab);
			}
		}
	}
	
	public virtual void Update() {
		if (Input.GetKeyUp(KeyCode.Escape)) {
			OnClick();
		}
	}
}
