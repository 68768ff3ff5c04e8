/*
 * Keeps the game-side state of one unit: hit points, movement and attack targets, and the timers
 * that decide when it has stopped or reached its goal. Start sets hit points from the unit type
 * and registers with InvasionUnitManager. The input receiver later hands in the Apex facade and
 * steering component, and commands arrive through MoveLoc and SetShootTarget. Attacked drives
 * death, and Update removes the unit about three seconds after it dies.
 */
using UnityEngine;
using System;

using Apex.WorldGeometry;
using Apex.Units;

public class InvasionUnit : MonoBehaviour 
{
	public enum UnitType
	{
		Melee, ShortRange, LongRange
	};

	[SerializeField]
	private UnitType unitType;

	[SerializeField]
	private HealthBar healthBar;

	[SerializeField]
	private Shooter shooter;

	[SerializeField]
	private UnitVisual unitVisual;

	[SerializeField]
	private UnitVoice unitVoice;

	private Vector3 moveLoc;

	private Vector3 targetLoc;

	private bool isMoving;

	private bool isTargeting;

	private bool isDead;

	private float secondsDead = 0;

	private Apex.Units.IUnitFacade apexUnit;

	private Apex.Steering.SteerableUnitComponent apexSteerableUnitComp;

	[SerializeField]
	private UnitComponent unitComponent;
	
	private int playerNum = 1;
	
	private Rigidbody rigidBody;

	private float totHitPoints = 0;

	private float curHitPoints = 0;

	/// <summary>
	/// IsStopped becomes true once the steering speed has stayed at zero for 2 seconds. Any
	/// movement or a new MoveLoc resets timeStopped.
	/// </summary>
	private float minTimeStopped = 2;

	private float timeStopped = 0;

	private float secondsSinceSettingDestination = 0;

	private bool alreadyAtDest = false;

	public int PlayerNum 
	{
		get 
		{
			return playerNum; 
		}
		set 
		{
			playerNum = value;
		}
	}

	public UnitComponent UnitComponent 
	{
		get { return unitComponent; }
	}

	
	private void Awake()
	{
		unitVoice.UnitType = unitType;
	}

	// Use this for initialization
	void Start () 
	{
		rigidBody = gameObject.GetComponent<Rigidbody>();

		if(unitType == UnitType.Melee)
		{
			totHitPoints = 60;
		}
		else if(unitType == UnitType.ShortRange)
		{
			totHitPoints = 50;
		}
		else if(unitType == UnitType.LongRange)
		{
			totHitPoints = 25;
		}

		curHitPoints = totHitPoints;

		healthBar.gameObject.SetActive(false);

		InvasionUnitManager.Instance.AddUnit(this);
	}
	
	// Update is called once per frame
	void Update () 
	{
		// The steering component is known only after SetApexSteerableUnitComp, so stop and arrival
		// tracking runs only for units that have been selected at least once.
		if(apexSteerableUnitComp != null)
		{
			float speed = apexSteerableUnitComp.speed;
			float absSpeed = Math.Abs(speed);
			if(absSpeed <= 0.0f)
			{
				timeStopped += Time.deltaTime;

				unitVisual.SetSpeed(0.0f);

				// if not already knows unit is at the dest
				if(!alreadyAtDest)
				{
					unitVisual.LookAtActive = false;
					alreadyAtDest = true;
					shooter.ArrivedAtNewDest();
				}
			}
			else
			{
				timeStopped = 0;
				alreadyAtDest = false;
			}
			unitVisual.SetSpeed(speed);
		}

		if(isDead)
		{
			secondsDead += Time.deltaTime;

			unitVisual.SetSpeed(0);

			// About 3 seconds after Die, the unit leaves the manager's list and its object is
			// deactivated, not destroyed.
			if(secondsDead > 3.0f)
			{
				RemoveUnit();
			}
		}
	}

	private void FixedUpdate()
	{
		secondsSinceSettingDestination += Time.deltaTime;
	}

	public bool IsMoving
	{
		get { return isMoving; }
	}

	public bool IsTargeting
	{
		get { return isTargeting; }
	}

	public bool IsStopped()
	{
		return timeStopped >= minTimeStopped;
	}

	public void SetApexUnit(Apex.Units.IUnitFacade u)
	{
		apexUnit = u;
	}

