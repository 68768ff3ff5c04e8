/*
 * Screen-switch button: plays the select sound, stores its back-button destination in the shared
 * static, then tells MainUiManager to show its screen.
 */
using UnityEngine;

public enum MainUiScreen {
	NotSet = -1,
	Settings,
	LevelSelect,
	GameResults,
	Pvp,
}

public class ScreenButton : MonoBehaviour
{
	[SerializeField]
	private MainUiManager mainUiManager;

	[SerializeField]
	private MainUiBackButtonDest backButtonDest;

	[SerializeField]
	private MainUiScreen screen = MainUiScreen.NotSet;

	public virtual void OnClick ()
	{
		Sounds.Instance.Play (Sounds.Instance.GS.select, 0.25f);
		MainUiManager.currentBackButtonDest = backButtonDest;
		mainUiManager.SetToScreen (screen);
	}

}
