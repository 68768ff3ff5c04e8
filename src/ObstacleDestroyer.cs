using UnityEngine;

/// <summary>
/// The projectile a Shooter launches: it damages the first building it meets, ends on the ground and
/// flies through units.
/// </summary>
public class ObstacleDestroyer : MonoBehaviour
{
    private float attackDamage;
    private bool hit = false;

    public float AttackDamage
    {
        get { return attackDamage; }
        set { attackDamage = value; }
    }

    void OnTriggerEnter(Collider other)
    {
        // Destroy waits for the end of the frame, so later overlaps in the same frame are ignored.
        if (hit)
        {
            return;
        }
        Building building = other.gameObject.GetComponent<Building>();
        if (building != null)
        {
            hit = true;
            building.Attacked(attackDamage);
            Destroy(gameObject);
        }
        else if ((Apex.Services.Layers.terrain & (1 << other.gameObject.layer)) != 0)
        {
            hit = true;
            Destroy(gameObject);
        }
    }
}
