/*
 * Enforces the board-game rules on a shared BoardState: it checks and performs unit moves, drops,
 * splits, teleports and recruitment, purchases and sales, and city building and upgrades, and it
 * applies the results of fights, searches and strategic events. Purchases, recruitment and city
 * work pair a Can… test with an executing method that throws when the test fails, while moves and
 * drops return false instead. An executing method changes the BoardState, consults or informs the
 * current scenario, and raises events for listeners. NextTurn advances the board and calls DoTurn,
 * which resets the turn multipliers and handles events, income, upkeep and healing. Capitals come
 * from MapInfo unless SetDynamicCapitals(true) switches to a per-civilization table.
 */
namespace PRIREREN {
	using System;
	using System.Collections.Generic;
	using PRIREREN.Scenarii;
	using PRIREREN.SubUnits;
	using PRIREREN.Enums;
	using PRIREREN.Items;

	/// <summary>
	/// Serialized with the game. Every event below is marked [field: NonSerialized], which puts the
	/// attribute on the event's backing delegate field, so subscribers are not saved and each event
	/// is null again after deserialization.
	/// </summary>
	[System.Serializable]
	public class BoardRulesManager {

		/// <summary>
		/// Income factor for CPU-driven players on Easy, applied in DoTurn: a region worth 20
		/// yields Convert.ToInt32(20 * 0.9f) = 18.
		/// </summary>
		private const float _EASY_MODE_AI_INCOME_MULTIPLIER = 0.9f;

		/// <summary>
		/// Income factor for CPU-driven players on Hard: a region worth 20 yields
		/// Convert.ToInt32(20 * 1.10f) = 22. Medium difficulty and human players use 1.0.
		/// </summary>
		private const float _HARD_MODE_AI_INCOME_MULTIPLIER = 1.10f;

		/// <summary>
		/// Raised at the end of ApplyFightingResultFromFight when the defender is not a
		/// MonsterUnit, after any civilization destruction has been applied.
		/// </summary>
		[field: NonSerialized]
		public event FightResultAppliedHandler FightResultApplied;
		public delegate void FightResultAppliedHandler(Unit attacker, Unit defender, PRIREREN.RuleManagers.FightingRuleManager.FightingPuzzleResult result);

		/// <summary>
		/// Raised instead of FightResultApplied when the defender is a MonsterUnit. hasWon is the
		/// attacker's victory, the item is the special location's reward whether or not it was
		/// received, and hasGotItem tells which.
		/// </summary>
		[field: NonSerialized]
		public event MonsterResultAppliedHandler MonsterResultApplied;
		public delegate void MonsterResultAppliedHandler(Unit attacker, Unit defender, bool hasWon, PRIREREN.Items.Item supposedToBeEarnedItem, bool hasGotItem);

		/// <summary>
		/// Raised at the end of AddSearchRewardToPlayer with the unit on the searched region and
		/// the money granted, which is zero on failure.
		/// </summary>
		[field: NonSerialized]
		public event SearchRegionSearchedHandler SearchRegionSearched;
		public delegate void SearchRegionSearchedHandler(Unit searchingUnit, bool hasGotItem, int earnedMoney);

		/// <summary>
		/// Raised by MoveUnit (only when a listener is attached) and directly by TeleportSubUnits,
		/// SplitUnit, RecruitUnit and EscapeFight. The unit passed may be a temporary Army whose
		/// sub-units were merged into another unit.
		/// </summary>
		[field: NonSerialized]
		public event UnitMovedHandler UnitMoved;
		public delegate void UnitMovedHandler(Unit unit, int sourceRegion, int destinationRegion);

		/// <summary>
		/// Raised after DropUnit or RecruitUnit places or merges a unit, with the unit that now
		/// stands in the region; after a merge this is the receiving unit.
		/// </summary>
		[field: NonSerialized]
		public event UnitDroppedHandler UnitDropped;
		public delegate void UnitDroppedHandler(Unit targetUnit);

		[field: NonSerialized]
		public event TurnEndedHandler TurnEnded;
		public delegate void TurnEndedHandler();

		/// <summary>
		/// Raised at the start of DoTurn. Because it is a bool-returning multicast delegate, the
		/// value from the last handler invoked decides whether the rest of the turn runs, and false
		/// stops it.
		/// </summary>
		[field: NonSerialized]
		public event TurnStartedHandler TurnStarted;
		public delegate bool TurnStartedHandler();

		/// <summary>
		/// Raised when an action sends a unit into an enemy-held region. The board is left
		/// unchanged, and the fight is settled later through ApplyFightingResultFromFight or
		/// EscapeFight. attackerRegion is 0 for drops, recruits and teleports, where the attacker
		/// has no region of its own.
		/// </summary>
		[field: NonSerialized]
		public event HostileUnitEncounteredHandler HostileUnitEncountered;
		public delegate void HostileUnitEncounteredHandler(Unit attacker, Unit defender, int defenderRegion, int attackerRegion);

		/// <summary>
		/// amount is either a region's income before the city-level factor, which travels
		/// separately in multiplier, or one unit's upkeep as a negative number with a multiplier of
		/// 1.
		/// </summary>
		[field: NonSerialized]
		public event MoneyAddedHandler MoneyAdded;
		public delegate void MoneyAddedHandler(int region, int amount, float multiplier);

		/// <summary>
		/// Raised in DoTurn when a pending event is applied at the start of a human player's turn.
		/// </summary>
		[field: NonSerialized]
		public event StrategicEventTriggeredHandler StrategicEventTriggered;
		public delegate void StrategicEventTriggeredHandler(StrategicEvent evt);

		/// <summary>
		/// Raised by ApplyCurrentEvent after an event with a puzzle game has been applied with its
		/// gauge count.
		/// </summary>
		[field: NonSerialized]
		public event CurrentEventAppliedHandler CurrentEventApplied;
		public delegate void CurrentEventAppliedHandler(StrategicEvent evt);

		/// <summary>
		/// Raised by DestroyCivilization after the civilization's units, cities and regions have
		/// been cleared.
		/// </summary>
		[field: NonSerialized]
		public event CivilizationDestroyedHandler CivilizationDestroyed;
		public delegate void CivilizationDestroyedHandler(Enums.CivilizationType civilization);

		/// <summary>
		/// Raised by ExecuteSubUnit after the sub-unit is removed. The region given is the one its
		/// unit held before any removal.
		/// </summary>
		[field: NonSerialized]
		public event SubUnitExecutedHandler SubUnitExecuted;
		public delegate void SubUnitExecutedHandler(SubUnit subUnit, int regionID, float duration, bool playSound);

		/// <summary>
		/// Raised only through SendRegionCentringCommandToVisual, which passes its arguments
		/// unchanged.
		/// </summary>
		[field: NonSerialized]
		public event RegionCentredLockedHandler RegionCentredLocked;
		public delegate void RegionCentredLockedHandler(int regionID, float duration);

		/// <summary>
		/// Raised only through SendSpecialDropNoiseToVisual.
		/// </summary>
		[field: NonSerialized]
		public event UnitDropSoundRequiredHandler UnitDropSoundRequired;
		public delegate void UnitDropSoundRequiredHandler(int regionID);

		/// <summary>
		/// Raised only through AddScore. The call sites in this class add points only for a human
		/// current player.
		/// </summary>
		[field: NonSerialized]
		public event ScoreAddedHandler ScoreAdded;
		public delegate void ScoreAddedHandler(int scoreToAdd);

		/// <summary>
		/// Keeps the given board and difficulty. Dynamic capitals stay off (_dynamicCapitals is
		/// null) until SetDynamicCapitals(true) is called.
		/// </summary>
		public BoardRulesManager(BoardState state, Enums.Difficulty difficulty){
			_boardState = state;
			_difficulty = difficulty;
		}

		/// <summary>
		/// Factor applied to every recruitment cost through Convert.ToInt32(cost * factor). It is
		/// reset to 1.0 by each DoTurn, so a change lasts one turn.
		/// </summary>
		private float _recruitPriceMultiplier = 1.0f;
		public float RecruitPriceMultiplier {
			get { return _recruitPriceMultiplier; }
			set { _recruitPriceMultiplier = value; }
		}

		/// <summary>
		/// Factor applied to region income. Each DoTurn overwrites it from the difficulty and from
		/// whether the current player is CPU-driven, so a value set between turns lasts only until
		/// the next DoTurn.
		/// </summary>
		private float _regionIncomeMultiplier = 1.0f;
		public float RegionIncomeMultiplier {
			get { return _regionIncomeMultiplier; }
			set { _regionIncomeMultiplier = value; }
		}

		/// <summary>
		/// Civilizations whose heroes no longer respawn in NextTurn. Being listed also makes a
		/// civilization with no hero on the board liable to destruction after a fight.
		/// </summary>
		private List<PRIREREN.Enums.CivilizationType> _antiRespawnList = new List<PRIREREN.Enums.CivilizationType>();
		/// <summary>
		/// Set by DoTurn or DisableFirstTurn and never cleared in this class.
		/// </summary>
		private bool _firstTurnDone = false;

		/// <summary>
		/// Null means capitals are the fixed initial positions from MapInfo. Otherwise it maps each
		/// of the five civilizations to its capital region, with 0 meaning the civilization
		/// currently has no capital.
		/// </summary>
		private Dictionary<Enums.CivilizationType,int> _dynamicCapitals;

		/// <summary>
		/// Write-only. Turning it off stops DoTurn from drawing random strategic events, but a
		/// pending _currentEvent is still applied.
		/// </summary>
		public bool RandomEventsEnabled {
			set { _randomEventsEnabled = value; }
		}

		private bool _randomEventsEnabled = true;

		/// <summary>
		/// Pending strategic event. DoTurn applies and announces it, or fills it with a random
		/// draw, and ApplyCurrentEvent clears it.
		/// </summary>
		private StrategicEvent _currentEvent;

		public bool FirstTurnDone {
			get { return _firstTurnDone; }
		}

		public StrategicEvent CurrentEvent {
			get { return _currentEvent; }
			set { _currentEvent = value; }
		}

		private Enums.Difficulty _difficulty = Enums.Difficulty.Medium;

