/*
 * Loads a named scene after recording the current scene in prevScene and restoring normal time
 * scale.
 */
using UnityEngine;

public class SceneChanger : MonoBehaviour
{
	public static string prevScene = "";

	void Start ()
	{
        
	}
	
	void Update ()
	{
	}

	public void GoToScene (string scene)
	{
		prevScene = Application.loadedLevelName;
		Sounds.Instance.Play (Sounds.Instance.GS.select, 0.25f);
		Time.timeScale = 1f;
		Application.LoadLevel (scene);
	}
}
