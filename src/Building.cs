/*
 * Gives each building hit points and, for towers and main buildings, an automatic turret. Start
 * sets stats by type and registers the building with BuildingManager. Each frame, Update looks for
 * a new target among InvasionUnitManager's units when the current one is gone, and fires bullets
 * on a cooldown. Attacked lowers health and drives the health bar. At zero health the building is
 * marked dead, and a quarter second later Update unregisters and destroys it and refreshes the map
 * grid.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Building : MonoBehaviour
{
    public GameObject selectionVisual;
    [SerializeField]
    BuildingType buildingType;
    [SerializeField]
    HealthBar healthBar;
    [SerializeField]
    Transform shootLoc;
    [SerializeField]
    BuildingVisual buildingVisual;
    [SerializeField]
    Collider colliderComp;

    [SerializeField]
    GameObject bulletPrefab;

    [SerializeField]
    UnitBuilder unitBuilder;

    public enum BuildingType { Wall, Tower, Main, Barracks, Target }
    InvasionUnit shootTarget;
    float shootRange;
    float shootCooldown;
    float shootDamage;
    float bulletSpeed;
    bool canShoot;
    bool isDead;
    float secondsDead;
    float totHitPoints;
    float curHitPoints;
    int playerNum = 2;
    /// <summary>
    /// Both timers start above every cooldown, so a new shooter searches and can fire on its first
    /// frame: 10 &gt; 1 for the search, and 10 &gt; 1.5 or 2.5 for shots.
    /// </summary>
    float shootTimer = 10;
    float searchTimer = 10;
    float searchCooldown = 1;

    public BuildingType Type { get { return buildingType; } }

    public UnitBuilder UnitBuilder { get { return unitBuilder; } }

    public int PlayerNum
    {
        get { return playerNum; }
        set { playerNum = value; }
    }

    void Start()
    {
		// set health
        switch (buildingType)
        {
            // Target matches no case, so it keeps zero hit points and never shoots.
            case BuildingType.Wall:
                totHitPoints = 22;
                canShoot = false;
                break;
            case BuildingType.Tower:
                totHitPoints = 75;
                canShoot = true;
                shootRange = 12.1f;
                shootCooldown = 1.5f;
                shootDamage = 1.5f;
                bulletSpeed = 16.5f;
                break;
            case BuildingType.Main:
                totHitPoints = 50;
                canShoot = true;
                shootRange = 7.1f;
                shootCooldown = 2.5f;
                shootDamage = 1.5f;
                bulletSpeed = 16f;
                break;
            case BuildingType.Barracks:
                totHitPoints = 75;
                canShoot = false;
                break;
        }

        curHitPoints = totHitPoints;
        healthBar.gameObject.SetActive(false);

        BuildingManager.Instance.AddBuilding(this);
        selectionVisual.SetActive(false);
    }

    void Update()
    {
        if (isDead)
        {
			// remove building after slight delay
            secondsDead += Time.deltaTime;
            // Dead buildings stop shooting at once but stay for about 0.25 seconds, and the return
            // keeps them from acting in the meantime.
            if (secondsDead > 0.25f)
            {
                RemoveBuilding();
            }
            return;
        }

		// search and shoot, only if it can shoot
        if (!canShoot)
        {
            return;
        }
        shootTimer += Time.deltaTime;
        searchTimer += Time.deltaTime;
        // A target is replaced only once it dies, deactivates or is destroyed; one that merely
        // walks out of range is handled inside Shoot.
        if(!IsViableTarget(shootTarget))
        {
            SearchForTargets();
        }
        if (IsViableTarget(shootTarget) && shootTimer > shootCooldown)
        {
            Shoot();
        }
    }

	/// <summary>
	/// applies damage to building and updates healthbar
	/// </summary>
	/// <returns><c>float</c>, cur health left</returns>
	/// <param name="damage">Damage.</param>
    public float Attacked(float damage)
    {
        // For example, a Tower at 75 taking 1.5 damage drops to 73.5, and its bar fills to 0.98.
        // Health is clamped at zero, so overkill never goes negative.
        curHitPoints -= damage;
        if (curHitPoints < 0)
        {
            curHitPoints = 0;
        }
        if (healthBar != null)
        {
            // The bar stays hidden until the first hit and is not shown again once the building is
            // dead.
            if (!isDead && !healthBar.gameObject.activeInHierarchy)
            {
                healthBar.gameObject.SetActive(true);
            }
            healthBar.SetFillPct(curHitPoints / totHitPoints);
        }
        if (curHitPoints <= 0)
        {
            Die();
        }
        return curHitPoints;
    }

    void Die()
    {
        // A building hit again in its delay before removal dies only once.
        if (isDead)
        {
            return;
        }
        isDead = true;
        healthBar.gameObject.SetActive(false);


        buildingVisual.Die();
        TutorialController.Instance.Event_KilledBuilding();
    }

    void RemoveBuilding()
    {
        // Unregistering first stops counts and selection passes from seeing the building.
        BuildingManager.Instance.RemoveBuilding(this);
        Destroy(gameObject);

        // update the grid where the building stood
        MapGenerator.UpdateGrid(colliderComp.bounds);
    }

	/// <summary>
	/// if can shoot, will fire a bullet projectile
	/// </summary>
    public void Shoot()
    {
        if (!IsViableTarget(shootTarget))
        {
            return;
        }
        float dist = Shooter.GetDistanceToObject(shootLoc,
                                                 shootTarget.transform);
        // When the target is out of range, the building tries to swap to another unit. The search
        // is throttled to once per second, so between scans it holds fire without resetting the
        // shot timer.
        if (dist > shootRange)
        {
            bool foundTarget = SearchForTargets();
            if (!foundTarget)
            {
                return;
            }
        }

        shootTimer = 0;

        GameObject obj = Instantiate(bulletPrefab,
                                     shootLoc.position,
                                     shootLoc.rotation);
        Bullet bullet = obj.GetComponent<Bullet>();
        bullet.Damage = shootDamage;
        // When a search just succeeded, this is the newly found unit, not the one that was out of
        // range.
        bullet.Target = shootTarget.gameObject;
        bullet.Speed = bulletSpeed;
        StartCoroutine(PlayShootSound());
    }

    IEnumerator PlayShootSound()
    {
        // The sound plays 0.75 seconds after firing, independent of when the bullet lands.
        yield return new WaitForSeconds(0.75f);
        Sounds.Instance.Play(Sounds.Instance.GS.whoose_tennis_hit_2, 1);
    }

	/// <summary>
	/// if shooter, search for new target if existing target not viable
	/// </summary>
    private bool SearchForTargets()
    {
        // Returns false while on cooldown, even when a target is already held, so a false result
        // means no new target was found this time.
        bool sawTarget = false;
        if (searchTimer < searchCooldown)
        {
            return sawTarget;
        }
        searchTimer = 0;
        List<InvasionUnit> units = InvasionUnitManager.Instance.GetUnits();

        // Picks the first unit in range in the manager's list order, not the nearest one.
        foreach (InvasionUnit unit in units)
        {
            if (unit != null &&
                unit.gameObject.activeInHierarchy &&
                !unit.IsDead)
            {
                float dist = Shooter.GetDistanceToObject(shootLoc,
                                                         unit.transform);
                if (dist <= shootRange)
                {
                    this.shootTarget = unit;
                    sawTarget = true;
                    break;
                }
            }
        }
        return sawTarget;
    }

    private bool IsViableTarget(InvasionUnit target)
    {
        // Checks both the reference and its GameObject, since destroyed Unity objects compare
        // equal to null.
        if (target == null ||
            target.gameObject == null ||
            !target.gameObject.activeInHierarchy ||
            target.IsDead)
        {
            return false;
        }
        return true;
    }
}
