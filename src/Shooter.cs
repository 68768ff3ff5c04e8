using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Drives one unit's ranged attack: picks the nearest enemy building in range, paces shots by a
/// cooldown and launches a ballistic projectile at the target.
/// </summary>
public class Shooter : MonoBehaviour {
	[SerializeField]
	private InvasionUnit invasUnit;
	[SerializeField]
	private GameObject projectilePrefab;
    [SerializeField]
    private GameObject shootTarget;
    bool newShootTarget;

    private float attackRange;
    private float attackCooldown;
    private float attackDamage;
    private float attackAngle = 66;

    /// <summary>
    /// Starting above every cooldown (largest is 3.75) lets the first shot fire as soon as a target
    /// is in range.
    /// </summary>
    private float attackTimer = 10; // allowed to attack right at start

    /// <summary>
    /// Starting well past the one-second interval lets the first automatic search run on the first
    /// eligible frame.
    /// </summary>
    private float secondsSinceLastSearch = 999;
    private float secondsBetweenAutoSearch = 1;

    /// <summary>
    /// Stats depend on the unit type; a type not listed keeps range, cooldown and damage at zero,
    /// so it can never hit anything.
    /// </summary>
    void Start () {
        if (invasUnit.UnitTypeVal == InvasionUnit.UnitType.Melee)
        {
            attackRange = 4;
            attackCooldown = 1.25f;
            attackDamage = 2.5f;
            attackAngle = 35;
        } else if (invasUnit.UnitTypeVal == InvasionUnit.UnitType.ShortRange)
        {
            attackRange = 7;
            attackCooldown = 2f;
            attackDamage = 5;
        }
        else if (invasUnit.UnitTypeVal == InvasionUnit.UnitType.LongRange)
        {
            attackRange = 12;
            attackCooldown = 3.75f;
            attackDamage = 15;
        }
        
    }
	
	// Update is called once per frame
	void Update () {
        attackTimer += Time.deltaTime;
        secondsSinceLastSearch += Time.deltaTime;

        if (shootTarget == null && secondsSinceLastSearch > secondsBetweenAutoSearch)
        {
            // only search after is stopped or very close to stop - so that it more quickly engages archers that are biuldings
            if (invasUnit.VeryCloseToDest() || invasUnit.IsStopped())
            {
                Debug.Log("AutoSearch for Targets");
                SearchForTargets(invasUnit.PlayerNum);
            }
        }

        if (shootTarget != null)
        {
            // Shoot is started every frame while a target is set; the cooldown check inside it is
            // what limits the actual firing rate.
            StartCoroutine(Shoot()); 
        }

	}

    /// <summary>
    /// Returns whether the new target is already within attack range in the x-z plane; a null
    /// target clears it and returns false.
    /// </summary>
    public bool SetShootTarget(GameObject t)
    {
        shootTarget = t;
        bool inRange = false;
        if (t != null)
        {
            float dist = Shooter.GetDistanceToObject(gameObject.transform, shootTarget.transform);
            if (dist <= attackRange)
            {
                inRange = true;
            }
            // Marks the target as freshly chosen so the next Shoot does not drop it at once for
            // being out of range while the unit is still closing in.
            newShootTarget = true;
        }
        return inRange;
    }

    public GameObject ShootTarget
    {
        get { return shootTarget; }
    }

    IEnumerator Shoot()
    {
        float dist = Shooter.GetDistanceToObject(this.gameObject.transform, shootTarget.transform);
        bool targetInRange = true;
        if (dist > attackRange)
        {
            targetInRange = false;
            // Only a unit that has already reached its destination searches again; a unit still
            // moving keeps its out-of-range target.
            if (invasUnit.VeryCloseToDest() && !newShootTarget)
            {
                // attackTarget is out of range but we're stopped nearby - get new shoot target
                Debug.Log("Target has gone out of range, look for another one");
                targetInRange = (SearchForTargets(invasUnit.PlayerNum)!= null);
            }
        }

        if (targetInRange)
        {
            if (attackTimer > attackCooldown)
            {
                // The timer is reset before the yield so overlapping Shoot coroutines started on
                // the next frames see the cooldown and do not fire again.
                attackTimer = 0;
                invasUnit.Attack();
                // The 0.15 s delay lines the projectile up with the attack animation; the target
                // may be gone by then, which CreateProjectile checks.
                yield return new WaitForSeconds(0.15f);
                CreateProjectile();
            }
            else
            {
                // if cooldown has just been reached, we may be some seconds behind the bow draw animation - so just make sure we draw it back now
                invasUnit.AttackRangeReached();
            }

            newShootTarget = false;
        }
        
    }

