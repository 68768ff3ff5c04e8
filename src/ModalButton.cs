/*
 * On click, asks the assigned MainUiManager to show the modal chosen in the inspector.
 */
using UnityEngine;

public enum MainUiModal {
	None = -1,
	RatePrompt,
	FinishedAllLevels,
}

public class ModalButton : MonoBehaviour
{
	[SerializeField]
	private MainUiManager mainUiManager;

	[SerializeField]
	private MainUiModal modal = MainUiModal.None;

	public virtual void OnClick ()
	{
		mainUiManager.ShowModal (modal);
	}

}
