/*
 * Drives in-level coaching from gameplay events. On level 0 it runs a guided sequence: start
 * message, select a unit, move it, attack a tower, then the throne. Each step advances on the
 * first occurrence of its event, and coroutines delay the next prompt while the camera pans. On
 * other levels the first start click shows a hint and the second enables input. Each step toggles
 * the TutorialUI text, the arrow overlay and the camera, and logs tutorial analytics.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour {
	[SerializeField] private TutorialUI tutorialUI;
	[SerializeField] private TutorialArrowAndFader arrowAndFader;
	[SerializeField] private CameraController cameraController;
	[SerializeField] private Apex.Input.InvasionInputReceiver invasionInputReceiver;

	/// <summary>
	/// Set in Awake, so Instance is null until this component has awoken.
	/// </summary>
	private static TutorialController instance;
	/// <summary>
	/// Counters let each event act only on its first occurrence, or on a set count for start
	/// clicks.
	/// </summary>
	private int numTimesClickedStart = 0;
	private int numTimesSelectedUnit = 0;
	private int numTimesMovedUnit = 0;
	private int numTimesAttackedBuilding = 0;
	private int numTimesKilledBuilding = 0;
	private int levelNum;

	public static TutorialController Instance {
		get { return instance; }
	}

	public void Awake() {
		instance = this;
	}

	public void Start() {
		levelNum = GamePlaySetup.Instance.LevelNum;
		ShowStart(levelNum);
	}

	public void Event_ClickedStart() {
		numTimesClickedStart++;
		tutorialUI.HideCoachMessage();
		// Level 0 ignores the click count; input there is enabled later by ShowSelectUnit.
		if (levelNum == 0) {
			StartCoroutine(ShowSelectUnit());
			AnalyticsManager.Instance.LogEvent("TUTORIAL:CLICKED_START");
		}
		else if (numTimesClickedStart == 1) {
			ShowHint(levelNum);
		}
		else if (numTimesClickedStart == 2) {
			// Input disabled in ShowStart comes back only on the second start click, after the
			// hint box is dismissed.
			invasionInputReceiver.EnableInput();
		}
	}

	public void Event_SelectedUnit() {
		numTimesSelectedUnit++;
		if (numTimesSelectedUnit == 1) {
			if (levelNum == 0) {
				ShowMove();
				AnalyticsManager.Instance.LogEvent("TUTORIAL:SELECTED_UNIT");
			}
		}
	}

	public void Event_MovedUnit() {
		numTimesMovedUnit++;
		if (numTimesMovedUnit == 1) {
			if (levelNum == 0) {
				Debug.Log("TutorialController.Event_MovedUnit()");
				arrowAndFader.gameObject.SetActive(false);
				tutorialUI.gameObject.SetActive(false);
				StartCoroutine(ShowAttackTower());
				AnalyticsManager.Instance.LogEvent("TUTORIAL:MOVED_UNIT");
			}
		}
	}

	public void Event_AttackedBuilding() {
		numTimesAttackedBuilding++;
		// Every attack on level 0 hides the prompts, but only the first is logged.
		if (levelNum == 0) {
			arrowAndFader.gameObject.SetActive(false);
			tutorialUI.gameObject.SetActive(false);
			if (numTimesAttackedBuilding == 1) AnalyticsManager.Instance.LogEvent("TUTORIAL:ATTACKED_BUILDING");
		}
	}

	public void Event_KilledBuilding() {
		numTimesKilledBuilding++;
		if (numTimesKilledBuilding == 1) {
			if (levelNum == 0) {
				arrowAndFader.gameObject.SetActive(false);
				tutorialUI.gameObject.SetActive(false);
				StartCoroutine(ShowAttackThrone());
				AnalyticsManager.Instance.LogEvent("TUTORIAL:KILLED_BUILDING");
			}
		}
	}

	private void ShowStart(int lNum) {
		arrowAndFader.gameObject.SetActive(false);
		tutorialUI.ShowCoachStartMessage(lNum);
		// Levels 0–4 lock input until the coach message flow re-enables it; later levels play at
		// once.
		if (lNum < 5) {
			invasionInputReceiver.DisableInput();
		}
		if (lNum == 0) {
			cameraController.SetToPos(-9.5f, -9.5f);
			// The TUTORIAL progression start is logged only for a player with no wins yet.
			if (Stats.GetTotalWins() <= 0) {
				AnalyticsManager.Instance.LogProgressionEventStart("TUTORIAL");
				AnalyticsManager.Instance.LogEvent("TUTORIAL:START");
			}
		}
		else if (lNum == 1) {
			cameraController.SetToPos(-3f, -30f);
		}
		else if (lNum == 2) {
			cameraController.SetToPos(-3f, -30f);
		}
		else if (lNum == 3) {
			cameraController.SetToPos(-5, -28f);
		}
		else if (lNum == 4) {
			cameraController.SetToPos(-8f, -28f);
		}
	}

	private void ShowHint(int lNum) {
		tutorialUI.ShowCoachHintMessage(lNum);
	}

	private IEnumerator ShowSelectUnit() {
		cameraController.SetAnimateToPos(0.2f, -29, 20f);
		// Waits 1.25 s for the camera pan before showing the arrow and enabling input.
		yield return new WaitForSeconds(1.25f);
		arrowAndFader.gameObject.SetActive(true);
		arrowAndFader.ShowSelectUnit();
		invasionInputReceiver.EnableInput();
		tutorialUI.ShowSelectUnit();
	}

	private void ShowMove() {
		tutorialUI.ShowMove();
		arrowAndFader.gameObject.SetActive(true);
		arrowAndFader.ShowMove();
		cameraController.SetAnimateToPos(-7f, -26f, 10f);
	}

	private IEnumerator ShowAttackTower() {
		yield return new WaitForSeconds(1.75f);
		tutorialUI.gameObject.SetActive(true);
		tutorialUI.ShowAttackTower();
		arrowAndFader.gameObject.SetActive(true);
		arrowAndFader.ShowAttackTower();
		cameraController.SetAnimateToPos(0f, -10f, 15f);
	}

	private IEnumerator ShowAttackThrone() {
		yield return new WaitForSeconds(0.75f);
		arrowAndFader.gameObject.SetActive(true);
		tutorialUI.gameObject.SetActive(true);
		tutorialUI.ShowAttackThrone();
		arrowAndFader.gameObject.SetActive(true);
		arrowAndFader.ShowAttackThrone();
		cameraController.SetAnimateToPos(-9.5f, -5.5f, 20f);
	}

}