    void CreateProjectile()
    {
        // Checked again because the target can be destroyed during the wait before this call.
        if (shootTarget != null && gameObject != null)
        {
            Vector3 pos = gameObject.transform.position;
            GameObject proj = Instantiate(projectilePrefab, pos, projectilePrefab.transform.rotation);
            ObstacleDestroyer proj_om = proj.GetComponent<ObstacleDestroyer>();
            proj_om.AttackDamage = attackDamage;
            Rigidbody proj_rb = proj.GetComponent<Rigidbody>();

            Vector3 proj_vel = BallisticVel(gameObject.transform, shootTarget.transform, attackAngle);

            proj_rb.velocity = proj_vel;

            if (invasUnit.UnitTypeVal == InvasionUnit.UnitType.LongRange)
            {
                Sounds.Instance.Play(Sounds.Instance.GS.whoose_tennis_racket, 1.0f);
            }
            else
            {
                Sounds.Instance.Play(Sounds.Instance.GS.whoose_tennis_hit, 1.0f);
            }

            // Turns the projectile to face the target after its velocity is set; this changes only
            // its rotation.
            proj.transform.LookAt(shootTarget.transform);
        }
    }

    public void ArrivedAtNewDest()
    {
        // after arriving at a new destination, must see if shootTarget is not null and is within range
        // if not, look for new shoot target
        Debug.Log("Shooter.ArrivedAtNewDest()");
        if (shootTarget == null ||
            Shooter.GetDistanceToObject(gameObject.transform, shootTarget.transform) > attackRange )
        {
            SearchForTargets(invasUnit.PlayerNum);
        }
    }

    /// <summary>
    /// Returns the closest enemy building within range, preferring buildings that are not of type
    /// Target even when they are farther away.
    /// </summary>
    private Building SearchForTargets(int playerNum)
    {
        Debug.Log("SEARCH FOR TARGET BUILDINGS " + Time.time);
        // Resetting here also delays the next automatic search by one second when the search was
        // started for another reason.
        secondsSinceLastSearch = 0;
        List<Building> bList = BuildingManager.Instance.GetBuildings();
        Building closest = null;
        float closestDist = 0;
        foreach (Building b in bList)
        {
            if (b != null && b.PlayerNum != playerNum)
            {
                float dist = Shooter.GetDistanceToObject(gameObject.transform, b.transform);

                if (dist <= attackRange)
                {
                    // is it closer?
                    if (closest == null)
                    {
                        closest = b;
                        closestDist = dist;
                    }
                    else if (dist < closestDist)
                    {
                        // in order to switch to it, it must not be a target or closest is a target
                        if (b.Type != Building.BuildingType.Target
                            || closest.Type == Building.BuildingType.Target)
                        {
                            closest = b;
                            closestDist = dist;
                        }
                    } 
                    else if (closest.Type == Building.BuildingType.Target
                        && b.Type != Building.BuildingType.Target)
                    {
                        // if closest is a target and b is not, prefer b even though it is not closer
                        closest = b;
                        closestDist = dist;
                    }
                }
            }
        }

        if (closest != null)
        {
            // The target is set on the unit, not directly here; the unit is expected to pass it
            // back to this Shooter.
            invasUnit.SetShootTarget(closest);
        }

        return closest;
    }

    // these position methods are in Shooter: Used for Shooter, 
    // but also HealthOrb - here to avoid duplication.
    public static float GetDistanceToObject(Transform start, Transform target)
    {
        // distance from launch point to target in x-z plane.  Y ignored
        Vector3 dist = (target.position - start.position);
        dist.y = 0;
        float d = dist.magnitude;
        return d;
    }

    /// <summary>
    /// Returns the launch velocity for the given elevation angle, correcting the range for the
    /// height difference. Example at 45°: flat range 10, target 2 higher gives an effective range
    /// of 8 and a speed of about sqrt(8 × 9.81) = 8.86.
    /// </summary>
    Vector3 BallisticVel(Transform start, Transform target, float angle)
    {
        Vector3 dir = (target.position - start.position); // get target direction

        // ignore height, positive or negative
        float savey = dir.y;
        dir.y = 0;
        float yPosToDestance = dir.magnitude;

        float rad = angle * Mathf.Deg2Rad;
        // Lifts the direction vector by tan(angle) times its length so normalizing it yields the
        // launch angle.
        dir.y = yPosToDestance * Mathf.Tan(rad); 

        yPosToDestance += savey / Mathf.Tan(rad); 
        // With an angle of 0 or 90 degrees the tangent or the sine in this formula becomes 0 and
        // the result is not a number.
        float velocity = Mathf.Sqrt(yPosToDestance * Physics.gravity.magnitude / Mathf.Sin(2 * rad));

        return velocity * dir.normalized;
    }

}
