/*
 * Shows the end-of-game panel with the win text for Won and the lose text for Lost or Forfeit; for
 * Tied both texts stay hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameFinished : MonoBehaviour
{
    [SerializeField]
    private Text wonText;
    [SerializeField]
    private Text loseText;


    public void Show(GameResultsSetup.GameResultType result)
    {
        wonText.gameObject.SetActive(result == GameResultsSetup.GameResultType.Won);
        loseText.gameObject.SetActive(result == GameResultsSetup.GameResultType.Lost || result == GameResultsSetup.GameResultType.Forfeit);

        gameObject.SetActive(true);
    }

}