		/// <summary>
		/// The difficulty relative to this instance of BoardRulesManager
		/// 
		/// Note: Do not try to make this private since an event handler may want it.
		/// </summary>
		/// <value>The difficulty.</value>
		public Enums.Difficulty Difficulty {
			get { return _difficulty; }
		}

		/// <summary>
		/// Holds the special location's item while a monster fight is processed. It is set before
		/// LookForVariations runs with this manager; whatever it holds afterwards is the item
		/// inserted or reported destroyed, and then it is reset to null.
		/// </summary>
		PRIREREN.Items.Item _tmpItemStorageForVariation;
		public PRIREREN.Items.Item TmpItemStorageForVariation {
			get { return _tmpItemStorageForVariation; }
			set { _tmpItemStorageForVariation = value; }
		}

		// attributes
		private BoardState _boardState;

		public BoardState BoardState {
			get { return _boardState; }
		}

		/// <summary>
		/// Invokes ScoreAdded directly, so a listener must be attached; each caller in this class
		/// tests ScoreAdded != null first.
		/// </summary>
		public void AddScore(int scoreToAdd){
			ScoreAdded(scoreToAdd);
		}

		/// <summary>
		/// With true, rebuilds the table from the MapInfo initial positions and discards any
		/// capitals moved since. With false, drops the table so capitals fall back to those fixed
		/// positions.
		/// </summary>
		public void SetDynamicCapitals(bool yesNo){
			if(!yesNo){
				_dynamicCapitals = null;
			}else{
				_dynamicCapitals = new Dictionary<Enums.CivilizationType, int>();
				// Only these five civilizations get entries. While the table is active, the
				// dictionary indexer used elsewhere throws KeyNotFoundException for any other
				// civilization.
				Enums.CivilizationType[] civs = new PRIREREN.Enums.CivilizationType[]{Enums.CivilizationType.Rome,
					Enums.CivilizationType.Grece,
					Enums.CivilizationType.Perse,
					Enums.CivilizationType.Egypte,
					Enums.CivilizationType.Carthage
				};
				foreach(Enums.CivilizationType civ in civs){
					_dynamicCapitals.Add(civ, MapInfo.Instance.GetCapitalInitialPosition(civ));
				}
			}
		}

		/// <summary>
		/// Lists the neighbours that CanDropUnitToRegion accepts. Unlike CanMoveUnitToRegion, it
		/// does not consult the unit's own CanMoveToRegion or the scenario restrictors.
		/// </summary>
		public List<int> GetUnitReachableRegions(Unit testedUnit, int unitSourceRegion){
			List<int> regions = MapInfo.Instance.GetNeighbours(unitSourceRegion);
			List<int> result = new List<int>();
			if(regions.Count > 0){
				foreach(int currentRegion in regions){
					if(CanDropUnitToRegion(testedUnit ,currentRegion)){
						result.Add(currentRegion);
					}
				}
			}
			return result;
		}
		/// <summary>
		/// Region 0 stands for no region. After that come the unit's own restriction, adjacency and
		/// the drop rules, and last the scenario restrictors. The restrictors are told whether the
		/// current player is human, not whether the unit's owner is.
		/// </summary>
		public bool CanMoveUnitToRegion (Unit unit, int sourceRegion, int destinationRegion)
		{
			if (sourceRegion == 0 || destinationRegion == 0) {
				return false;
			}
            if(!unit.CanMoveToRegion(destinationRegion))
            {
                return false;
            }
			if (!MapInfo.Instance.GetNeighbours (sourceRegion).Contains (destinationRegion)) {
				Logger.Log ("[BoardRulesManager] CanMoveUnitToRegion() failed: region " + destinationRegion + " is not a neighbour of region " + sourceRegion);
				return false;
			}
			return CanDropUnitToRegion (unit, destinationRegion) && ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization (new UnitDisplacementEvent (sourceRegion, destinationRegion, unit.Civilization, unit.SubUnits), !GetCurrentPlayer ().CPUDriven);
		}

		/// <summary>
		/// Placement rules for a unit arriving in a region, ignoring adjacency and movement. An
		/// Army may join a friendly unit, attack an enemy land unit or enter empty land. A Ship may
		/// attack an enemy ship or enter empty sea, and never enters a region held by a friendly
		/// unit.
		/// </summary>
		public bool CanDropUnitToRegion(Unit unit, int destinationRegion){
			if(destinationRegion == 0)	return false;
			// Records whether the arriving unit carries a Personnage, since a merged unit may hold
			// at most one.
			bool personnage = false;
			foreach(SubUnit su in unit.SubUnits){
				if (su is PRIREREN.SubUnits.Personnage) { personnage = true; }
			}	
			
			
			Unit targetUnit = _boardState.UnitForRegion (destinationRegion);
			if (unit is Army) {
				if (targetUnit != null) {
					if (targetUnit.Civilization == unit.Civilization) {
						// Merge limit: with 4 sub-units already there and 3 arriving, the drop is
						// refused when 7 exceeds Unit.MAX_SUBUNITS.
						if (targetUnit.SubUnits.Count + unit.SubUnits.Count > Unit.MAX_SUBUNITS) { return false; }
						if(targetUnit.ContainsPersonnage() && personnage) { return false; }
						return true;
					} else {
						// An army cannot attack a ship. Any other enemy unit is a valid target,
						// and the calling method then starts a fight.
						if (targetUnit is Ship) {
							return false;
						} else {
							return true;
						}
					}
				} else {
					// An army cannot enter an empty sea region.
					if (MapInfo.Instance.IsSea (destinationRegion)) {
						return false;
					}
					return true;
				}
			}else if(unit is Ship){
				if(targetUnit != null){
					// Ships do not merge, so a friendly unit blocks the region.
					if(targetUnit.Civilization == unit.Civilization){
						return false;
					}else{
						if(targetUnit is Ship){
							return true;
						}else{
							return false;
						}
					}
				} else {
					if (MapInfo.Instance.IsSea (destinationRegion)) {
						return true;
					} else {
						return false;
					}
				}
			} else {
				// A unit that is neither an Army nor a Ship is not handled and raises.
				throw new SystemException("Unknown type");
			}
		}

		/// <summary>
		/// Returns false and changes nothing when CanMoveUnitToRegion refuses. On success, the unit
		/// merges into a friendly unit, triggers a fight, or moves into the empty region; in each
		/// case the scenario then receives a UnitDisplacementEvent and UnitMoved is raised.
		/// </summary>
		public bool MoveUnit(Unit unitToMove, int regionID){
			Logger.Log("[BoardRulesManager] call to MoveUnit");
			int currentRegion = _boardState.RegionForUnit(unitToMove);
			if(CanMoveUnitToRegion(unitToMove, currentRegion, regionID)){
				// The unit's OnMove is skipped when the destination equals the current region.
				if(regionID != currentRegion)	unitToMove.OnMove();
				Unit unit = _boardState.UnitForRegion(regionID);
				if(unit != null){
					if(unit.Civilization == unitToMove.Civilization){
						Logger.Log("[BoardRulesManager] Merging with " + unit.Label);
						// The bonus goes to the unit that was already in the region, which is the
						// receiving side of MergeUnits.
						_boardState.MergeUnits(unitToMove, unit);
						addPersonnageMovementBonusToUnit(unit);
					}else{
						Logger.Log("[BoardRulesManager] Fighting with " + unit.Label);
						// The board is not changed here. The listener runs the fight, and the
						// source region is passed so that a retreat can return the unit there.
						HostileUnitEncountered(unitToMove, unit, regionID, currentRegion);
					}
				}else{
					_boardState.MoveUnitToRegion(unitToMove, regionID);
					addPersonnageMovementBonusToUnit(unitToMove);
				}
			// Fights are reported too, with the intended destination rather than the region where
			// the unit ends up.
			ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new UnitDisplacementEvent(currentRegion, regionID, unitToMove.Civilization, unitToMove.SubUnits));
			if(UnitMoved != null){
				UnitMoved(unitToMove, currentRegion, regionID);
			}else{
				Logger.Log("[BoardRulesManager] Nobody to receive UnitMoved event");
			}
				return true;
			}else return false;
		}
		
		/// <summary>
		/// Places a unit by the drop rules alone, with no adjacency check, movement cost or
		/// scenario restrictors. This class uses it to respawn heroes and to return retreating
		/// attackers. It returns false without effect when the drop is refused.
		/// </summary>
		public bool DropUnit(Unit unitToDrop, int regionID){
			Logger.Log("[BoardRulesManager] call to DropUnit");
			if(CanDropUnitToRegion(unitToDrop, regionID)){
				Unit unit = _boardState.UnitForRegion(regionID);
				if(unit != null){
					if(unit.Civilization == unitToDrop.Civilization){
						Logger.Log("[BoardRulesManager] Merging with " + unit.Label);
						_boardState.MergeUnits(unitToDrop, unit);
						UnitDropped(unit);
					}else{
						Logger.Log("[BoardRulesManager] Fighting with " + unit.Label);
						// An attacker region of 0 marks a unit with no region to fall back to;
						// EscapeFight does nothing for such a unit.
						HostileUnitEncountered(unitToDrop, unit, regionID, 0);
					}
				}else{
					_boardState.AddUnit(unitToDrop, regionID);
					UnitDropped(unitToDrop);
				}
				return true;
			}else return false;
		}