	public void SetApexSteerableUnitComp(Apex.Steering.SteerableUnitComponent c)
	{
		apexSteerableUnitComp = c;
	}

	public void SetAttack()
	{
		unitVoice.SetAttack();
	}

	public void Selected()
	{
		unitVoice.Selected();
	}

	public void Built()
	{
		unitVoice.Built();
	}

	public Vector3 MoveLoc
	{
		get
		{
			return moveLoc;
		}
		// Ignored for dead units. Setting a destination drops any shoot target, faces the unit
		// toward the point and restarts the stop and destination timers.
		set
		{
			if(!isDead) 
			{
				isTargeting = false;
				isMoving = true;

				moveLoc = value;

				unitVisual.LookAtActive = true;
				unitVisual.LookAt = value;

				shooter.SetShootTarget(null);

				timeStopped = 0;
				secondsSinceSettingDestination = 0;
				alreadyAtDest = true;

				unitVoice.Moved();
			}
		}
	}

	/// <summary>
	/// True only once the destination is at least 0.5 seconds old and the unit is within 1 world
	/// unit of MoveLoc.
	/// </summary>
	public bool ShouldHideMoveIcon()
	{
		bool shouldHideMoveIcon = false;
		if(secondsSinceSettingDestination >= 0.5f && VeryCloseToDest())
		{
			shouldHideMoveIcon = true;
		}
		return shouldHideMoveIcon;
	}

	public bool VeryCloseToDest()
	{
		float distToMoveLoc = Vector3.Distance(moveLoc, gameObject.transform.position);

		return distToMoveLoc < 1.0f;
	}

	public Vector3 TargetLoc
	{
		get { return targetLoc; }
	}

	/// <summary>
	/// Returns the remaining hit points, never below 0. Example: a LongRange unit (25) hit for 10
	/// keeps 15 and shows a 0.6 bar, and a further 20 clamps to 0 and calls Die. The bar only
	/// appears after the first hit.
	/// </summary>
	public float Attacked(float damage) 
	{
		curHitPoints -= damage;

		if(curHitPoints < 0)
		{
			curHitPoints = 0;
		}

		if(healthBar != null)
		{
			if(!isDead && !healthBar.gameObject.activeInHierarchy)
			{
				healthBar.gameObject.SetActive(true);
			}
			healthBar.SetFillPct(curHitPoints/totHitPoints);
		}

		if(curHitPoints <= 0)
		{
			Die();
		}

		return curHitPoints;
	}

	private void Die()
	{
		// Keeps repeated hits on a dead unit from re-running the death sequence.
		if(isDead) 
		{
			return;
		}

		isDead = true;
		healthBar.gameObject.SetActive(false);
		unitComponent.selectionVisual.SetActive(false);
		Destroy(shooter);
		// The steering reference is only set from input, so the component is looked up here for a
		// unit that was never selected.
		GetComponent<Apex.Steering.SteerableUnitComponent>().enabled = false;

		unitVisual.Die();
		unitVoice.Died();
	}

	private void RemoveUnit()
	{
		InvasionUnitManager.Instance.RemoveUnit(this);
		gameObject.SetActive(false);
	}

	// return true if target in range
	public bool SetShootTarget(Building b)
	{
		GameObject targetObj = null;

		if(b != null)
		{
			Vector3 pos = b.gameObject.transform.position;

			targetLoc = new Vector3(pos.x, pos.y + b.gameObject.transform.lossyScale.y/2.0f, pos.z);
			
			targetObj = b.gameObject;
			
			unitVisual.LookAt = pos;
			unitVisual.LookAtActive = true;
		}

		isTargeting = true;
		isMoving = false;

		bool targetIsInRange = shooter.SetShootTarget(targetObj);

		if(targetIsInRange)
		{
			apexUnit.Stop();
		}

		secondsSinceSettingDestination = 0;

		return targetIsInRange;
	}

	public void AttackRangeReached()
	{
		apexUnit.Stop();
	}

	public void Attack()
	{
		apexUnit.Stop();
		unitVisual.Attack();
		unitVoice.Attack();
	}

	public void SetLookAtActiveToFalse()
	{
		unitVisual.LookAtActive = false;
	}

	public Shooter Shooter 
	{
		get { return shooter; }
	}

	public UnitType UnitTypeVal
	{
		get{ return unitType; }
	}

	public bool IsDead
	{
		get{ return isDead; }
	}
}
