/*
 * Level-select button: SetLevel stores the level index, then refreshes the label, star display and
 * lock icon from saved completions and best time; a click starts that level through GoToLevel.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayLevelButton : MonoBehaviour
{
	[SerializeField]
	private StarsForLevel starsForLevel;
	[SerializeField]
	private Text levelName;

	[SerializeField]
	private Button lockedIconButton;

	private int levelNum;
	private int mapNum;

	void Start ()
	{
	}

	public void SetLevel (int num)
	{
		levelNum = num;
		mapNum = num;
		UpdateDisplay ();
	}

	private void UpdateDisplay ()
	{
        // Labels count from one, so level index 0 shows as Mission 1.
        levelName.text = "Mission " + (levelNum + 1);
		
		int completions = GetNumCompletionsForLevel(levelNum);
		if (completions > 0) {
			starsForLevel.SetSeconds (Stats.GetBestTime (levelNum), false);
		} else {
			starsForLevel.gameObject.SetActive (false);
		}
		lockedIconButton.gameObject.SetActive(IsLocked());
	}

	public virtual void OnClick ()
	{
		GoToLevel(levelNum, mapNum);
	}

	public static void GoToLevel (int l, int m)
	{
		AnalyticsManager.Instance.LogEvent ("PLAY_LEVEL", new string[] { "level:" + l, "map:" + m, "FlurrysUnityPlugin:1" }); 
		AnalyticsManager.Instance.LogProgressionEventStart ("LEVEL_" + DtUtils.PadWithChar (3, "0", l.ToString ()));
		GamePlaySetup.Instance = new GamePlaySetup (l, m, Stats.GetBestTime (l));
		Sounds.Instance.Play (Sounds.Instance.GS.select, 0.25f);
		Application.LoadLevel ("GamePlay");
	}

	private bool IsLocked ()
	{
		bool locked = false;
		// Level 0 is never locked; any other level stays locked until the level before it has at
		// least one completion.
		if (levelNum > 0) {
			if (GetNumCompletionsForLevel (levelNum - 1) <= 0) {
				locked = true;
			}
		}
		return locked;
	}

	private int GetNumCompletionsForLevel (int level) {
		// PlayerPrefs.GetInt returns 0 for a missing key, so a level that was never completed
		// counts zero completions.
		return PlayerPrefs.GetInt ("LEVEL_" + level + "_COMPLETIONS"); 
	}

    public void SetText(string text)
    {
        levelName.text = text;
    }
}
