/*
 * Fills a heading and body with a level's start or hint message, keyed by zero-based level number.
 * Levels without a message make the box hide itself, which overrides the activation TutorialUI
 * performs just before calling in.
 */
using UnityEngine;
using UnityEngine.UI;

public class CoachMessageBox : MonoBehaviour {
    [SerializeField] private Text headingText;
    [SerializeField] private Text bodyText;

    public void ShowStartMessage(int levelNum) {
        if (levelNum == 0) {
            headingText.text = "YOUR MISSION";
            bodyText.text = "Destroy the enemy throne";
        }
        else if (levelNum == 1) {
            headingText.text = "GOOD NEWS";
            bodyText.text = "New units: ARCHER and KNIGHT";
            // The 1.5 volume passes through Sounds.Play as PlayOneShot's scale, louder than the
            // 0.25 used for button clicks.
            Sounds.Instance.Play(Sounds.Instance.GS.MaleAdvisor6_GoodNewsMyLord_JohnGallino, 1.5f);
        }
        else if (levelNum == 2) {
            headingText.text = "YOUR MISSION";
            bodyText.text = "As usual we need to destroy the enemy throne";
        }
        else if (levelNum == 3) {
			// Level 3's text depends on the barracksOnLaterLevels setting; only the value 1
			// selects the barracks wording.
			if (PlayerJSON.Instance.barracksOnLaterLevels == 1) {
				headingText.text = "BARRACKS";
				bodyText.text = "Now we must train units from our BARRACKS";
			}
			else {
				headingText.text = "YOUR DOING GREAT";
				bodyText.text = "Be tactical as the defenses get stronger";
			}
        }
        else if (levelNum == 4) {
            headingText.text = "CHALLENGE YOURSELF";
            bodyText.text = "Try to use as little time as possible";
        }
        else {
            // Any level outside 0–4 gets no start message, so the box deactivates.
            gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Level 0 has no hint, so like levels past 4 it deactivates the box; TutorialController asks
    /// for hints only on levels other than 0.
    /// </summary>
    public void ShowHintMessage(int levelNum) {
        if (levelNum == 1) {
            headingText.text = "HINT";
            bodyText.text = "You can only select 1 unit at a time";
        }
        else if (levelNum == 2) {
            headingText.text = "HINT";
            bodyText.text = "Go to the left to avoid the towers";
        }
        else if (levelNum == 3) {
			if (PlayerJSON.Instance.barracksOnLaterLevels == 1) {
				headingText.text = "HINT";
				bodyText.text = "Tap on your BARRACKS and select what unit to train";
			}
			else {
				headingText.text = "HINT";
				bodyText.text = "Move units back when their health gets low";
			}
        }
        else if (levelNum == 4) {
            headingText.text = "HINT";
            bodyText.text = "Replay missions to beat your best times";
        }
        else {
            gameObject.SetActive(false);
        }
    }
}
