/*
 * On click, plays the select sound and switches MainUiManager to this button's tab, which defaults
 * to Home.
 */
using UnityEngine;

public enum MainUiTab {
	NotSet = -1,
	Shop,
	Customize,
	Home,
	Friends,
	Leaderboards,
}

public class TabButton : MonoBehaviour
{
	[SerializeField]
	private MainUiManager mainUiManager;

	[SerializeField]
	private MainUiTab tab = MainUiTab.Home;

	public virtual void OnClick ()
	{
		Sounds.Instance.Play (Sounds.Instance.GS.select, 0.25f);
		mainUiManager.SetToTab (tab);
	}

}
