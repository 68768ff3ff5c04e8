/*
 * Shows a health fraction p by setting the fill bar's local y scale to p times the background's
 * and its local y position to 1 minus that.
 */
using UnityEngine;

public class HealthBar : MonoBehaviour
{
    public GameObject bg;
    public GameObject fill;

    public Material[] fillMats;

	void Start ()
    {
	
	}
	
	void Update ()
    {
	
	}

    public void SetFillPct(float p)
    {
        float newY = bg.transform.localScale.y * p;

        Vector3 s = fill.transform.localScale;
        fill.transform.localScale = new Vector3(s.x, newY, s.z);

        fill.transform.localPosition = new Vector3(0, 1 - newY, 0);

        // Below 0.25 uses fillMats[2], below 0.75 fillMats[1], and otherwise leaves the material,
        // so a refilled bar keeps its lower colour.
        if (p < 0.25f)
            fill.GetComponent<MeshRenderer>().material = fillMats[2];
        else if (p < 0.75f)
            fill.GetComponent<MeshRenderer>().material = fillMats[1];
    }
}
