/*
 * Turns left-mouse taps into unit selection and commands. Update times each press and, when
 * Clicked reports a tap, runs Selection and then Movement. Movement either announces a newly
 * selected unit or passes the same screen point to SetDestination, which raycasts into the scene
 * to select an own building, attack another building or move the selection. curSelUnit,
 * prevSelUnit, the command counter and the seconds-since-selection timer are shared by these steps
 * and decide whether a tap on a unit reselects it or becomes a move order.
 */
namespace Apex.Input
{
	using Apex;
	using UnityEngine;
	using System;
	using Apex.Units;
	using Apex.Services;
	using Apex.WorldGeometry;
	
	/// <summary>
	/// A very basic input receiver that only handles Unit selection and commanding.
	/// </summary>
	[AddComponentMenu("Apex/Input/Very basic input receiver")]
	[InputReceiver]
	[ApexComponent("Input")]
	public class InvasionInputReceiver : MonoBehaviour
	{
		private int playerNum = 1;
		private InputController inputController;

		[SerializeField]
		public MoveVisual moveVisual;
		[SerializeField]
		public Hud hud;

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
		
		/*
		 * Units where the user is actively commanding
		 */
		private InvasionUnit prevSelUnit;
		
		/// <summary>
		/// The unit that later taps command. SelectUnit sets it, and selecting an own building
		/// clears it. prevSelUnit keeps the unit it replaced, so Movement can tell a new selection
		/// from a repeat.
		/// </summary>
		private InvasionUnit curSelUnit;

		private Vector3 mousePosDown;

		/// <summary>
		/// Reset to 0 on each selection and raised by every SetDestination call, even one that
		/// returns early. While it is 0, the reselection guard in SelectUnit can apply.
		/// </summary>
		private int numTimesUserCommandedUnitSinceSelectingIt = 0;
		
		private float secondsSinceSelectingUnit = 0;

		private bool isPressingDown;

		private float secondsPressingDown;

		/// <summary>
		/// These flags make the selection analytics event and GameController.SelectedSomething fire
		/// only for the first selection of a game. hasCommandedUnitInThisGame does the same for the
		/// first command.
		/// </summary>
		private bool hasSelectedUnitInThisGame = false;

		private bool hasCommandedUnitInThisGame = false;

		/// <summary>
		/// While true, Update and FixedUpdate return at once, so tap handling, press timing and the
		/// selection timer all stop.
		/// </summary>
		private bool inputDisabled = false;

		private void Awake()
		{
			inputController = new InputController();
		}
				
		private void Update()
		{
			if(inputDisabled) 
			{
				return;
			}

			if(isPressingDown)
			{
				secondsPressingDown += Time.deltaTime;
			}

			// Selection runs first so that Movement sees the curSelUnit and prevSelUnit that
			// SelectUnit just set.
			if(Clicked())
			{
				bool curSelUnitIsUserUnit = Selection();
				
				Movement(curSelUnitIsUserUnit);
			}
		}

		private void FixedUpdate()
		{
			if(inputDisabled) 
			{
				return;
			}

			// Used to determine if we should show the move icon
			secondsSinceSelectingUnit += Time.deltaTime;
			
			if(curSelUnit != null && moveVisual.IsShowing && curSelUnit.ShouldHideMoveIcon())
			{
				curSelUnit.SetLookAtActiveToFalse();
				moveVisual.Hide();
			}
		}

		/// <summary>
		/// True only on the release frame, and only if the pointer moved less than 35 pixels in
		/// Manhattan distance and the press lasted under 0.5 seconds. Example: a release 20 pixels
		/// right and 10 up after 0.3 seconds gives 30 &lt; 35 and counts as a tap. A 40-pixel drag
		/// does not, so drags never select or command.
		/// </summary>
		private bool Clicked()
		{
			bool clicked = false;

			if(Input.GetMouseButtonDown(0))
			{
				mousePosDown = Input.mousePosition;
				secondsPressingDown = 0;
				isPressingDown = true;
			}
			
			if(Input.GetMouseButtonUp(0))
			{
				Vector3 diff = Input.mousePosition - mousePosDown;
				if(Mathf.Abs(diff.x) + Mathf.Abs(diff.y) < 35f 
				   && secondsPressingDown < 0.5f)
				{
					clicked = true;
				}

				isPressingDown = false;
				secondsPressingDown = 0;
			}

			return clicked;
		}
		
