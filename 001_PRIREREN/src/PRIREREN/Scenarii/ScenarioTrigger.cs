/*
 * Triggers here turn board state, the success of other goals, or a plain toggle into a one-shot
 * signal. Every check method follows the same steps. It saves the previous _success, recomputes it
 * from its inputs, and returns true only when _success goes from false to true, so callers react
 * once when a condition becomes met. Classes that read _persistant keep a reached success even
 * after the condition lapses; the others recompute it from scratch on every check. Board triggers
 * get the BoardRulesManager on each call and store nothing about the board. The two goal-combining
 * meters read other goals' Success, so those goals must be checked first for their results to be
 * current.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
	/// <summary>
	/// Adds the persistence flag to ScenarioGoal. MonsterDefeatedTrigger, GameRunningTrigger,
	/// TerritoryDominationAtTurnTrigger, CivilizationWipedTrigger and OscillatorTrigger never read
	/// it in their checks.
	/// </summary>
	[Serializable]
	public abstract class ScenarioTrigger : ScenarioGoal
	{
		#region ctor

		public ScenarioTrigger(bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base(dispensable, texts)
		{
			_persistant = persistant;
		}

		#endregion

		#region fields

		/// <summary>
		/// When true, a trigger that has succeeded keeps _success true on later checks whatever its
		/// condition does. When false, _success follows the condition on each check.
		/// </summary>
		protected bool _persistant;

		#endregion
	}

	/// <summary>
	/// Base for triggers whose check needs no board or puzzle state. CheckForTriggerValidity
	/// returns true only on the check where _success rises.
	/// </summary>
	[Serializable]
	public abstract class ScenarioUniversalTrigger : ScenarioTrigger
	{
		protected ScenarioUniversalTrigger(bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts) {}

		public abstract bool CheckForTriggerValidity();
	}

	[Serializable]
	public class ScenarioGoalAccomplishedTrigger : ScenarioUniversalTrigger
	{
		#region ctor
		/// <summary>
		/// The second argument becomes the Success value the watched goal must show.
		/// isFirstPersonGoal and isAnnexGoal are handed to the base as the persistent and
		/// dispensable flags, in that order.
		/// </summary>
		public ScenarioGoalAccomplishedTrigger(ScenarioGoal gameEntryTrigger, bool isDispensableGoal, bool isFirstPersonGoal, bool isAnnexGoal = true, List<Scenario.DialogDefinition> dialogList = null) : base(isFirstPersonGoal, isAnnexGoal, dialogList)
		{
			_goal = gameEntryTrigger;
			_desiredSuccessState = isDispensableGoal;
		}

		#endregion

		#region methods

		/// <summary>
		/// Example: desired state true, persistence off. The watched goal succeeding makes this
		/// return true once. If that goal's Success falls back to false, _success falls too, and a
		/// later rise fires again.
		/// </summary>
		public override bool CheckForTriggerValidity()
		{
			bool lastVal = _success;

			if (_success && _persistant || _goal.Success == _desiredSuccessState)
				_success = true;
			else
				_success = false;

			// Returning true only on the false-to-true change means a condition that stays met is
			// reported once, not on every check.
			if (!lastVal && _success)
				return true;
			else
				return false;

		}
		#endregion

		#region fields
		private ScenarioGoal _goal;
		private bool _desiredSuccessState;
		#endregion
	}

	/// <summary>
	/// Base for triggers evaluated against the PuzzleRuleManager passed on each check.
	/// </summary>
	[Serializable]
	public abstract class ScenarioPuzzleTrigger : ScenarioTrigger
	{
		protected ScenarioPuzzleTrigger(bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts) {}

		public abstract bool CheckForPuzzleTriggerValidity(PuzzleRuleManager PRM);
	}

	/// <summary>
	/// Base for triggers evaluated against the BoardRulesManager passed on each check. The manager
	/// is not kept, so each check reads the current board.
	/// </summary>
	[Serializable]
	public abstract class ScenarioBoardTrigger : ScenarioTrigger
	{
		protected ScenarioBoardTrigger(bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts) {}

		public abstract bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager);
	}

	#region unmergeable triggers

	[Serializable]
	public class MonsterDefeatedTrigger : ScenarioBoardTrigger
	{
		#region ctor
		public MonsterDefeatedTrigger(bool isDefeatedMonster, int monsterRegion, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts)
		{
			_isDefeatedMonster = isDefeatedMonster;
			_monsterRegion = monsterRegion;
		}
		#endregion

		#region methods
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool lastVal = _success;

			// This check runs on every evaluation, not at construction. A scenario naming a
			// non-monster region therefore throws at its first check.
			if(!MapInfo.Instance.IsMonsterRegion(_monsterRegion))
				throw new System.SystemException("[MonsterDefeatedTrigger] " + _monsterRegion + " is not a monster region");

			// The region counts as freed when no unit stands there or its unit is not of the
			// Monster civilization. Comparing that with _isDefeatedMonster lets false mean
			// "succeed while a monster still holds it".
			_success = (boardRulesManager.GetUnitForRegion(_monsterRegion) == null ||
						 boardRulesManager.GetUnitForRegion(_monsterRegion).Civilization != CivilizationType.Monster) == _isDefeatedMonster;

			if (!lastVal && _success)
				return true;
			else
				return false;
		}
		#endregion

		#region fields
		private bool _isDefeatedMonster;
		private int _monsterRegion;
		#endregion
	}

	#endregion

	#region mergeable triggers

	#region board triggers

	[Serializable]
	public class GameRunningTrigger : ScenarioBoardTrigger
	{
		#region ctor
		public GameRunningTrigger(bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base (persistant, dispensable, texts)
		{
			
		}
		#endregion

		#region methods
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool lastVal = _success;
			// _success is forced true on every call. The first check made while it is false
			// returns true, and every later check returns false.
			_success = true;
			
			if (!lastVal && _success)
				return true;
			else
				return false;
		}
		#endregion

	}

	[Serializable]
	public class ItemDisponibilityAtSpecialLocationTrigger : ScenarioBoardTrigger
	{
		#region ctor
		public ItemDisponibilityAtSpecialLocationTrigger(int regionID, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts = null) : base(persistant, dispensable, texts)
		{
			_regionID = regionID;
		}
		#endregion

		#region methods
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool lastVal = _success;

			// Succeeds while the special location at _regionID is not empty, or keeps an earlier
			// success when persistent.
			if (_success && _persistant || !boardRulesManager.BoardState.IsSpecialLocationEmpty(_regionID))
				_success = true;
			else
				_success = false;

			if (!lastVal && _success)
				return true;
			else
				return false;
		}
		#endregion

		#region fields
		private int _regionID;
		#endregion
	}	

	[Serializable]
	public class TerritoryDominationAtTurnTrigger : ScenarioBoardTrigger
	{
		#region ctor
		public TerritoryDominationAtTurnTrigger(CivilizationType owner, int turnNumber, bool asMuchTerritoriesIsDomination = true, bool dominateToSuccess = false, bool persistant = false, bool dispensable = false, List<Scenario.DialogDefinition> texts = null) :
				base(persistant, dispensable, texts)
		{
			_owner = owner;
			_turnNumber = turnNumber;
			_asMuchTerritoriesIsDomination = asMuchTerritoriesIsDomination;
			_dominateForSuccess = dominateToSuccess;
		}
		#endregion

		#region methods
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool lastVal = _success;
			// The owner's count is the opening bar; each rival is measured against the current
			// leader's count, not only the owner's.
			int contrlLevel = boardRulesManager.BoardState.RegionCountForCivilization(_owner);
			CivilizationType dominantCivilization = _owner;

			foreach(Player pl in boardRulesManager.BoardState.Players)
			{
				if (pl.Civilization != _owner)
				{
					int regN = 0;
					// A rival's count covers regions 1 through RegionCount that are not sea and
					// whose owner is that exact player object.
					for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
						if (!MapInfo.Instance.IsSea(i) && boardRulesManager.BoardState.OwnerForRegion(i) == pl)
							regN++;

					// With _asMuchTerritoriesIsDomination set, a rival must strictly exceed the
					// leader, so a tie leaves the owner dominant. With it cleared, a tie is
					// enough. Each new leader's count becomes the bar for the players after it.
					if (_asMuchTerritoriesIsDomination ? regN > contrlLevel : regN >= contrlLevel)
					{
						contrlLevel = regN;
						dominantCivilization = pl.Civilization;
					}
				}
			}

			// Before _turnNumber this is always false. From that turn on, _dominateForSuccess asks
			// for the owner to lead, and its absence asks for a rival to lead. Example with ties
			// not counting: owner 5, rivals 5 then 7. The 7 rival leads, so only the second line
			// succeeds.
			if (boardRulesManager.BoardState.CurrentTurn >= _turnNumber && dominantCivilization == _owner && _dominateForSuccess ||
			    boardRulesManager.BoardState.CurrentTurn >= _turnNumber && dominantCivilization != _owner && !_dominateForSuccess)
				_success = true;
			else 
				_success = false;

			if (!lastVal && _success)
				return true;
			else
				return false;
		}
		#endregion

		#region fields
		private CivilizationType _owner;
		private int _turnNumber;
		private bool _asMuchTerritoriesIsDomination;
		private bool _dominateForSuccess;
		#endregion
	}

	[Serializable]
	public class TerritoryOwnershipTrigger : ScenarioBoardTrigger
	{
		#region ctor
		public TerritoryOwnershipTrigger(List<CivilizationType> validOwners, bool enableNoOwners, int regionID, bool persistant = false, bool dispensable = false, List<Scenario.DialogDefinition> texts = null) : base(persistant, dispensable, texts)
		{
			// Entries are copied into a new list, so later changes to the caller's list do not
			// reach the trigger. A null list throws here.
			_validOwners = new List<CivilizationType>();
			for (int i = 0; i < validOwners.Count; i++)
				_validOwners.Add(validOwners[i]);

			_enableNoOwner = enableNoOwners;
			_regionID = regionID;
		}
		#endregion

		#region methods
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool lastVal = _success;
			// ?: binds loosest, so the whole ownership test chooses between true and a kept
			// persistent success. It passes when the region is unowned with _enableNoOwner set, or
			// when its owner's civilization is in _validOwners.
			_success = boardRulesManager.BoardState.OwnerForRegion(_regionID) == null && _enableNoOwner || boardRulesManager.BoardState.OwnerForRegion(_regionID) != null && 
					_validOwners.Contains(boardRulesManager.BoardState.OwnerForRegion(_regionID).Civilization) ? true : _success && _persistant;

			if (!lastVal && _success)
				return true;
			else
				return false;
		}
		#endregion

		#region fields
		private List<CivilizationType> _validOwners;
		private bool _enableNoOwner;
		private int _regionID;
		#endregion
	}

	[Serializable]
	public class TerritoriesOwnedNumberTrigger : ScenarioBoardTrigger
	{
		#region ctor
		public TerritoriesOwnedNumberTrigger(int desiredTerritoriesNumber, bool onlyCityTerritories, bool moreOrAsMuchThan, CivilizationType owner, bool persistant, 
				bool dispensable, List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts)
		{
			_desiredTerritoriesNumber = desiredTerritoriesNumber;
			_owner = owner;
			_moreOrAsMuchThan = moreOrAsMuchThan;
			_cityTerritoriesOnly = onlyCityTerritories;
		}
		#endregion

		#region methods
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool lastVal = _success;
			int ownedTerritoriesNb = 0;

			// Region indexes 0 through RegionCount inclusive are counted when owned by _owner's
			// civilization. With _cityTerritoriesOnly set, only city sites count.
			for (int i = 0; i <= MapInfo.Instance.RegionCount; i++)
			{
				if (boardRulesManager.BoardState.OwnerForRegion(i) != null && boardRulesManager.BoardState.OwnerForRegion(i).Civilization == _owner && 
					(MapInfo.Instance.IsCitySite(i) && _cityTerritoriesOnly || !_cityTerritoriesOnly))
				{
					ownedTerritoriesNb++;
				}
			}

			// >= binds tighter than ==, so the count test is compared with _moreOrAsMuchThan. True
			// needs at least the desired number, false needs fewer. Example: desired 3, owned 2,
			// flag false gives (2 >= 3) == false, which is true.
			_success = ownedTerritoriesNb >= _desiredTerritoriesNumber == _moreOrAsMuchThan ? true : _success && _persistant;

			if (!lastVal && _success)
				return true;
			else
				return false;
			
		}
		#endregion

		#region fields
		private int _desiredTerritoriesNumber;
		private CivilizationType _owner;
		private bool _cityTerritoriesOnly;
		private bool _moreOrAsMuchThan;
		#endregion
	}

	[Serializable]
	public class UnitsNumberOnBoardTrigger : ScenarioBoardTrigger
	{
		#region ctor
		public UnitsNumberOnBoardTrigger(int desiredUnitsNumber, bool lessThan, System.Type testedUnitType, CivilizationType owner, bool persistant, bool dispensable, 
																					 List<Scenario.DialogDefinition> texts = null) : base(persistant, dispensable, texts)
		{
			_desiredUnitsNumber = desiredUnitsNumber;
			_owner = owner;
			_lessThan = lessThan;
			_testedType = testedUnitType;
		}
		#endregion

		#region methods
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool lastVal = _success;
			int matchingUnitsNb = 0;

			foreach(Unit u in boardRulesManager.BoardState.Units)
			{
				// GetType() equality counts only units whose runtime type is exactly _testedType,
				// not types derived from it.
				if (u.Civilization == _owner && u.GetType() == _testedType )
					matchingUnitsNb ++;
			}

			// Both bounds are inclusive. With a desired number of 2 and exactly 2 matching units,
			// the trigger succeeds whether _lessThan is set or not.
			_success = _success && _persistant || (_lessThan ? matchingUnitsNb <= _desiredUnitsNumber : 
						matchingUnitsNb >= _desiredUnitsNumber);

			if (!lastVal && _success)
				return true;
			else
				return false;
		}
		#endregion

		#region fields
		private int _desiredUnitsNumber;
		private bool _lessThan;
		private CivilizationType _owner;
		private System.Type _testedType;
		#endregion
	}

	[Serializable]
	public class OwnedMegalopolisNumberTrigger : ScenarioBoardTrigger
	{
		#region ctor
		public OwnedMegalopolisNumberTrigger(CivilizationType owner, int requiredCitiesNumber, int requiredLevel, bool persistant = false, 
				bool dispensable = false, List<Scenario.DialogDefinition> texts = null) : base(persistant, dispensable, texts)
		{
			_owner = owner;
			_requiredCitiesNumber = requiredCitiesNumber;	
			_requiredLevel = requiredLevel;
		}
		#endregion

		#region methods
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool lastVal = _success;
			int numCities = 0;

			for (int i = 1; i <= MapInfo.Instance.RegionCount; i ++)
			{
				// Short-circuiting means GetCityForRegion is asked only about owned city sites. A
				// city counts when its Level reaches _requiredLevel.
				if (boardRulesManager.BoardState.OwnerForRegion(i) != null && boardRulesManager.BoardState.OwnerForRegion(i).Civilization == _owner && 
						MapInfo.Instance.IsCitySite(i) && boardRulesManager.GetCityForRegion(i).Level >= _requiredLevel)
					numCities ++;
			}

			// A required count of zero succeeds on the first check, since zero cities already meet
			// it.
			_success = numCities >= _requiredCitiesNumber || _success && _persistant;

			if (!lastVal && _success)
				return true;
			else
				return false;
		}
		#endregion

		#region fields
		private CivilizationType _owner;
		private int _requiredCitiesNumber;
		private int _requiredLevel;
		#endregion
	}

	[Serializable]
	public class CityDefenseAtLevelTrigger : ScenarioBoardTrigger
	{
		#region ctor
		public CityDefenseAtLevelTrigger(int regionID, int desiredCityDefenseLevel, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) :
			base(persistant, dispensable, texts)
		{
			// A non-city region is rejected at construction. That way, the check only ever asks
			// GetCityForRegion about a city site.
			if (!MapInfo.Instance.IsCitySite(regionID))
				throw new System.Exception("[CityDefenseAtLevelTrigger] " + regionID + " is not a city region");

			_regionID = regionID;
			_desiredCityDefenseLevel = desiredCityDefenseLevel;
		}

		#endregion

		#region props
		public int RegionID
		{
			get { return _regionID;}
		}
		#endregion

		#region methods
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool lastVal = _success;
			// The threshold is inclusive and is read from the city's current DefenseLevel on each
			// check.
			_success = boardRulesManager.GetCityForRegion(_regionID).DefenseLevel >= _desiredCityDefenseLevel || _success && _persistant;

			if (!lastVal && _success)
				return true;
			else
				return false;
		}
		#endregion

		#region fields
		private int _regionID;
		private int _desiredCityDefenseLevel;
		#endregion
	}

	[Serializable]
	public class SubUnitPresenceAtTerritoryTrigger : ScenarioBoardTrigger
	{
		#region ctor
		public SubUnitPresenceAtTerritoryTrigger(SubUnit subUnit, CivilizationType owner, int territory, bool testForSea, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts = null) :
			base(persistant, dispensable, texts)
		{
			_subUnit = subUnit;
			_territory = territory;
			_owner = owner;
			_testForSea = testForSea;
		}

		#endregion

		#region methods

		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool lastVal = _success;
			bool subUnitFound = false;

			// With a specific sub-unit, the unit carrying it is found and its region tested.
			// Without one, the test is whether a unit of _owner occupies _territory; _owner is
			// read only in that branch.
			if (_subUnit != null)
			{
				Unit sUnit = boardRulesManager.GetSubUnitUnit(_subUnit);
				if (sUnit != null)
				{
					int regId = boardRulesManager.GetRegionForUnit(sUnit);
					// There are three ways to match. The carrier stands in _territory. Or
					// _territory is 0 with _testForSea off, which accepts any region. Or
					// _testForSea is on and the region is sea, whatever _territory holds.
					if (regId == _territory || _territory == 0 && !_testForSea || _testForSea && MapInfo.Instance.IsSea(regId))
						subUnitFound = true;
				}
			}					
			else
				subUnitFound = boardRulesManager.GetUnitForRegion(_territory) != null && boardRulesManager.GetUnitForRegion(_territory).Civilization == _owner;

			_success = subUnitFound || _success && _persistant;

			if (!lastVal && _success)
				return true;
			else
				return false;
		}
		#endregion

		#region fields
		private SubUnit _subUnit;
		private CivilizationType _owner;
		private int _territory;
		private bool _testForSea;
		#endregion
	}

	[Serializable]
	public class SubUnitTypePresenceAtTerritoryTrigger : ScenarioBoardTrigger
	{
		#region ctor
		public SubUnitTypePresenceAtTerritoryTrigger(System.Type type, CivilizationType owner, int territory, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) :
			base(persistant, dispensable, texts)
		{
			_subUnitType = type;
			_territory = territory;
			_owner = owner;
		}

		#endregion

		#region methods

		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool lastVal = _success;
			bool subUnitFound = false;

			Unit subUnitUnit = boardRulesManager.GetUnitForRegion(_territory);
			// Only a unit of _owner standing in _territory is examined. One of its sub-units
			// matches by exact type or by deriving from _subUnitType.
			if (subUnitUnit != null && subUnitUnit.Civilization == _owner)
				subUnitFound = subUnitUnit.SubUnits.Exists(delegate(SubUnit subUnit) { return subUnit.GetType() == _subUnitType || subUnit.GetType().IsSubclassOf(_subUnitType); });

			_success = subUnitFound || _success && _persistant;

			if (!lastVal && _success)
				return true;
			else
				return false;
		}
		#endregion

		#region fields
		private System.Type _subUnitType;
		private CivilizationType _owner;
		private int _territory;
		#endregion
	}

	[Serializable]
	public class ItemsBroughtBackAtRegionTrigger : ScenarioBoardTrigger
	{
		#region ctor
		public ItemsBroughtBackAtRegionTrigger(int itemID, int regionID, bool capitalOnly, CivilizationType itemOwnerCivilization, SubUnit itemOwner, bool itemPossessionTest, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts = null) :
			base(persistant, dispensable, texts)
		{
			_itemID = itemID;
			// `as` turns an itemOwner that is not a Personnage into null. The check treats a null
			// owner as "any character".
			_itemOwner = itemOwner as Personnage;
			_regionID = regionID;
			_capitalOnly = capitalOnly;
			_itemOwnerCivilization = itemOwnerCivilization;
		}
		#endregion

		#region methods
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool lastVal = _success;
			// With _capitalOnly set, the capital of _itemOwnerCivilization is tested and _regionID
			// is ignored. A region of 0 fails the check at once.
			int regionTested = _capitalOnly ? boardRulesManager.GetCapitalForCivilization(_itemOwnerCivilization) : _regionID;
			bool bearerFoundWithItem = false;

			if(regionTested != 0 && boardRulesManager.GetUnitForRegion(regionTested) != null && boardRulesManager.GetUnitForRegion(regionTested).GetPersonnage() != null)
			{
				Personnage p2 = boardRulesManager.GetUnitForRegion(regionTested).GetPersonnage();

				// The bearer must be the configured character, or any character when none is set,
				// and must belong to _itemOwnerCivilization.
				if (p2 == _itemOwner || _itemOwner == null)
				{
					if (p2.Civilization == _itemOwnerCivilization)
					{
						for (int i = 0; i < p2.ItemInventory.Length; i++)
						{
							// Null inventory slots are skipped. Any single slot holding _itemID is
							// enough.
							if (p2.ItemInventory[i] != null && p2.ItemInventory[i].ItemID == _itemID)
								bearerFoundWithItem = true;
						}					
					}
				}
			}

			_success = bearerFoundWithItem || _success && _persistant;

			if (!lastVal && _success)
				return true;
			else
				return false;
		}
		#endregion

		#region fields
		private int _regionID;
		private int _itemID;
		private Personnage _itemOwner;
		private CivilizationType _itemOwnerCivilization;
		private bool _capitalOnly;
		#endregion
	}

	[Serializable]
	public class ItemPossessionTrigger : ScenarioBoardTrigger
	{
		#region ctor
		public ItemPossessionTrigger(int itemID, SubUnit itemOwner, CivilizationType itemOwnerCivilization, bool itemPossessionTest, bool persistant,
		                             bool dispensable, List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts)
		{
			_itemID = itemID;
			_itemOwner = itemOwner as Personnage;
			_itemPossessionTest = itemPossessionTest;
			_itemOwnerCivilization = itemOwnerCivilization;
		}
		#endregion

		#region methods
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool lastVal = _success;
			bool bearerFoundWithItem = false;

			// Every unit on the board is scanned, not one region. Only units of
			// _itemOwnerCivilization that carry a character are examined.
			foreach(Unit u in boardRulesManager.BoardState.Units)
			{
				if(u.Civilization == _itemOwnerCivilization)
				{
					Personnage p = u.GetPersonnage();
					if(p != null)
					{
						if (p == _itemOwner || _itemOwner == null)
						{
							for (int i = 0; i < p.ItemInventory.Length; i++)
							{
								if (p.ItemInventory[i] != null && p.ItemInventory[i].ItemID == _itemID)
									bearerFoundWithItem = true;
							}
						}
					}
				}
			}

			// == binds tighter than ||, so the found flag is compared with _itemPossessionTest.
			// With false, the trigger succeeds while no matching character holds the item.
			_success = bearerFoundWithItem == _itemPossessionTest|| _success && _persistant;

			if (!lastVal && _success)
				return true;

			return false;
		}
		#endregion

		#region fields
		private int _itemID;
		private Personnage _itemOwner;
		private CivilizationType _itemOwnerCivilization;
		private bool _itemPossessionTest;
		#endregion
	}

	[Serializable]
	public class CivilizationWipedTrigger : ScenarioBoardTrigger
	{
		#region ctor
		/// <summary>
		/// isPrimaryGoal reaches the base as the persistent flag and isAnnexGoal as the dispensable
		/// flag.
		/// </summary>
		public CivilizationWipedTrigger(CivilizationType civilization, bool isPrimaryGoal = false, bool isAnnexGoal = false,
		                          List<Scenario.DialogDefinition> texts = null) : base(isPrimaryGoal, isAnnexGoal, texts)
		{
			_civilization = civilization;
		}
		#endregion

		#region props
		public CivilizationType Civilization
		{
			get { return _civilization; }
		}
		#endregion

		#region methods
		public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
		{
			bool lastVal = _success;
			// Succeeds once the board no longer reports _civilization as playing. _success is
			// recomputed on every check, so it clears again if that report changes.
			_success = !boardRulesManager.BoardState.IsPlayingCivilization(_civilization);

			if (!lastVal && _success)
				return true;

			return false;
		}
		#endregion

		#region fields
		private CivilizationType _civilization;
		#endregion
	}

	#endregion

	#region oscillator trigger

	[Serializable]
	public class OscillatorTrigger : ScenarioUniversalTrigger
	{
		#region ctor
		public OscillatorTrigger(bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) :
		                         base(persistant, dispensable, texts)
		{}

		#endregion

		#region methods
		public override bool CheckForTriggerValidity()
		{
			bool lastVal = _success;
			// _success flips on each call. Starting from false, calls one, three, five and so on
			// return true, and the others return false.
			_success = !_success;

			if (!lastVal && _success)
				return true;
			else
				return false;
		}
		#endregion
	}

	#endregion

	#region player action trigger

	[Serializable]
	public class CombinativeAccomplishedGoalsTrigger : ScenarioMeter
	{
		#region ctor
		/// <summary>
		/// The base receives isAnnexGoal then isFirstPersonGoal. isDispensableCriteria becomes
		/// _useAsSwitch, which decides which of the two test methods does the work.
		/// </summary>
		public CombinativeAccomplishedGoalsTrigger(ScenarioGoal firstTrigger, bool isFirstTriggerAccomplished, ScenarioGoal secondTrigger, bool isSecondTriggerAccomplished,
		                                           bool isDispensableCriteria, bool isAnnexGoal, bool isFirstPersonGoal, List<Scenario.DialogDefinition> dialogList = null) : base(isAnnexGoal, isFirstPersonGoal, dialogList)
		{
			_firstGoal = firstTrigger;
			_firstGoalDesiredSuccessState = isFirstTriggerAccomplished;
			_secondGoal = secondTrigger;
			_secondGoalDesiredSuccessState = isSecondTriggerAccomplished;
			_useAsSwitch = isDispensableCriteria;
		}
		#endregion

		#region methods
		public override bool TestPlayState(BoardRulesManager boardRulesManager)
		{
			// Only this method changes _success when _useAsSwitch is off, and only
			// TestPlayerAction does when it is on. In the inactive mode, each method returns
			// false.
			if (!_useAsSwitch)
			{
				bool lastVal = _success;

				// Both watched goals must show their desired states at the same time, unless a
				// persistent success is already held.
				if (_success && _persistant || _firstGoal.Success == _firstGoalDesiredSuccessState && _secondGoal.Success == _secondGoalDesiredSuccessState)
					_success = true;
				else
					_success = false;

				if (!lastVal && _success)
					return true;
			}

			return false;
		}

		public override bool TestPlayerAction(ScenarioEvent playerAction)
		{
			// In switch mode the test reruns on every player action. The action itself is not
			// examined, only the two goals' current Success.
			if (_useAsSwitch)
			{
				bool lastVal = _success;

				if (_success && _persistant || _firstGoal.Success == _firstGoalDesiredSuccessState && _secondGoal.Success == _secondGoalDesiredSuccessState)
					_success = true;
				else
					_success = false;

				if (!lastVal && _success)
					return true;
			}

			return false;
		}
		#endregion

		#region fields
		private ScenarioGoal _firstGoal;
		private bool _firstGoalDesiredSuccessState;
		private ScenarioGoal _secondGoal;
		private bool _secondGoalDesiredSuccessState;
		private bool _useAsSwitch;
		#endregion
	}

	[Serializable]
	public class PermutativeAccomplishedGoalsTrigger : ScenarioMeter
	{
		#region ctor
		public PermutativeAccomplishedGoalsTrigger(ScenarioGoal firstGoal, ScenarioGoal secondGoal, bool desiredSuccessState, bool useAsSwitch, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts = null) :
				base(persistant, dispensable, texts)
		{
			_firstGoal = firstGoal;
			_secondGoal = secondGoal;
			_desiredSuccessState = desiredSuccessState;
			_useAsSwitch = useAsSwitch;
		}
		#endregion

		#region methods
		public override bool TestPlayState(BoardRulesManager boardRulesManager)
		{
			if (!_useAsSwitch)
			{
				bool lastVal = _success;

				// Either goal showing _desiredSuccessState is enough. Example: desired true, first
				// goal false, second true gives success.
				if (_success && _persistant || _firstGoal.Success == _desiredSuccessState || _secondGoal.Success == _desiredSuccessState)
					_success = true;
				else
					_success = false;

				if (!lastVal && _success)
					return true;
			}

			return false;
		}

		public override bool TestPlayerAction(ScenarioEvent playerAction)
		{
			// Same test as TestPlayState, run on player actions instead when _useAsSwitch is set.
			if (_useAsSwitch)
			{
				bool lastVal = _success;

				if (_success && _persistant || _firstGoal.Success == _desiredSuccessState || _secondGoal.Success == _desiredSuccessState)
					_success = true;
				else
					_success = false;

				if (!lastVal && _success)
					return true;
			}

			return false;
		}
		#endregion

		#region fields
		private ScenarioGoal _firstGoal;
		private ScenarioGoal _secondGoal;
		private bool _desiredSuccessState;
		private bool _useAsSwitch;
		#endregion
	}

	#endregion

	#endregion
}
