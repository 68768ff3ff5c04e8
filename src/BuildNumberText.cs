/*
 * Shows the build version from LoadApp in a text label at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuildNumberText : MonoBehaviour {
	[SerializeField] private Text text;

	void Start() {
		text.text = "BUILD NUMBER: " + LoadApp.BUILD_VERSION;
	}
}