		/// <summary>
		/// Returns whether the tap selected a live InvasionUnit. On success it restarts the command
		/// counter and the selection timer, and it notifies the tutorial on every selection.
		/// </summary>
		private bool Selection()
		{
			bool shiftKeyDown = Input.GetKey(KeyCode.LeftShift); // hold shift to select more than 1
			
			// selecting 
			bool curSelUnitIsUserUnit = SelectUnit(Input.mousePosition, shiftKeyDown);

			// did select
			if(curSelUnitIsUserUnit)
			{
				numTimesUserCommandedUnitSinceSelectingIt = 0;
				secondsSinceSelectingUnit = 0;
				if(!hasSelectedUnitInThisGame)
				{
					hasSelectedUnitInThisGame = true;
					AnalyticsManager.Instance.LogEvent("UNIT_SELECTED", null);
					GameController.Instance.SelectedSomething();
				}

				TutorialController.Instance.Event_SelectedUnit();
			}

			return curSelUnitIsUserUnit;
		}

		/// <summary>
		/// A fresh selection of a different unit only plays the select sound and clears building
		/// highlights. Any other tap is treated as a command and sent to SetDestination with the
		/// same screen point, including a tap that reselected the same unit or hit nothing
		/// selectable.
		/// </summary>
		private void Movement(bool didSelectUnit)
		{
			bool selectedUnitIsDifferentThanPrevious = didSelectUnit && curSelUnit != prevSelUnit;

			if(selectedUnitIsDifferentThanPrevious)
			{
				Debug.Log("InvasionInputReceiver.Movement(): " + selectedUnitIsDifferentThanPrevious);

				Sounds.Instance.Play(Sounds.Instance.GS.select, 0.25f);
				curSelUnit.Selected();
				BuildingManager.Instance.HideSelectionVisuals();
			}
			else
			{
				Debug.Log("InvasionInputReceiver.Movement(): " + selectedUnitIsDifferentThanPrevious);

				if(curSelUnit != null) 
				{
					Debug.Log("InvasionInputReceiver.Movement(): curSelUnit = " + curSelUnit);

					Sounds.Instance.Play(Sounds.Instance.GS.light_click, 1.0f);
				}
				
				bool shiftKeyDown = Input.GetKey(KeyCode.LeftShift); // hold shift to select more than 1
				SetDestination(Input.mousePosition, shiftKeyDown);

				// Checked after SetDestination, which clears curSelUnit when an own building is
				// chosen, so that tap does not count as the first command.
				if(!hasCommandedUnitInThisGame && curSelUnit != null)
				{
					hasCommandedUnitInThisGame = true;
					TutorialController.Instance.Event_MovedUnit();
					AnalyticsManager.Instance.LogEvent("UNIT_COMMANDED", null);
				}
			}
		}
		
		/// <summary>
		/// Raycasts the units layer up to 1000 units from the main camera. Only a selectable facade
		/// whose object carries a live InvasionUnit is toggled into the selection. The Apex facade
		/// and steering component are handed to the unit here, and InvasionUnit needs them to stop
		/// and to track stopping.
		/// </summary>
		private bool SelectUnit(Vector3 screenPos, bool append)
		{
			if(numTimesUserCommandedUnitSinceSelectingIt == 0 
			   && curSelUnit != null 
			   && !curSelUnit.IsDead
			   && secondsSinceSelectingUnit < 1.5f)
			{
				// if the user hasn't sent the unit anywhere since selecting it,
				// and they recently sent it (or it still is)
				// they will intersect any stacked units.
				// so don't let them re-select it again until 
				// the unit stops.
				return false;
			}

			bool unitNowSelected = false;

			IUnitFacade unit = null;

			
			// grab only units
			Collider col = Apex.Services.UnityServices.mainCamera.GetColliderAtPosition(
				screenPos, Layers.units, 1000f);
			if (col != null)
			{
				unit = col.GetUnitFacade(true);
			}


			if(unit != null && unit.isSelectable)
			{
				InvasionUnit invUnit = unit.gameObject.GetComponent<InvasionUnit>();

				if(invUnit != null && !invUnit.IsDead)
				{
					GameServices.gameStateManager.unitSelection.ToggleSelected(unit, append);
					unitNowSelected = true;
					
					prevSelUnit = curSelUnit;
					curSelUnit = invUnit;

					if(curSelUnit != null)
					{
						hud.SelectBuilding(null);

						curSelUnit.SetApexUnit(unit);

						curSelUnit.SetApexSteerableUnitComp(unit.gameObject.GetComponent<Apex.Steering.SteerableUnitComponent>());

						if(curSelUnit.IsMoving && !curSelUnit.ShouldHideMoveIcon())
						{
							moveVisual.Show(curSelUnit.MoveLoc, false);
						}
						else
						{
							moveVisual.Hide();
						}
					}
				}

			}
			
			return unitNowSelected;
		}
		
