/*
 * Holds the Die hook that Building calls on death; every method here is empty.
 */
using UnityEngine;

public class BuildingVisual : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public void Die()
    {
    }
}