        /// <summary>
        /// Moves chosen sub-units to any region the drop rules accept, with no adjacency, movement
        /// or restrictor checks. The sub-units are gathered into a temporary Army of the source's
        /// civilization. If any of them is not in the source, the method returns false before the
        /// board is touched.
        /// </summary>
        public bool TeleportSubUnits(Unit startingRegionUnit, List<SubUnit> subUnitsToTeleport, int destinationRegion)
        {
            if(subUnitsToTeleport.Count > startingRegionUnit.SubUnits.Count)  return false;
            Army army = new Army(String.Empty,startingRegionUnit.Civilization);
            foreach (SubUnit su in subUnitsToTeleport)
            {
                if (!startingRegionUnit.SubUnits.Contains(su)) return false;
                army.AddSubUnit(su);
            }

            if (CanDropUnitToRegion(army, destinationRegion))
            {
                // Read before the sub-units are removed, because an emptied non-ship source is
                // taken off the board and would no longer have a region.
                int startingRegion = GetRegionForUnit(startingRegionUnit);
                foreach (SubUnit su in army.SubUnits)
                {
                    startingRegionUnit.RemoveSubUnit(su);
                }
                // An emptied Ship stays on the board; any other emptied unit is removed.
                if (startingRegionUnit.SubUnits.Count == 0 && !(startingRegionUnit is Ship))
                {
                    _boardState.RemoveUnit(startingRegionUnit);
                }
                Unit destination = _boardState.UnitForRegion(destinationRegion);
                if (destination != null)
                {
                    if (destination.Civilization == startingRegionUnit.Civilization)
                    {
                        // On a friendly destination, the sub-units join the existing unit one by
                        // one and the temporary Army is not placed.
                        foreach (SubUnit su in army.SubUnits)
                        {
                            destination.AddSubUnit(su);
                        }
                    }
                    else
                    {
                        HostileUnitEncountered(army, destination, destinationRegion, 0);
                    }
                }
                else
                {
                    _boardState.AddUnit(army, destinationRegion);
                }
                // Raised with the temporary Army in all three outcomes, including a merge where
                // that Army never reached the board.
                UnitMoved(army, startingRegion, destinationRegion);
                return true;
            }
            else
            {
                return false;
            }
            
        }

		/// <summary>
		/// Moves some sub-units of a unit to a neighbouring region. It returns true with no change
		/// when the destination is the unit's own region, and throws SystemException for an empty
		/// list. It returns false when a sub-unit is foreign or has no movement points, when the
		/// region is not adjacent, or when the drop rules or restrictors refuse.
		/// </summary>
		public bool SplitUnit(Unit unit, List<SubUnit> subUnits, int destinationRegion)
		{
			Logger.Log ("[BoardRulesManager] call to SplitUnit: " + subUnits.Count + " from " + GetRegionForUnit(unit) + " to " + destinationRegion);
			int startingRegion = _boardState.RegionForUnit (unit);
			if (startingRegion == destinationRegion) {
				return true;
			}
			if (unit == null || subUnits.Count == 0) {
				throw new SystemException ("Invalid parameters");
			}
			foreach (SubUnit su in subUnits) {
				if (!unit.SubUnits.Contains (su)) {
					Logger.Log ("[BoardRulesManager] SplitUnit() failed: subunits are not part of unit");
					return false;
				} else if (su.MovementPoints <= 0) {
					Logger.Log ("[BoardRulesManager] SplitUnit() failed: subUnits don't have enough movement points");
					return false;
				}
				    
			}
			if (!MapInfo.Instance.GetNeighbours (startingRegion).Contains (destinationRegion)) {
				Logger.Log ("[BoardRulesManager] SplitUnit() failed: destination region is not a neighbour");
				return false;
			}
			// The split part is a new Army labelled with the source label plus an apostrophe, so
			// label "A" becomes "A'".
			Army splittedUnit = new Army (unit.Label + "'", unit.Civilization);
			foreach (SubUnit su in subUnits) {
				splittedUnit.AddSubUnit (su);
			}
			if (CanDropUnitToRegion (splittedUnit, destinationRegion) && ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization (new UnitSplitEvent(startingRegion, destinationRegion, subUnits ,GetCurrentPlayer().Civilization), !GetCurrentPlayer().CPUDriven)) {
				splittedUnit.OnMove();
				Unit target = _boardState.UnitForRegion (destinationRegion);
				if (target != null) {
					if (target.Civilization == splittedUnit.Civilization) {
						// Friendly target: each sub-unit is added to the target and removed from
						// the source, and the temporary Army itself is not placed.
						foreach (SubUnit su in splittedUnit.SubUnits) {
							target.AddSubUnit (su);
							unit.RemoveSubUnit (su);
						}
						if (unit.SubUnits.Count == 0 && !(unit is Ship)) {
							_boardState.RemoveUnit (unit);
						}
						addPersonnageMovementBonusToUnit (target);
					} else {
						// Hostile target: the sub-units leave the source and the temporary Army
						// attacks with startingRegion as its fallback. A retreat therefore drops
						// it back there, merging it with what remains of the source if that unit
						// is still on the board.
						foreach (SubUnit su in splittedUnit.SubUnits) {
							unit.RemoveSubUnit (su);
						}
						if (unit.SubUnits.Count == 0 && !(unit is Ship)) {
							_boardState.RemoveUnit (unit);
						}
						HostileUnitEncountered (splittedUnit, target, destinationRegion, startingRegion);
					}
				} else {
					// Empty target: BoardState.UnitSplitter builds the unit that is actually
					// placed, replacing the temporary Army, and that returned unit is the one
					// UnitMoved reports.
					splittedUnit = _boardState.UnitSplitter (unit, splittedUnit.SubUnits);
					if (unit.SubUnits.Count == 0 && !(unit is Ship)) {
						_boardState.RemoveUnit (unit);
					}
					_boardState.AddUnit (splittedUnit, destinationRegion);
					addPersonnageMovementBonusToUnit (splittedUnit);
				}
				ScenariiManager.Instance.Scenario.ReceiveScenarioEvent (
					new UnitSplitEvent(startingRegion, destinationRegion, subUnits, GetCurrentPlayer().Civilization));
				UnitMoved (splittedUnit, startingRegion, destinationRegion);
				return true;
			} else
				return false;
		}

