/*
 * Drives a unit's Animator parameters for speed, attack and death, and while LookAtActive is set,
 * turns the unit each frame toward the last point given to LookAt.
 */
using UnityEngine;

public class UnitVisual : MonoBehaviour
{

    [SerializeField]
    private Animator anim;

    private bool lookAtActive = false;
    public bool LookAtActive
    {
        get
        {
            return lookAtActive;
        }
        set
        {
            lookAtActive = value;
        }
    }

    private Vector3 lookAt;
    /// <summary>
    /// Write-only; the point takes effect only while LookAtActive is true.
    /// </summary>
    public Vector3 LookAt
    {
        set
        {
            lookAt = value;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (lookAtActive)
        {
            // Using the unit's own height keeps the turn on the vertical axis, so the model never
            // tilts up or down.
            lookAt.y = transform.position.y;
            transform.LookAt(lookAt);
        }
    }

    public void SetSpeed(float speed)
    {
        anim.SetFloat("Speed", speed);
    }

    public void Attack()
    {
        anim.SetTrigger("Attack");
    }

    public void Die()
    {
        anim.SetBool("Dead", true);
    }
}
