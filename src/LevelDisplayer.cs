/*
 * Builds the scrolling level list. On every enable it destroys the previous buttons, places one
 * PlayLevelButton per level in a column, sizes the scroll content to fit and scrolls to the top.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelDisplayer : MonoBehaviour {
    [SerializeField] private GameObject playLevelButtonPrefab;
    [SerializeField] private ScrollRect scrollRect;
    [SerializeField] private RectTransform scrollSize;
    [SerializeField] private RectTransform firstButtonLocation;

    private PlayLevelButton[] playLevelButtons;
    private int numLevels = MapsManager.TOTAL_LEVELS;

    public void OnEnable() {
        DisplayLevels();
    }

    private void DisplayLevels() {
        DestroyLevelButtons();

        playLevelButtons = new PlayLevelButton[numLevels];
        float buttonRowHeight = playLevelButtonPrefab.GetComponent<RectTransform>().sizeDelta.y;
        // Adds a 10% gap per row: a 100-unit prefab gives 110-unit rows, so button i sits 110·i
        // below the first and 20 levels need 2200 units of content.
        buttonRowHeight = buttonRowHeight * 1.1f;
        for (int i = 0; i < numLevels; i++) {
            playLevelButtons[i] = CreatePlayLevelButton(i, buttonRowHeight);
        }

        float height = numLevels * buttonRowHeight;
        scrollSize.sizeDelta = new Vector2(scrollSize.sizeDelta.x, height);

        // 1 is the top of a ScrollRect, so the list opens at the first level.
        scrollRect.verticalNormalizedPosition = 1f;
    }

    private void DestroyLevelButtons() {
        if (playLevelButtons != null && playLevelButtons.Length > 0) {
            for (int i = 0; i < playLevelButtons.Length; i++) {
                if (playLevelButtons[i] != null) {
                    // Destroy takes effect at the end of the frame, so the old buttons still exist
                    // while the new ones are created.
                    Destroy(playLevelButtons[i].gameObject);
                }
            }
        }
    }

    private PlayLevelButton CreatePlayLevelButton(int levelNum, float rowHeight) {
        GameObject newLevelButton = Instantiate(playLevelButtonPrefab);
        // Parented to the content rect before positioning so anchoredPosition is measured within
        // the list content.
        newLevelButton.transform.SetParent(scrollSize.gameObject.transform);
        newLevelButton.transform.localPosition = new Vector3(0, 0, 0);
        Vector2 buttonPos = new Vector2(firstButtonLocation.anchoredPosition.x, firstButtonLocation.anchoredPosition.y - (levelNum * rowHeight));
        newLevelButton.GetComponent<RectTransform>().anchoredPosition = buttonPos;

        PlayLevelButton playLevelButton = newLevelButton.GetComponent<PlayLevelButton>();
        playLevelButton.SetLevel(levelNum);
        return playLevelButton;
    }
}
