/*
 * Fills the results screen each time it is enabled, from the shared GamePlaySetup and
 * GameResultsSetup state. A win offers replay and next mission, passes the time to the stars
 * widget and may show a rate prompt once. A loss hides the replay button and time, and turns the
 * next button into a retry of the same level.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameResults : MonoBehaviour {
	[SerializeField] private MainUiManager mainUiManager;
	[SerializeField] private Text wonText;
	[SerializeField] private Text timeLabel;
	[SerializeField] private Clock timeText;
	[SerializeField] private Text bestTimeText;
	[SerializeField] private PlayLevelButton replayButton;
	[SerializeField] private PlayLevelButton nextButton;
	[SerializeField] private StarsForLevel starsForLevel;

	private void OnEnable() {
		GamePlaySetup gameSetup = GamePlaySetup.Instance;
		GameResultsSetup resultsSetup = GameResultsSetup.Instance;
		// LevelNum is zero-based, so level 0 is shown as MISSION 1.
		wonText.text = "MISSION " + (gameSetup.LevelNum + 1) + " " + (resultsSetup.Result == GameResultsSetup.GameResultType.Won ? "COMPLETED!" : "FAILED");
		timeText.UpdateTime(resultsSetup.Seconds);
		// NEW BEST needs a win faster than the stored best; a stored best of 0 fails both checks
		// and leaves the label empty.
		if (resultsSetup.Seconds < gameSetup.BestTime && resultsSetup.Result == GameResultsSetup.GameResultType.Won) bestTimeText.text = "NEW BEST!";
		else if (gameSetup.BestTime > 0) bestTimeText.text = "BEST: " + DtUtils.GetTimeFromSeconds(gameSetup.BestTime);
		else bestTimeText.text = string.Empty;
		replayButton.SetLevel(gameSetup.LevelNum);
		replayButton.SetText("Replay Mision");
		if (resultsSetup.Result == GameResultsSetup.GameResultType.Won) {
			// On the final level there is no next mission, so the button hides and the
			// finished-all-levels modal opens.
			if (gameSetup.LevelNum+1 >= MapsManager.TOTAL_LEVELS) {
				nextButton.gameObject.SetActive(false);
				mainUiManager.ShowModal(MainUiModal.FinishedAllLevels);
			}
			else {
				nextButton.SetLevel(gameSetup.LevelNum+1);
				nextButton.SetText("Next Mission");
			}
			starsForLevel.SetSeconds(resultsSetup.Seconds, true);

			ShowRatePrompt(gameSetup.LevelNum);
		}
		else {
			replayButton.gameObject.SetActive(false);
			nextButton.SetLevel(gameSetup.LevelNum);
			nextButton.SetText("Try Again");
			timeText.gameObject.SetActive(false);
			timeLabel.gameObject.SetActive(false);
			StartCoroutine(starsForLevel.SetNumStars(0, true));
		}
	}

	private void ShowRatePrompt(int level) {
		// Prompts after missions 5 and 20 (indices 4 and 19), each at most once, since GetInt
		// returns 0 for a missing flag and the flag is set to 1 after showing.
		if (level + 1 == 5) {
			int showedRatePromptA = PlayerPrefs.GetInt("SHOWED_RATEPROMPT_A");
			if (showedRatePromptA == 0) {
				mainUiManager.ShowModal(MainUiModal.RatePrompt);
				PlayerPrefs.SetInt("SHOWED_RATEPROMPT_A", 1);
			}
		}
		if (level + 1 == 20) {
			int showedRatePromptB = PlayerPrefs.GetInt("SHOWED_RATEPROMPT_B");
			if (showedRatePromptB == 0) {
				mainUiManager.ShowModal(MainUiModal.RatePrompt);
				PlayerPrefs.SetInt("SHOWED_RATEPROMPT_B", 1);
			}
		}
	}
}
