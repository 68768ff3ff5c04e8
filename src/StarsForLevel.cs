/*
 * Converts a completion time into a star count and shows that many star objects, optionally one at
 * a time with a sound.
 */
using UnityEngine;
using System.Collections;

public class StarsForLevel : MonoBehaviour
{
	[SerializeField]
	private GameObject[] stars;

	private int numStars;

	/// <summary>
	/// A time earns one star for each tier it does not exceed; for example, 150 seconds passes 9999
	/// and 180 but not 120, so it earns two stars.
	/// </summary>
	private int[] starTiers = new int[]{9999, 180, 120};

	public void SetSeconds (int seconds, bool animate = true)
	{
		int num = 0;
		
		for (int i = 0; i < starTiers.Length; i++) {
			if (starTiers [i] >= seconds) {
				num++;
			}
		}

		StartCoroutine( SetNumStars (num, animate) );
	}

	public IEnumerator SetNumStars (int num, bool animate = true)
	{
	
		HideStars ();
		numStars = num;
		for (int i = 0; i < stars.Length; i++) {
			if (animate) {
				yield return new WaitForSeconds (0.45f);
			}
			if (num > i) {
				stars [i].SetActive (true);
				if (animate) {
					Sounds.Instance.Play (Sounds.Instance.GS.coin_glow, 1f);
				}
			}
		}

	}

	void HideStars ()
	{		
		for (int i = 0; i < stars.Length; i++) {
			stars [i].SetActive (false);
		}
	}

}