		/// <summary>
		/// Validates recruiting a sub-unit set at a city site or VDLM region and placing it in that
		/// region or a neighbour. It checks in turn the set's size, that it has at most one
		/// Personnage, the recruit site, the destination, and the price after
		/// _recruitPriceMultiplier. It then checks the city's recruitable types (city sites only),
		/// and last the drop rules and restrictors on a temporary Army or Ship of the current
		/// player.
		/// </summary>
		public bool CanRecruitSubUnitSetToRegion (int recruitRegion, int destinationRegion, 
		                                          List<SubUnit> subUnits, bool isShip = false)
		{
			if (subUnits.Count > Unit.MAX_SUBUNITS) {
				return false;
			}
			if (subUnits.FindAll (subUnit => subUnit is Personnage).Count > 1) {
				return false;
			}

			// A VDLM region passes here without being a city site, and it then skips the
			// recruitable-type test below.
			if (!MapInfo.Instance.IsCitySite(recruitRegion) && !MapInfo.Instance.VDLMRegions.ContainsKey(recruitRegion)) {
				return false;
			}

			Unit newUnit;
			if (!isShip) {
				newUnit = new Army (string.Empty, GetCurrentPlayer ().Civilization);
			} else {
				newUnit = new Ship (string.Empty, GetCurrentPlayer ().Civilization);
			}
			foreach(SubUnit su in subUnits){
				newUnit.AddSubUnit(su);
			}


			if (!MapInfo.Instance.GetNeighbours (recruitRegion).Contains(destinationRegion) && destinationRegion != recruitRegion) {
				Logger.Log ("[BoardRulesManager] trying to send an  recruited unit into unaccessible region");
				return false;
			}

			// Price example: a Cost of 300 at multiplier 1.5 needs at least Convert.ToInt32(450f)
			// = 450 in hand.
			if (GetCurrentMoney() < Convert.ToInt32(newUnit.Cost * _recruitPriceMultiplier)) {
				Logger.Log ("[BoardRulesManager] recruitUnit: not enough money to recruit this unit");
				return false;
			}
			if (MapInfo.Instance.IsCitySite (recruitRegion)) {
				City currentCity = GetCityForRegion (recruitRegion);
				if (currentCity == null) {
					throw new SystemException ("[BoardRulesManager] recruit validity test in a city site where none city is present");
				}
				// Each sub-unit's exact runtime type must appear in the city's list; a subclass of
				// a listed type does not match.
				IList<Type> citySubunits = currentCity.GetRecruitableUnits();
				foreach(SubUnit su in subUnits){
					if(!citySubunits.Contains(su.GetType())){
						return false;
					}
				}
			}
			return CanDropUnitToRegion(newUnit, destinationRegion) && ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new UnitRecruitEvent(recruitRegion, destinationRegion, newUnit.SubUnits, newUnit.Civilization, newUnit),!GetCurrentPlayer().CPUDriven);
		}

		/// <summary>
		/// Expects an Army holding exactly one General and throws otherwise. The VDLM records the
		/// sale first, then RecruitUnit charges the price and places the army. A human current
		/// player gains 1800 points here on top of RecruitUnit's 200.
		/// </summary>
		public void BuyGeneralToVDLM(Army generalArmy, int VDLMRegion, int destinationRegion){
			if(generalArmy.SubUnits.Count != 1 || !(generalArmy.SubUnits[0] is General)){
				throw new Exception("[BoardRulesManager] corrupted general unit in general buying process");
			}
			VDLM vdlm = GetVDLMForRegion(VDLMRegion);
			vdlm.BuyGeneralToVDLM(generalArmy.SubUnits[0] as PRIREREN.SubUnits.General);
			RecruitUnit(generalArmy, VDLMRegion, destinationRegion);
			if(!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null) AddScore(1800);
		}

		/// <summary>
		/// Throws unless CanRecruitSubUnitSetToRegion passes. The price is spent before placement,
		/// so it is paid even when the recruit lands on an enemy.
		/// </summary>
		public void RecruitUnit(Unit unitToRecruit, int recruitRegion, int destinationRegion){
			Logger.Log("[BoardRulesManager] call to RecruitUnit");
			if(! CanRecruitSubUnitSetToRegion(recruitRegion, destinationRegion, unitToRecruit.SubUnits, unitToRecruit is Ship)){
				throw new Exception("[BoardRulesManager] unit recruited without control");
			}
			if(!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null) AddScore(200);
			GetCurrentPlayer().Finances.SpendMoneyInCity(Convert.ToInt32(unitToRecruit.Cost* _recruitPriceMultiplier));
			Unit u = _boardState.UnitForRegion(destinationRegion);
			if(u != null){
				Logger.Log("[BoardRulesManager] encounter: " + u.Label);
				if(u.Civilization == unitToRecruit.Civilization){
					// OnMove is applied only when the recruit leaves its recruit region. The
					// sub-units then join the friendly unit, and the recruited Unit object is not
					// placed.
					if(destinationRegion != recruitRegion)  unitToRecruit.OnMove();
					foreach(SubUnit su in unitToRecruit.SubUnits) {
						u.AddSubUnit(su);
					}
					addPersonnageMovementBonusToUnit(u);
					UnitDropped(u);
				}else{
					// Attacks with region 0, the marker for a unit with no region of its own.
					HostileUnitEncountered(unitToRecruit, u, destinationRegion, 0);
				}
			}else{
				// UnitMoved is raised from the recruit region even when the destination is that
				// same region.
				if(destinationRegion != recruitRegion) unitToRecruit.OnMove();
				_boardState.AddUnit(unitToRecruit, destinationRegion);
				UnitMoved(unitToRecruit, recruitRegion, destinationRegion);
			}
			ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(
				new UnitRecruitEvent(recruitRegion, destinationRegion, unitToRecruit.SubUnits, 
			                     unitToRecruit.Civilization, unitToRecruit));
		}

		/// <summary>
		/// Throws when the desired level is not above the current one or exceeds
		/// City.MAX_DEFENSE_LEVEL. Otherwise it compares the summed upgrade cost with the current
		/// money.
		/// </summary>
		public bool CanBuyDefensesForCity(City city, int desiredDefenseLevel){
			if(desiredDefenseLevel <= city.DefenseLevel) {
				throw new SystemException("[BoardRulesManager] a city cannot have its defenses upgraded at a lower level (city:" + city.DefenseLevel + ", desired:"+desiredDefenseLevel);
			} 
			if(desiredDefenseLevel > City.MAX_DEFENSE_LEVEL){
				throw new SystemException("[BoardRulesManager] defense level can't exceed city.MAX_DEFENSE_LEVEL");
			}
			return GetDefenseUpgradesCost(city, desiredDefenseLevel) <= GetCurrentMoney();
		}

		/// <summary>
		/// Affordability uses the building's price from MapInfo; a building already present cannot
		/// be bought again.
		/// </summary>
		public bool CanBuyBuildingForCity(City city, BuildingType building){
			if(MapInfo.Instance.GetBuildingPrice(building) > GetCurrentMoney()){
				return false;
			}
			if(city.GetBuildingPresence(building)){
				return false;
			}
			return true;
		}

		/// <summary>
		/// Throws if the VDLM does not stock the item. The client has room when any slot of its
		/// ItemInventory array is null, in any position.
		/// </summary>
		public bool CanBuyItemToVDLM(PRIREREN.SubUnits.Personnage client, VDLM vdlm, PRIREREN.Items.Item item){
			if(!vdlm.Inventory.Contains(item)){
				throw new SystemException("[BoardRulesManager] tried to buy an item to a VDLM who didn't have it");
			}
			if(GetCurrentMoney() < item.BuyCost){
				return false;
			}
			foreach(PRIREREN.Items.Item i in client.ItemInventory){
				if(i == null){
					return true; // client inventory isn't full
				}
			}
			return false; // client inventory is full
		}

		/// <summary>
		/// Rechecks through CanBuyItemToVDLM, so a missing stock item raises the SystemException
		/// from there rather than this exception.
		/// </summary>
		public void BuyItemToVDLM(PRIREREN.SubUnits.Personnage client, VDLM vdlm, PRIREREN.Items.Item item){
			if(!CanBuyItemToVDLM(client, vdlm, item)){
				throw new Exception("[BoardRulesManager] tried to buy an item without control");
			}
			if(!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null)AddScore(2000);
			GetCurrentPlayer().Finances.SpendMoneyInCity(item.BuyCost);
			client.InsertItemInInventory(item);
			vdlm.Inventory.Remove(item);
		}

		/// <summary>
		/// Returns true or throws, never false, so the guard in SellItemToVDLM can only pass or let
		/// the exception through. Ownership is found by comparing each inventory slot with ==.
		/// </summary>
		public bool CanSellItemToVDLM(PRIREREN.SubUnits.Personnage client, VDLM vdlm, PRIREREN.Items.Item item){
			bool personnageOwnsItem = false;
			foreach(PRIREREN.Items.Item i in client.ItemInventory){
				if(i == item){ personnageOwnsItem = true; }
			}
			if(!personnageOwnsItem)	{throw new Exception("[BoardRulesManager] a personnage tried to sell an item he didn't own!");}
			return true;
		}

		public void SellItemToVDLM(PRIREREN.SubUnits.Personnage client, VDLM vdlm, PRIREREN.Items.Item item){
			if(!CanSellItemToVDLM(client, vdlm, item)){
				throw new Exception("[BoardRulesManager] tried to buy an item without control");
			}
			GetCurrentPlayer().Finances.EarnMoneyFromCity(item.SellCost);
			client.RemoveItemFromInventory(item, false);
			vdlm.Inventory.Add(item);
			ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new ItemTradingEvent(item.ItemID, true));
		}

		/// <summary>
		/// Throws if the VDLM does not offer this general. Otherwise it requires the general's Cost
		/// in hand and a region able to receive it.
		/// </summary>
		public bool CanBuyGeneral(General general, VDLM vdlm){
			if(!vdlm.GeneralToSoldList.Contains(general)){
				throw new SystemException("[BoardRulesManager] tried to buy a general ("+ general.Name +" to a VDLM who didn't have it");
			}
			if(general.Cost > GetCurrentMoney()){
				return false;
			}
			return CanBuyGeneralIntoRegion(vdlm);
		}

		/// <summary>
		/// Probes placement with a temporary Army holding a General0 of the VDLM's civilization,
		/// testing the VDLM region and each neighbour; one accepting region is enough. The probe
		/// checks the drop rules but not the restrictors.
		/// </summary>
		public bool CanBuyGeneralIntoRegion(VDLM vdlm){
			int vdlmRegion = _boardState.GetRegionForVDLM(vdlm);
			List<int> regions = MapInfo.Instance.GetNeighbours(vdlmRegion);
			regions.Add(vdlmRegion);
			bool result = false;
			Army generalArmy = new Army(string.Empty, vdlm.Civilization);
			generalArmy.AddSubUnit(new General0(vdlm.Civilization));
			foreach(int region in regions){
				result |= CanDropUnitToRegion(generalArmy, region);
			}
			return result;
		}

		public bool CanDestroyBuildingAtCity(City city, BuildingType building){
			if(!city.GetBuildingPresence(building)){
				return false;
			}
			return true;
		}

		public void BuyBuildingAtCity(City city, BuildingType building){
			if(!CanBuyBuildingForCity(city, building)) {
				throw new SystemException("[BoardRulesManager] tried to bought a building without control");
			}

			if(!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null)AddScore(1000);
			city.SetBuildingPresence(building, true);
			GetCurrentPlayer().Finances.SpendMoneyInCity(MapInfo.Instance.GetBuildingPrice(building));
		}

		/// <summary>
		/// Removal gives no refund and requires only that the building is present.
		/// </summary>
		public void DestroyBuildingAtCity(City city, BuildingType building){
			if(!CanDestroyBuildingAtCity(city, building)){
				throw new SystemException("[BoardRulesManager] tried to destroy a building (" + building + ") without control" );
			}
			city.SetBuildingPresence(building, false);
		}

		/// <summary>
		/// The cost is spent before UpgradeDefense because GetDefenseUpgradesCost reads the current
		/// DefenseLevel, and raising the level first would shrink the charge. UpgradeDefense
		/// receives the number of levels to add, so going from level 1 to level 3 passes 2.
		/// </summary>
		public void BuyDefensesForCity(City city, int desiredDefenseLevel){
			if(!CanBuyDefensesForCity(city, desiredDefenseLevel)){
				throw new SystemException("[BoardRulesManager] uncontrolled city defense transaction");
			}

			GetCurrentPlayer().Finances.SpendMoneyInCity(GetDefenseUpgradesCost(city, desiredDefenseLevel));
			if(!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null)AddScore(1000);
			city.UpgradeDefense(desiredDefenseLevel - city.DefenseLevel);

		}

		/// <summary>
		/// Sums the price of each level gained: from level 1 to 3 it adds GetCityDefensePrice(2)
		/// and GetCityDefensePrice(3). A desired level at or below the current one gives 0.
		/// </summary>
		public int GetDefenseUpgradesCost(City city, int desiredDefenseLevel){
			int result = 0;
			for( int level = city.DefenseLevel ; level < desiredDefenseLevel ; level++ ){
				result += MapInfo.Instance.GetCityDefensePrice(level + 1);
			}
			return result;
		}

		public VDLM GetVDLMForRegion(int regionID){
			return _boardState.GetVDLMFromRegion(regionID);
		}
		
		/// <summary>
		/// Throws unless CanUpgradeCity passes. The charge uses the level returned after
		/// UpgradeCityInRegion, which matches the Level+1 price checked in CanUpgradeCity: a level
		/// 2 city is charged MoneyForCityUpgrade(3).
		/// </summary>
		public void UpgradeCity(int regionID) {
			if(! CanUpgradeCity(regionID))  {
				throw new Exception("[BoardRulesManager] Invalid city upgrading in region " + regionID);
			}
			if(!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null)AddScore(1000);
			City city = _boardState.UpgradeCityInRegion(regionID);
			GetCurrentPlayer().Finances.SpendMoneyInCity(MapInfo.Instance.MoneyForCityUpgrade(city.Level));
			Logger.Log("Upgrading city in region " + regionID);
		}

		/// <summary>
		/// Throws unless CanBuildCity passes, and a restrictor refusal returns silently with
		/// nothing spent. On success the city is raised from level 0, charged at the new level's
		/// price and reported to the scenario. With dynamic capitals, a civilization whose capital
		/// is 0 gets this city as its capital.
		/// </summary>
		public void BuildCity(int regionID){
			if(! CanBuildCity(regionID)) {
				throw new Exception("[BoardRulesManager] Invalid city construction in region " + regionID);
			}
			if(ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new CityConstructionEvent(regionID), !GetCurrentPlayer().CPUDriven)){
				if(!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null)AddScore(2000);
				City city = _boardState.UpgradeCityInRegion(regionID);
				GetCurrentPlayer().Finances.SpendMoneyInCity(MapInfo.Instance.MoneyForCityUpgrade(city.Level));
				Logger.Log("Build city in region " + regionID);
				ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(
					new CityConstructionEvent(regionID));
				if(_dynamicCapitals != null && _dynamicCapitals[GetCurrentPlayer().Civilization] == 0){
					_dynamicCapitals[GetCurrentPlayer().Civilization] = regionID;
				}
			}
		}
		
		public Player GetCurrentPlayer(){
			return _boardState.CurrentPlayer;
		}
		
		public int GetCurrentTurn(){
			return _boardState.CurrentTurn;
		}
		
		public int GetCurrentDay(){
			return _boardState.CurrentDay;
		}
		
		public int GetCurrentMoney(){
			return _boardState.CurrentMoney;
		}
		
		/// <summary>
		/// Collects the items held by the Personnage of each unit of the civilization. With
		/// onlyMountedItems, only the first third of each inventory array is read: a 9-slot
		/// inventory reads slots 0 to 2, and by integer division a 10-slot one reads the same
		/// slots.
		/// </summary>
		public List<PRIREREN.Items.Item> GetAllOwnedItemsForCivilization(Enums.CivilizationType civilization, bool onlyMountedItems){
			List<PRIREREN.Items.Item> result = new List<PRIREREN.Items.Item>();
			foreach(Unit u in _boardState.Units){
				if(u.Civilization == civilization){
					PRIREREN.SubUnits.Personnage p = u.GetPersonnage();
					if(p != null){
						for(int i = 0; i < (onlyMountedItems ? (p.ItemInventory.Length/3) : (p.ItemInventory.Length)); i++){
							if(p.ItemInventory[i] != null)
							result.Add(p.ItemInventory[i]);
						}
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Searches only the current player's units. Each matching slot counts, so an item found
		/// twice, even within one Personnage's inventory, raises instead of being returned; no
		/// match gives null.
		/// </summary>
		public PRIREREN.SubUnits.Personnage GetOwnerForItem(PRIREREN.Items.Item item){
			List<SubUnits.Personnage> owners = new List<SubUnits.Personnage> ();
			foreach(Unit u in _boardState.Units){
				if(u.Civilization == GetCurrentPlayer().Civilization){
					PRIREREN.SubUnits.Personnage p = u.GetPersonnage();
					if(p != null){
						for(int i = 0; i < p.ItemInventory.Length ; i++){
							if(p.ItemInventory[i] == item){
								owners.Add(p);
							}
						}
					}
				}
			}
			if(owners.Count > 1){
				throw new Exception("[BoardRulesManager] item " + item.ItemID + " has multiple owners!");
			}else if(owners.Count == 1){
				return owners[0];
			}else{
				return null;
			}
		}
		
		/// <summary>
		/// Same search by ItemID, skipping empty slots.
		/// </summary>
		public PRIREREN.SubUnits.Personnage GetOwnerForItemID(int itemID){
			List<SubUnits.Personnage> owners = new List<SubUnits.Personnage> ();
			foreach(Unit u in _boardState.Units){
				if(u.Civilization == GetCurrentPlayer().Civilization){
					PRIREREN.SubUnits.Personnage p = u.GetPersonnage();
					if(p != null){
						for(int i = 0; i < p.ItemInventory.Length ; i++){
							if(p.ItemInventory[i] != null && p.ItemInventory[i].ItemID == itemID){
								owners.Add(p);
							}
						}
					}
				}
			}
			if(owners.Count > 1){
				throw new Exception("[BoardRulesManager] ID item " + itemID + " has multiple owners!");
			}else if(owners.Count == 1){
				return owners[0];
			}else{
				return null;
			}
		}
		
		/// <summary>
		/// Starts the next turn when the scenario authorizes ending the current one; that check
		/// uses the next turn number and the outgoing civilization, and on refusal nothing changes.
		/// After BoardState.NextTurn and the CPU controller's start, heroes are respawned and
		/// DoTurn runs. The TurnEndingEvent reported afterwards carries the board's turn number
		/// after NextTurn, with the outgoing civilization.
		/// </summary>
		public void NextTurn(){
            Enums.CivilizationType prevCiv = _boardState.CurrentCivilization;
        
			if(ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new TurnEndingEvent(_boardState.CurrentTurn+1, prevCiv), !GetCurrentPlayer().CPUDriven))
			{
				_boardState.NextTurn();

				IA.TopCPUController.Instance.StartTurn();

				// Respawning off heroes loosing combats
				bool found = false;
				// A hero of the current civilization that is not in any board unit, and whose
				// civilization is not in _antiRespawnList, is wrapped in an Army named after it
				// and dropped at its capital when the drop rules allow. Its movement and hit
				// points are restored whether or not the drop happened; a capital of 0 is always
				// refused.
				foreach(PRIREREN.SubUnits.Hero h in _boardState.HeroesRefList.Values){
					if(h.Civilization == GetCurrentPlayer().Civilization){
						foreach(Unit u in BoardState.Units){
							found |= (h == u.GetHero());
						}
						if(!found && ! _antiRespawnList.Contains(h.Civilization)){
							Army respawningArmy = new Army(h.Name, h.Civilization);
							respawningArmy.AddSubUnit(h);
							if(CanDropUnitToRegion(respawningArmy, GetCapitalForCivilization(h.Civilization))){
								DropUnit(respawningArmy, GetCapitalForCivilization(h.Civilization));
							}
							h.MovementPoints = h.MaxMovementPoints;
							h.HitPoints = h.RealMaxHitPoints;
						}
					}
				}

				DoTurn();
				ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new TurnEndingEvent(BoardState.CurrentTurn, prevCiv));
			}
		}

		/// <summary>
		/// Runs the start of the current player's turn. _firstTurnDone is set before TurnStarted,
		/// so it stays set even when a handler returns false and the rest of the turn is skipped.
		/// </summary>
		public void DoTurn(){
			_firstTurnDone = true;
			if(! TurnStarted()) { return ; }
			TurnEnded();
			Logger.Log("DoTurn , turn: " + _boardState.CurrentTurn + " for " + _boardState.CurrentCivilization );
			
			// Recruit price changes last one turn.
			_recruitPriceMultiplier = 1.0f;
			
			// CPU players get the difficulty factor; human players get 1.0.
			if(GetCurrentPlayer().CPUDriven){
				_regionIncomeMultiplier = (_difficulty == Enums.Difficulty.Easy) ? _EASY_MODE_AI_INCOME_MULTIPLIER :
					(_difficulty == Enums.Difficulty.Hard) ? _HARD_MODE_AI_INCOME_MULTIPLIER : 1.0f;
			}else{
				_regionIncomeMultiplier = 1.0f;
			}
			
			// Strategic events are handled only on human turns. A pending event is applied and
			// announced. Otherwise, past turn 1 and with random events enabled, an event is drawn
			// when RandomGenerator.Next(10) returns below 3.
			if(! GetCurrentPlayer().CPUDriven) {
				ScenariiManager.Instance.Scenario.LookForVariations(this,  new TurnEndingEvent(BoardState.CurrentTurn, GetCurrentPlayer().Civilization));
				if(_currentEvent != null){
					_currentEvent.ApplyIfPossible(this);
					StrategicEventTriggered(_currentEvent);
				}else if(_randomEventsEnabled && (RandomGenerator.Instance.Next(10) < 3) && _boardState.CurrentTurn>1){
					Logger.Log("Getting random strategic event");
					StrategicEvent rndEvt;
					// Draws until ApplyIfPossible accepts an event. The accepted event becomes
					// _currentEvent without StrategicEventTriggered being raised here.
					do{
						rndEvt = StrategicEventInfo.Instance.GetRandomEvent();
					}while(!rndEvt.ApplyIfPossible(this));
					_currentEvent = rndEvt;
				}
			}
			
			// Only the items in the mounted third of each inventory advance their per-turn effect.
			List<PRIREREN.Items.Item> itemsList = GetAllOwnedItemsForCivilization(GetCurrentPlayer().Civilization, true);
			foreach(PRIREREN.Items.Item i in itemsList){
				i.DoNextBoardTurn(this);
			}

			// Applies to every playing civilization, not only the current one. In a unit whose
			// Personnage type has more than one maximum movement point, each other sub-unit's
			// MovementPointsBonus becomes at least the Personnage's maximum minus its own, e.g. 3
			// − 1 = 2 for a one-point soldier beside a three-point Personnage. An existing larger
			// bonus is kept.
			foreach(Unit u in _boardState.Units){
				if(_boardState.IsPlayingCivilization(u.Civilization) && u.ContainsPersonnage() && SubUnitInfo.Instance.MaxMovementPoints(u.Civilization, u.GetPersonnage().GetType()) > 1){
					foreach(SubUnit su in u.SubUnits){
						if(su != u.GetPersonnage()){
							su.MovementPointsBonus = Math.Max(su.MovementPointsBonus, u.GetPersonnage().MaxMovementPoints - su.MaxMovementPoints);
						}
					}
				}
			}
            _boardState.ResetPreviousTurnLostFightFlags(GetCurrentPlayer().Civilization);
			//Region Incomes
			for( int regionIndex = 1; regionIndex <= MapInfo.Instance.RegionCount ; regionIndex++){
				// Each region owned by the current player pays Convert.ToInt32(base ×
				// _regionIncomeMultiplier), and a city site multiplies that by its level factor
				// with Math.Round, which rounds halves to even. A base of 20 at 1.0 with a city
				// factor of 1.5 earns 30. Non-positive incomes pay nothing and raise no
				// MoneyAdded.
				Player regionOwner = _boardState.OwnerForRegion(regionIndex);
				if(regionOwner == _boardState.CurrentPlayer){
					int regionIncome = Convert.ToInt32(Convert.ToSingle(MapInfo.Instance.GetRegionIncome(regionIndex)) * _regionIncomeMultiplier);
					if(regionIncome > 0){
						if(MapInfo.Instance.IsCitySite(regionIndex)){
							_boardState.CurrentPlayer.Finances.EarnMoneyFromCity((int)Math.Round(MapInfo.Instance.IncomeMultiplierForCityLevel(_boardState.CityForRegion(regionIndex).Level) * regionIncome));
						}else{
							_boardState.CurrentPlayer.Finances.EarnMoneyFromTerritory(regionIncome);
						}
						MoneyAdded(regionIndex, regionIncome, MapInfo.Instance.IsCitySite(regionIndex)? MapInfo.Instance.IncomeMultiplierForCityLevel(_boardState.CityForRegion(regionIndex).Level) : 1.0f);
					}
				}
			}
			
			// Upkeep
			int totalUpkeep = 0;
			// Totals the current player's sub-unit upkeep and groups each sub-unit, paired with
			// its unit, by its Desertion value, so that deserters can be taken from the highest
			// value first.
			List<Unit> playerUnits = new List<Unit>();
			Dictionary<int, List<System.Collections.Generic.KeyValuePair<SubUnit, Unit>>>  subUnitSortingDictionary = new Dictionary<int, List<System.Collections.Generic.KeyValuePair<SubUnit, Unit>>>();
			foreach(Unit u in _boardState.Units){
				if(u.Civilization == _boardState.CurrentPlayer.Civilization){
					foreach(SubUnit su in u.SubUnits){
						totalUpkeep += su.UpKeep;
						if(! subUnitSortingDictionary.ContainsKey(su.Desertion)){
							subUnitSortingDictionary[su.Desertion] = new List<System.Collections.Generic.KeyValuePair<SubUnit, Unit>>();
						}
						subUnitSortingDictionary[su.Desertion].Add(new System.Collections.Generic.KeyValuePair<SubUnit, Unit>(su, u));
					}
					playerUnits.Add(u);
				}
			}
			
			// While upkeep exceeds the money in hand, a random sub-unit from the highest non-empty
			// Desertion group leaves its unit, and a unit left dead leaves the board. With money
			// 50 and upkeep 70, losing a 15-upkeep sub-unit leaves 55, still too much, so a second
			// one goes. The loop stops when no group has members, and since maxKey starts at -1,
			// negative Desertion values are never picked.
			while(playerUnits.Count > 0 && totalUpkeep > _boardState.CurrentMoney){
				int maxKey = -1;
				foreach(int k in subUnitSortingDictionary.Keys){
					maxKey = k > maxKey && subUnitSortingDictionary[k].Count > 0 ? k : maxKey ;
				}
				if(maxKey < 0 || subUnitSortingDictionary[maxKey].Count == 0){
					break;
				}
				System.Collections.Generic.KeyValuePair<SubUnit, Unit> selectedElement = subUnitSortingDictionary[maxKey][RandomGenerator.Instance.Next(subUnitSortingDictionary[maxKey].Count)];
				Unit deserter = selectedElement.Value;
				SubUnit deserterSubUnit = selectedElement.Key;
				subUnitSortingDictionary[maxKey].Remove(selectedElement);
				deserter.RemoveSubUnit(deserterSubUnit);
				totalUpkeep -= selectedElement.Key.UpKeep;
				if(deserter.IsDeadUnit){
					playerUnits.Remove(deserter);
					_boardState.RemoveUnit(deserter);
				}
			}
			// Each surviving unit of the player pays its upkeep separately, reported as a negative
			// MoneyAdded on the unit's region.
			foreach(Unit u in playerUnits){
				int unitUpkeep = 0;
				foreach(SubUnit su in u.SubUnits){
					unitUpkeep += su.UpKeep;
				}
				MoneyAdded(GetRegionForUnit(u), -unitUpkeep, 1.0f);
				_boardState.CurrentPlayer.Finances.SpendMoneyForUpkeep(unitUpkeep);
			}
			
			// Units of the current civilization standing in a built city (level above 0) get every
			// sub-unit back to full hit points.
			foreach(Unit u in _boardState.Units){
				if(u.Civilization == _boardState.CurrentCivilization){
					int risingRegion = _boardState.RegionForUnit(u);
					if(MapInfo.Instance.IsCitySite(risingRegion) && _boardState.CityForRegion(risingRegion).Level > 0){
						foreach(SubUnit su in u.SubUnits){
							su.HitPoints = su.RealMaxHitPoints; // regains full health
						}	
					}
				}
			}
		}

		public int GetRegionForUnit(Unit unit){
			return _boardState.RegionForUnit(unit);
		}
		public int GetRegionForCity(City city){
			return _boardState.RegionForCity(city);
		}
		/// <summary>
		/// Null when the civilization no longer plays or when its hero stands in no board unit.
		/// </summary>
		public Unit GetHeroUnitForPlayer(Player testedPlayer){
			if(!_boardState.IsPlayingCivilization(testedPlayer.Civilization)){
				return null;
			}
			foreach(Unit u in _boardState.Units){
				if(u.SubUnits.Contains(_boardState.HeroesRefList[testedPlayer.Civilization])){
					return u;
				}
			}
			return null;
		}
		
		public PRIREREN.SubUnits.Hero GetHeroForPlayer(Player testedPlayer){
			return _boardState.HeroesRefList[testedPlayer.Civilization];
		}

		/// <summary>
		/// GetPersonnage gives at most one Personnage per unit, so this lists at most one General
		/// per unit.
		/// </summary>
		public List<PRIREREN.SubUnits.General> GetGeneralListForPlayer(Player testedPlayer){
			List<PRIREREN.SubUnits.General> generalList = new List<General>();
			foreach(Unit u in this.BoardState.Units){
				if(u.Civilization == testedPlayer.Civilization){
					PRIREREN.SubUnits.Personnage p = u.GetPersonnage();
					if(p is General){
						generalList.Add(p as General);
					}
				}
			}
			return generalList;
		}
		
		/// <summary>
		/// Linear search; returns the first unit whose sub-units contain this one, or null.
		/// </summary>
		public Unit GetSubUnitUnit(SubUnit subUnit){
			foreach(Unit u in this.BoardState.Units){
				if(u.SubUnits.Contains(subUnit)){
					return u;
				}
			}
			return null;
		}
		
		public int GetCurrentTurnNumber(){
			return _boardState.CurrentTurn;
		}
		
		public int GetOwnedRegionsNumberForPlayer(Player player){
			return _boardState.RegionCountForPlayer(player);
		}
		
		/// <summary>
		/// Scans regions 1 to 80 and keeps the ones owned by the current player.
		/// </summary>
		public List<int> GetCurrentOwnedRegions(){
			List<int> reg = new List<int>();
			for(int i = 1; i <= 80; i++){
				if(this.BoardState.OwnerForRegion(i) == GetCurrentPlayer()){
					reg.Add(i);
				}
			}
			
			return reg;
		}
		
		public Unit GetUnitForRegion(int regionID){
			return _boardState.UnitForRegion(regionID);
		}
		
		public City GetCityForRegion(int regionID){
			return _boardState.CityForRegion(regionID);
		}
		
		
		public Army UnitSplitter(Unit unitToSplit, List<SubUnit> SUToSeparate){
			return _boardState.UnitSplitter(unitToSplit, SUToSeparate);
		}
		
		/// <summary>
		/// Returns the largest canMoveSubUnitsSetToRegion value over the region and its neighbours,
		/// or 0 if all give 0. The helper is called twice for each region.
		/// </summary>
		public int GetMaxRecruitableSUNumberPerRegion(int regionID){
			int result = 0;
			List<int> neighbourhoud = MapInfo.Instance.GetNeighbours(regionID);
			neighbourhoud.Add (regionID);

			foreach(int i in neighbourhoud){
				result = result > _boardState.canMoveSubUnitsSetToRegion(i) ? result : _boardState.canMoveSubUnitsSetToRegion(i);
			}
			return result;
		}
		
		/// <summary>
		/// True when a sea region next to the city is empty or held by a civilization other than
		/// the owner of the city's region. The owner's civilization is read, so that region needs
		/// an owner.
		/// </summary>
		public bool CanRecruitShipIntoCity(City testedCity){
			foreach(int testedRegion in MapInfo.Instance.GetNeighbours(_boardState.RegionForCity(testedCity))){
				if(MapInfo.Instance.IsSea(testedRegion)){
						if(_boardState.UnitForRegion(testedRegion) == null || _boardState.UnitForRegion(testedRegion).Civilization != _boardState.OwnerForRegion(GetRegionForCity(testedCity)).Civilization){
						return true;
					}
				}
			}
			return false;
		}
		
		/// <summary>
		/// A city can be founded on a city site whose city is at level 0 when the current player
		/// can pay the level 1 price. The player also needs a unit there that has a Personnage and
		/// at least one sub-unit with movement points left.
		/// </summary>
		public bool CanBuildCity(int regionID){
			if(!MapInfo.Instance.IsCitySite(regionID)){
				return false;
			}
			City potentiallyUpgradedCity = _boardState.CityForRegion(regionID);
			if(potentiallyUpgradedCity.Level > 0){
				return false;
			}
			if(_boardState.CurrentMoney < MapInfo.Instance.MoneyForCityUpgrade(potentiallyUpgradedCity.Level+1)){
				return false;
			}
			Unit unit = _boardState.UnitForRegion(regionID);
			if(unit == null || unit.Civilization != _boardState.CurrentPlayer.Civilization){
				return false;
			}
			if(unit.SubUnits.Find(x => x is Personnage) == null){
				return false;
			}

			foreach(SubUnit su in unit.SubUnits){
				if(su.MovementPoints > 0){ // if at least one su has movement points remaining
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// An upgrade needs a city site below City.MAX_LEVEL, money for the next level, and the
		/// region owned by the current civilization; no unit has to be present.
		/// </summary>
		public bool CanUpgradeCity(int regionID){
			if(!MapInfo.Instance.IsCitySite(regionID)){
				return false;
			}
			City potentiallyUpgradedCity = _boardState.CityForRegion(regionID);
			if(potentiallyUpgradedCity.Level == City.MAX_LEVEL){
				return false;
			}
			if(GetCurrentMoney() < MapInfo.Instance.MoneyForCityUpgrade(potentiallyUpgradedCity.Level+1)){
				return false;
			}
			Player cityOwner = _boardState.OwnerForRegion(GetRegionForCity(potentiallyUpgradedCity));
			if(cityOwner == null || _boardState.CurrentCivilization != cityOwner.Civilization){
				return false;
			}
			return true;
		}

		/// <summary>
		/// Ends a fight without a result. An attacker region of 0 means the attacker has nowhere to
		/// return, and nothing happens. Otherwise an attacker that is no longer the unit in its
		/// region, such as a split part, is dropped back there. An attacker still in its region
		/// only has UnitMoved raised, from the defender's region back to its own.
		/// </summary>
		public void EscapeFight(Unit attacker, Unit defender, int attackerRegion){
			if(attackerRegion != 0){
				if(attacker != GetUnitForRegion(attackerRegion)){
					DropUnit(attacker, attackerRegion);
				} else {
					UnitMoved(attacker, GetRegionForUnit(defender), attackerRegion);
				}
			}
		}

		/// <summary>
		/// Free sub-unit slots for the civilization: MAX_SUBUNITS minus the size of a friendly unit
		/// there, or the full MAX_SUBUNITS when the region is empty or held by another
		/// civilization.
		/// </summary>
		public int GetRegionEmptySlotsForCivilization(int regionID, Enums.CivilizationType civilization){
			if(_boardState.UnitForRegion(regionID) != null && _boardState.UnitForRegion(regionID).Civilization == civilization){
				return Unit.MAX_SUBUNITS - _boardState.UnitForRegion(regionID).SubUnits.Count;
			}
			return Unit.MAX_SUBUNITS;
		}
		
		/// <summary>
		/// Rewards a search by key count. 9 or more keys pays the location's full money and gives
		/// its item to a Personnage with room; 6 to 8 pays half and 3 to 5 a quarter, by integer
		/// division (250 gives 125 or 62). These three tiers mark the location visited; fewer than
		/// 3 keys pays 0 and leaves it unvisited. Throws if the region is not a search region or
		/// has no unit.
		/// </summary>
		public void AddSearchRewardToPlayer(RuleManagers.SearchRuleManager.SearchPuzzleResult result){
			int searchedRegion = result.RegionID;
			int earnedKeys = result.EarnedKeys;
			if(!MapInfo.Instance.IsSearchRegion(result.RegionID)){
				throw new Exception("[BoardRulesManager] failure on rewarding, " + searchedRegion + " is not a search region");
			}
			Unit searchingUnit = _boardState.UnitForRegion(result.RegionID);
			int earnedMoney = 0;
			bool gotItem = false;
			if(searchingUnit == null){
				throw new Exception("[BoardRulesManager] failure on rewarding, there is no unit on " + searchedRegion);
			}
			Logger.Log("[BoardRulesManager] search reward attribution at " + searchedRegion + " with " + earnedKeys + " keys");
			if(earnedKeys >= 9){
				earnedMoney = MapInfo.Instance.GetMoneyForSpecialLocation(searchedRegion);
				if(searchingUnit.GetPersonnage() != null && ! searchingUnit.GetPersonnage().IsInventoryFull()){
					if(!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null)AddScore(2000);
					searchingUnit.GetPersonnage().InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(MapInfo.Instance.GetItemIDForSpecialLocation(searchedRegion)));
					ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new SpecialLocationItemRecuperationEvent(MapInfo.Instance.GetItemIDForSpecialLocation(searchedRegion), 
					                                                                                                searchingUnit.GetPersonnage(), 
					                                                                                                searchingUnit.Civilization));
					gotItem = true;
				}
				_boardState.VisitSearchLocation(searchedRegion);
			}else if(earnedKeys >= 6 && earnedKeys < 9){
				earnedMoney = MapInfo.Instance.GetMoneyForSpecialLocation(searchedRegion) / 2;
				_boardState.VisitSearchLocation(searchedRegion);
			}else if(earnedKeys >= 3 && earnedKeys < 6){
				earnedMoney = MapInfo.Instance.GetMoneyForSpecialLocation(searchedRegion) / 4;
				_boardState.VisitSearchLocation(searchedRegion);
			}else if(earnedKeys >= 0 && earnedKeys < 3){
				// failure nothing to do
			}
			// When money was earned but the item was not taken, including a full success with no
			// inventory room, the scenario is told the item is destroyed.
			if(earnedMoney > 0 && !gotItem){
				ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(
					new ItemDestructionEvent(MapInfo.Instance.GetItemIDForSpecialLocation(searchedRegion))); 
			}
			GetCurrentPlayer().Finances.EarnMoneyFromEvent(earnedMoney);		
			SearchRegionSearched(searchingUnit, gotItem, earnedMoney);
		}

		/// <summary>
		/// Applies a finished fight. If exactly one side is dead, the winner holds the defender's
		/// region: it is moved there if already on the board, or added if it came from off the
		/// board, and the loser's civilization is marked. If both are alive, it is a retreat and
		/// counts as a loss for the attacker. If both are dead, it throws.
		/// </summary>
		public void ApplyFightingResultFromFight(Unit attacker, Unit defender, RuleManagers.FightingRuleManager.FightingPuzzleResult result, int attackerRegion){
			// Read first, because the defender may be removed from the board below.
			int defenderRegion = _boardState.RegionForUnit(defender);
			string log = "[BoardRulesManager] apply resultat from fight, on region " + defenderRegion + ", attacker come from " + attackerRegion + ", attacker is " + attacker.GetType().Name + ", defender is " + defender.GetType().Name;
			bool attackerVictory = true;
			if(defender.IsDeadUnit ^ attacker.IsDeadUnit){
				log += ", this is a regular end fight";
				if (defender.IsDeadUnit) {
					_boardState.RemoveUnit (defender);
					if (_boardState.IsReferencedUnit (attacker)) {
						_boardState.MoveUnitToRegion (attacker, defenderRegion);
					} else {
						_boardState.AddUnit (attacker, defenderRegion);
					}
					BoardState.MarkCivilizationAsLooser(defender.Civilization);
				} else if (attacker.IsDeadUnit) {
					if (_boardState.IsReferencedUnit (attacker)) {
						_boardState.RemoveUnit (attacker);
					}
					attackerVictory = false;
					BoardState.MarkCivilizationAsLooser(attacker.Civilization);
				}
				// The event takes the winner, the loser, and the casualties of the losing side.
				ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(
					new FightSolvedEvent(attacker.IsDeadUnit ? defender : attacker ,  
					                     attacker.IsDeadUnit ? attacker : defender ,
				                     	 attacker.IsDeadUnit ? result.AttackerCasualties : result.DefenderCasualties));

			} else {
				if (defender.IsDeadUnit && attacker.IsDeadUnit) {
					throw new Exception ("[BoardRulesManager] fighting units are both wiped, does this case should ever happens?");
				}
				if(! defender.IsDeadUnit && ! attacker.IsDeadUnit){
					log += ", this is a retreat";
					// A retreating attacker that is not the unit in its fallback region is dropped
					// back there, which may merge it with a friendly unit left behind.
					if(attacker != _boardState.UnitForRegion(attackerRegion)){
						DropUnit(attacker, attackerRegion);
					}
					attackerVictory = false;
					BoardState.MarkCivilizationAsLooser(attacker.Civilization);
						
				}else{
					throw new Exception("[BoardRulesManager] unreachable case for end fight");
				}
			}
			Logger.Log(log);
			// Monster fight: the location's item is fetched into _tmpItemStorageForVariation
			// before LookForVariations runs. On victory, the player earns the location's money and
			// the attacker's Personnage takes the item if it has room; otherwise the item is
			// reported destroyed.
			if(defender is PRIREREN.MonsterUnit){
				bool gotItem = false;
				_tmpItemStorageForVariation = ItemsInfo.Instance.GetItemFromID(MapInfo.Instance.GetItemIDForSpecialLocation(defenderRegion));
				ScenariiManager.Instance.Scenario.LookForVariations(this, new SpecialLocationItemRecuperationEvent (MapInfo.Instance.GetItemIDForSpecialLocation (defenderRegion), null, GetCurrentPlayer ().Civilization));
                if (attackerVictory)
                {
                    GetCurrentPlayer().Finances.EarnMoneyFromEvent(MapInfo.Instance.GetMoneyForSpecialLocation(defenderRegion));
                    Personnage attackerPersonnage = attacker.GetPersonnage();
					if(attackerPersonnage != null && ! attackerPersonnage.IsInventoryFull()){
						if(!_boardState.CurrentPlayer.CPUDriven && ScoreAdded != null)AddScore(2000);
						attackerPersonnage.InsertItemInInventory(_tmpItemStorageForVariation);
						ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new SpecialLocationItemRecuperationEvent(MapInfo.Instance.GetItemIDForSpecialLocation(defenderRegion), attackerPersonnage, attackerPersonnage.Civilization));
						gotItem = true;
					}else{
						ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new ItemDestructionEvent (_tmpItemStorageForVariation.ItemID));
					}
                }
				MonsterResultApplied(attacker, defender, attackerVictory, _tmpItemStorageForVariation, gotItem);
				_tmpItemStorageForVariation = null;
				// A civilization that still has a player, whose capital is 0 or whose hero cannot
				// respawn, and that has no hero unit on the board, is destroyed. After a monster
				// fight only the attacker is tested.
				if(GetPlayerForCivilization(attacker.Civilization) != null){
					if(GetCapitalForCivilization(attacker.Civilization) == 0 || _antiRespawnList.Contains(attacker.Civilization)){
						if(GetHeroUnitForPlayer(GetPlayerForCivilization(attacker.Civilization)) == null){
							DestroyCivilization(GetPlayerForCivilization(attacker.Civilization));
						}
					}
				}
			
			}else{
				// In a fight between players, both sides are tested this way before
				// FightResultApplied is raised.
				if(GetPlayerForCivilization(attacker.Civilization) != null){
					if(GetCapitalForCivilization(attacker.Civilization) == 0 || _antiRespawnList.Contains(attacker.Civilization)){	
						if(GetHeroUnitForPlayer(GetPlayerForCivilization(attacker.Civilization)) == null){
							DestroyCivilization(GetPlayerForCivilization(attacker.Civilization));
						}
					}
				}
				if(GetPlayerForCivilization(defender.Civilization) != null){
					if(GetCapitalForCivilization(defender.Civilization) == 0 || _antiRespawnList.Contains(defender.Civilization)){	
						if(GetHeroUnitForPlayer(GetPlayerForCivilization(defender.Civilization)) == null){
							DestroyCivilization(GetPlayerForCivilization(defender.Civilization));
						}
					}
				}

				FightResultApplied(attacker, defender, result);
			}
		}
		
		/// <summary>
		/// Needs a pending _currentEvent. Only events with a puzzle game are applied with the gauge
		/// count and announced, and the pending event is cleared in both cases.
		/// </summary>
		public void ApplyCurrentEvent(int nbGauges){
			if(_currentEvent.HasPuzzleGame){
				_currentEvent.ApplyWithResults(this, nbGauges);
				CurrentEventApplied(_currentEvent);
			}
			_currentEvent = null;
		}

        /// <summary>
        /// Reacts to a region changing hands. A human current player who gains the region earns
        /// 1500 points, and the scenario gets a TerritoryTakingEvent when there is a new owner.
        /// </summary>
        public void OnRegionOwnerUpdated(int regionID, Player previousOwner, Player newOwner)
        {
			Logger.Log("OnRegionOwnerUpdated " + regionID + " " + (previousOwner == null ? "<none>" : previousOwner.Civilization.ToString()) + "->" + (newOwner == null ? "<none>" : newOwner.Civilization.ToString()));
			if(newOwner == _boardState.CurrentPlayer && ! newOwner.CPUDriven && ScoreAdded != null)AddScore(1500);
			if(ScenariiManager.Instance.Scenario != null){
				if(newOwner != null)ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new TerritoryTakingEvent(newOwner.Civilization,
												regionID, GetUnitForRegion(regionID), previousOwner));
			}
			// For a city site whose board owner now differs from previousOwner, the city is
			// downgraded. If the city was the previous owner's capital and that civilization still
			// plays, fixed capitals destroy the civilization, while dynamic capitals move its
			// capital elsewhere.
			if(MapInfo.Instance.IsCitySite(regionID) && _boardState.OwnerForRegion(regionID) != previousOwner){
				GetCityForRegion(regionID).Downgrade();
				if(IsCapital(regionID) && previousOwner != null && regionID == GetCapitalForCivilization(previousOwner.Civilization) && _boardState.IsPlayingCivilization(previousOwner.Civilization)){
					if(_dynamicCapitals == null){
						DestroyCivilization(previousOwner);
					}else{
						swapCapitalForPlayer(previousOwner);
					}
				}
				// With dynamic capitals, a city still built after the downgrade becomes the new
				// owner's capital when that owner has none. newOwner must be non-null here, since
				// its civilization is read.
				if(GetCityForRegion(regionID).Level > 0 && _dynamicCapitals != null && _dynamicCapitals[newOwner.Civilization] == 0){
					_dynamicCapitals[newOwner.Civilization] = regionID;
				}
			}
         
        }
		
		/// <summary>
		/// Picks a random built city still owned by the player as its new capital. With none, the
		/// civilization is destroyed if its hero is off the board; otherwise its capital becomes 0,
		/// which later fight results treat as no capital.
		/// </summary>
		void swapCapitalForPlayer(Player player){
			List<City> cityList = new List<City>();
			for(int i = 1; i <= MapInfo.Instance.RegionCount; i++){
				if(_boardState.OwnerForRegion(i) == player && MapInfo.Instance.IsCitySite(i) && GetCityForRegion(i).Level > 0){
					cityList.Add(GetCityForRegion(i));
				}
			}
			if(cityList.Count > 0){
				_dynamicCapitals[player.Civilization] = GetRegionForCity(cityList[RandomGenerator.Instance.Next(cityList.Count)]);
			}else if(GetHeroUnitForPlayer(player) == null){
				DestroyCivilization(player);
			} else {
				_dynamicCapitals[player.Civilization] = 0;
			}
		}
		
		/// <summary>
		/// Ejects the player, then for regions 1 to 80 removes its units and releases its regions.
		/// Each owned city site is destroyed and, when no unit stands there, gets a barbarian army.
		/// Units are removed first, so a city the loser garrisoned is empty by then and receives
		/// barbarians.
		/// </summary>
		public void DestroyCivilization(Player loser){
			_boardState.EjectPlayer (loser);
			for (int i = 1; i <= 80; i++) {
				if(GetUnitForRegion(i) != null && GetUnitForRegion(i).Civilization == loser.Civilization){
					_boardState.RemoveUnit(GetUnitForRegion(i));
				}
				if(_boardState.OwnerForRegion(i) != null && _boardState.OwnerForRegion(i) == loser){
					if(MapInfo.Instance.IsCitySite(i)){
						GetCityForRegion(i).Destroy();
						if(GetUnitForRegion(i) == null){
							_boardState.CreateBarbarianArmyAtRegion(i);
						}
					}
					_boardState.RemoveOwner(i);
				}
			}
			CivilizationDestroyed(loser.Civilization);
			ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new CivilizationWipedEvent(loser.Civilization));
		}

		/// <summary>
		/// Special locations count only when the map marks them and the board has them enabled.
		/// </summary>
		public bool IsMonsterRegion(int regionID){
			return MapInfo.Instance.IsMonsterRegion(regionID) && _boardState.SpecialLocationsEnabled;
		}

		public bool IsSearchRegion(int regionID){
			return MapInfo.Instance.IsSearchRegion(regionID) && _boardState.SpecialLocationsEnabled;
		}

		/// <summary>
		/// Marks the first turn as done without running DoTurn.
		/// </summary>
		public void DisableFirstTurn(){
			_firstTurnDone = true;
		}

		/// <summary>
		/// With dynamic capitals, a result of 0 means the civilization has no capital.
		/// </summary>
		public int GetCapitalForCivilization(Enums.CivilizationType civilization){
			if(_dynamicCapitals == null){
				return MapInfo.Instance.GetCapitalInitialPosition(civilization);
			}else{
				return _dynamicCapitals[civilization];
			}
		}

		/// <summary>
		/// With dynamic capitals, any civilization's current capital counts, rather than the
		/// initial positions.
		/// </summary>
		public bool IsCapital(int regionID){
			if(_dynamicCapitals == null){
				return MapInfo.Instance.IsCapitalInitialPosition(regionID);
			}else{
				foreach(KeyValuePair<Enums.CivilizationType, int> kvp in _dynamicCapitals){
					if(kvp.Value == regionID){
						return true;
					}
				}
				return false;
			}
		}

		public Player GetPlayerForCivilization(Enums.CivilizationType civilization){
			return _boardState.PlayerForCivilization(civilization);
		}

		/// <summary>
		/// Removes one sub-unit from the board and throws if no board unit holds it. The region is
		/// read before removal because a unit left dead is taken off the board; the event and a
		/// SubUnitExecutedEvent follow.
		/// </summary>
		public void ExecuteSubUnit(SubUnit subUnit, float TimeBetweenStrike, bool isFighting){
			Unit unit = GetSubUnitUnit(subUnit);
			if(unit == null){
				throw new Exception("[BoardRulesManager] couldn't find the subUnit to execute!");
			}
			int unitRegion = GetRegionForUnit(unit);
			unit.RemoveSubUnit(subUnit);
			if(unit.IsDeadUnit){
				_boardState.RemoveUnit(unit);
			}
			SubUnitExecuted(subUnit, unitRegion, TimeBetweenStrike, isFighting);
			ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new SubUnitExecutedEvent(subUnit));
			
		}

		/// <summary>
		/// Throws unless dynamic capitals are on, the civilization has an entry and the region is a
		/// city site. The city's level and owner are not checked.
		/// </summary>
		public void SetCapitalForCivilization(Enums.CivilizationType civilization, int capitalRegion){
			if(_dynamicCapitals == null){
				throw new Exception("[BoardRulesManager] dynamics capitals are not activated");
			}
			if(! _dynamicCapitals.ContainsKey(civilization)){
				throw new Exception("[BoardRulesManager] can't change capital for civilization: " + civilization);
			}
			if(! MapInfo.Instance.IsCitySite(capitalRegion)){
				throw new Exception("[BoardRulesManager] " + capitalRegion + " is not a city site!");
			}
			_dynamicCapitals[civilization] = capitalRegion;
		}

		/// <summary>
		/// Adds the civilization even if it is already listed; the checks elsewhere use Contains,
		/// so duplicates change nothing.
		/// </summary>
		public void MarkHeroAsUnrespawnable(PRIREREN.SubUnits.Hero hero){
			_antiRespawnList.Add(hero.Civilization);
		}

		public void SendRegionCentringCommandToVisual(int ID, float duration){
			RegionCentredLocked(ID, duration);
		}

		public void SendSpecialDropNoiseToVisual(int regionID){
			UnitDropSoundRequired(regionID);
		}

		/// <summary>
		/// Counts sub-units over all board units of the civilization.
		/// </summary>
		public int GetOwnedSubUnitsNumber(Enums.CivilizationType civilization){
			int result = 0;
			foreach(Unit unit in _boardState.Units){
				if(unit.Civilization == civilization){
					result = result + unit.SubUnits.Count;					
				}
			}
			return result;
		}

		/// <summary>
		/// Gives every other sub-unit at least one movement point when the unit's Personnage type
		/// has more than one maximum movement point and the Personnage still has points left; ships
		/// are excluded. A soldier at 0 beside a Personnage with 2 points left goes to 1, which is
		/// enough to pass SplitUnit's MovementPoints &gt; 0 test.
		/// </summary>
		private void addPersonnageMovementBonusToUnit(Unit unit){
			if(unit is Ship){
				return;
			}
			if(unit.ContainsPersonnage() && SubUnitInfo.Instance.MaxMovementPoints(unit.Civilization, unit.GetPersonnage().GetType()) > 1 && unit.GetPersonnage().MovementPoints > 0){
				foreach(SubUnit su in unit.SubUnits){
					if(su != unit.GetPersonnage()){
						su.MovementPoints = Math.Max(su.MovementPoints, 1);
					}
				}
			}
		}
			
	}
}