		/// <summary>
		/// Blocks are tested before terrain, so a hit on a building or block decides the outcome
		/// even if terrain lies behind it, and terrain is only tried when a unit is selected. An
		/// InvalidDestinationComponent on the hit collider cancels the command, either for its
		/// whole object or only when the hit point falls inside onlySubArea.
		/// </summary>
		private void SetDestination(Vector3 destination, bool append)
		{
			numTimesUserCommandedUnitSinceSelectingIt++;

			RaycastHit raycastHit;

			// check if click on Unit or Destination
			if (Apex.Services.UnityServices.mainCamera.ScreenToLayerHit(destination, Layers.blocks, 1000f, out raycastHit))
			{
				InvalidDestinationComponent invalidDestinationComponent = 
					raycastHit.collider.GetComponent<InvalidDestinationComponent>();
				if(invalidDestinationComponent != null)
				{
					// if it is a InvalidDestinationComponent
					if(invalidDestinationComponent.entireTransform) 
					{
						// don't let them move to this location
						return;
					}
					else
					{
						// not the entire transform, check if point isn't in the sub area mentioned
						if(invalidDestinationComponent.onlySubArea.Contains(raycastHit.point))
						{
							// if the area is in the sub area - don't let him move here
							return;
						}
					}
				}

				if (raycastHit.collider != null)
				{
					Building building = raycastHit.collider.gameObject.GetComponent<Building>();
					hud.SelectBuilding(building);
					// A building of the local player becomes the selection. The current unit is
					// dropped and every unit and building highlight is cleared before this one is
					// shown.
					if(building != null && building.PlayerNum == GameController.Instance.LocalPlayerNum)
					{
						curSelUnit = null;
						moveVisual.Hide();
						InvasionUnitManager.Instance.HideSelectionVisuals();
						BuildingManager.Instance.HideSelectionVisuals();
						building.selectionVisual.SetActive(true);

						Sounds.Instance.Play(Sounds.Instance.GS.select, 0.25f);
						GameController.Instance.SelectedSomething();
					}
					else
					{
						bool targetIsInRange = false;

						if(building != null)
						{
							if(curSelUnit != null)
							{
								// True when the building is already within the unit's shooting
								// range. In that case the unit has been stopped and no move order
								// follows.
								targetIsInRange = curSelUnit.SetShootTarget(building);
								moveVisual.Hide();

								Sounds.Instance.Play(Sounds.Instance.GS.tap, 1.0f);
								curSelUnit.SetAttack();

								TutorialController.Instance.Event_AttackedBuilding();
							}

							BuildingManager.Instance.HideSelectionVisuals();
							building.selectionVisual.SetActive(true);
						}
						else if(curSelUnit != null)
						{
							curSelUnit.SetShootTarget(null);

							curSelUnit.MoveLoc = raycastHit.point;

							moveVisual.Show(raycastHit.point, true);

							Sounds.Instance.Play(Sounds.Instance.GS.light_click, 1.0f);
						}

						// An out-of-range building, or a block with no building, moves the whole
						// selection group to the hit point, not just curSelUnit, with left shift
						// passed as append.
						if(!targetIsInRange && curSelUnit != null)
						{
							Debug.Log("InvasionInputReceiver.SetDestination(): Target not in range, move to destination");
							IGrouping<IUnitFacade> selected = GameServices.gameStateManager.unitSelection.selected;
							selected.MoveTo(raycastHit.point, append);
						}
					}
				}
			}
			else if (curSelUnit != null && Apex.Services.UnityServices.mainCamera.ScreenToLayerHit(destination, Layers.terrain, 1000f, out raycastHit))
			{
				InvalidDestinationComponent invalidDestinationComponent = 
					raycastHit.collider.GetComponent<InvalidDestinationComponent>();
				if(invalidDestinationComponent != null)
				{
					// if it is a InvalidDestinationComponent
					if(invalidDestinationComponent.entireTransform) 
					{
						// don't let them move to this location
						return;
					}
					else
					{
						// not the entire transform, check if point isn't in the sub area mentioned
						if(invalidDestinationComponent.onlySubArea.Contains(raycastHit.point))
						{
							// if the area is in the sub area - don't let him move here
							return;
						}
					}
				}

				// The whole selection moves, but only curSelUnit has its target cleared, its
				// MoveLoc set and the marker shown.
				IGrouping<IUnitFacade> selected = GameServices.gameStateManager.unitSelection.selected;

				selected.MoveTo(raycastHit.point, append);

				if(curSelUnit != null)
				{
					curSelUnit.SetShootTarget(null);

					curSelUnit.MoveLoc = raycastHit.point;

					moveVisual.Show(raycastHit.point, true);
				}
			}
		}

		/// <summary>
		/// Pausing also freezes the selection timer, so the 1.5-second guard in SelectUnit resumes
		/// where it stopped.
		/// </summary>
		public void DisableInput()
		{
			inputDisabled = true;
		}

		public void EnableInput()
		{
			inputDisabled = false;
		}
	}
}
