/*
 * Shows tutorial text: the coach message box for a level's start or hint, and a single
 * short-message label whose text each tutorial step replaces.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialUI : MonoBehaviour {
	[SerializeField] private Text shortMessage;
	[SerializeField] private CoachMessageBox coachMessageBox;

	public void ShowCoachStartMessage(int levelNum) {
		// Activated before filling so CoachMessageBox can switch itself back off for levels with
		// no message.
		coachMessageBox.gameObject.SetActive(true);
		coachMessageBox.ShowStartMessage(levelNum);
	}
	
	public void ShowCoachHintMessage(int levelNum) {
		coachMessageBox.gameObject.SetActive(true);
		coachMessageBox.ShowHintMessage(levelNum);
	}

	public void HideCoachMessage() {
		coachMessageBox.gameObject.SetActive(false);
	}
	
	public void ShowSelectUnit() {
		shortMessage.gameObject.SetActive(true);
		shortMessage.text = "Tap to select unit";
	}
	
	public void ShowMove() {
		shortMessage.gameObject.SetActive(true);
		shortMessage.text = "Tap on screen to move unit";
	}
	
	public void ShowAttackTower() {
		shortMessage.gameObject.SetActive(true);
		shortMessage.text = "Tap on enemy building to attack";
	}
	
	public void ShowAttackThrone() {
		shortMessage.gameObject.SetActive(true);
		shortMessage.text = "Destroy the enemy throne";
	}
}
