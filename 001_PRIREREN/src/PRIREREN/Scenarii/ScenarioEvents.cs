/*
 * Defines the concrete scenario events used as patterns by scenario switches and restrictors and
 * compared against other events of the same kind. Each class stores the values passed to its
 * constructor in private fields and exposes them through read-only properties. Each class also
 * overrides IsCorresponding to decide whether a tested event matches the stored one. Every
 * override calls base.IsCorresponding first, and the && short-circuit (or the enclosing if) means
 * the cast of testedEvent to the concrete type and the field comparisons only run once that base
 * check has returned true. A few classes treat region 0, defense level 0 or a null type on either
 * side as a wildcard. Several override PrintEvent to return the runtime type name followed by a
 * region or a civilization.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    #region Scenario events
    //--------------------------------

    /// <summary>
    /// Board starting event. Used for return from puzzle detection.
    /// For "puzzles" : Use ScenarioRestrictor to disable dispensable events "behind" the puzzle's window to regularize the behaviour.
    /// </summary>
    [Serializable]
    public class BoardStartingEvent : ScenarioEvent
    {
        /// <summary>
        /// Set when the board starts again after a puzzle. A pattern built with true only matches
        /// board starts flagged true, and one built with false only matches starts flagged false.
        /// </summary>
        private bool _returnFromPuzzle;
        public BoardStartingEvent(bool returnFromPuzzle)
        {
            _returnFromPuzzle = returnFromPuzzle;
        }

        public bool ReturnFromPuzzle
        {
            get { return _returnFromPuzzle; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            // The flag must be equal on both sides; no value acts as a wildcard here, unlike
            // region 0 in the defense and upgrade events.
            return base.IsCorresponding(testedEvent) && _returnFromPuzzle == (testedEvent as BoardStartingEvent).ReturnFromPuzzle;
        }
    }

    /// <summary>
    /// City building construction event.
    /// </summary>
    [Serializable]
    public class CityBuildingConstructionEvent : ScenarioEvent
    {
        /// <summary>
        /// Region and building are both compared exactly in IsCorresponding; region 0 has no
        /// special meaning in this class.
        /// </summary>
        private int _regionID;
        private BuildingType _building;
        public CityBuildingConstructionEvent(int regionID, BuildingType building)
        {
            _regionID = regionID;
            _building = building;
        }

        public int RegionID
        {
            get { return _regionID; }
        }

        public BuildingType Building
        {
            get { return _building; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // Both fields must match exactly, e.g. pattern (12, Caserne) against tested (12,
                // Caserne) gives true, while pattern (12, Caserne) against tested (12, Tir) gives
                // false.
                return base.IsCorresponding(testedEvent) && _regionID == (testedEvent as CityBuildingConstructionEvent).RegionID
               && _building == (testedEvent as CityBuildingConstructionEvent).Building;
            }
            return false;
        }

        public override string PrintEvent()
        {
            // Returns the runtime type name and region, e.g. "CityBuildingConstructionEvent at
            // 12"; the building type does not appear in the text.
            return this.GetType().Name + " at " + _regionID;
        }
    }

    /// <summary>
    /// City construction event.
    /// </summary>
    [Serializable]
    public class CityConstructionEvent : ScenarioEvent
    {
        private int _regionID;
        public CityConstructionEvent(int regionID)
        {
            _regionID = regionID;
        }

        public int RegionID
        {
            get { return _regionID; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            // Exact region comparison, so a pattern for region 0 matches only a tested event that
            // also carries region 0.
            return base.IsCorresponding(testedEvent) && _regionID == (testedEvent as CityConstructionEvent).RegionID;
        }
    }

    /// <summary>
    /// City defense construction event.
    /// </summary>
    [Serializable]
    public class CityDefenseConstructionEvent : ScenarioEvent
    {
        /// <summary>
        /// In IsCorresponding, a region or defense level of 0 on either the stored or the tested
        /// event acts as a wildcard; the constructor civilization always has to match.
        /// </summary>
        private int _regionID;
        private CivilizationType _constructor;
        private int _defenseLevel;
        public CityDefenseConstructionEvent(int regionID, CivilizationType constructor, int defenseLevel)
        {
            _regionID = regionID;
            _constructor = constructor;
            _defenseLevel = defenseLevel;
        }

        public int RegionID
        {
            get { return _regionID; }
        }

        public CivilizationType Constructor
        {
            get { return _constructor; }
        }

        public int DefenseLevel
        {
            get { return _defenseLevel; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // Three conditions must all hold: the regions are equal or either one is 0, the
                // defense levels are equal or either one is 0, and the constructors are equal.
                // Example: pattern (0, Rome, 0) matches tested (31, Rome, 2). Pattern (31, Rome,
                // 2) fails against tested (31, Egypte, 2) and against tested (31, Rome, 3).
                return base.IsCorresponding(testedEvent) && (_regionID == (testedEvent as CityDefenseConstructionEvent).RegionID || _regionID == 0 || (testedEvent as CityDefenseConstructionEvent).RegionID == 0) && (_defenseLevel == (testedEvent as CityDefenseConstructionEvent).DefenseLevel || _defenseLevel == 0 || (testedEvent as CityDefenseConstructionEvent).DefenseLevel == 0) && _constructor == (testedEvent as CityDefenseConstructionEvent).Constructor;
            }
            return false;
        }

        public override string PrintEvent()
        {
            // Prints only the type and the region, so a wildcard pattern prints as
            // "CityDefenseConstructionEvent at 0".
            return this.GetType().Name + " at " + _regionID;
        }
    }

    /// <summary>
    /// City selection event.
    /// </summary>
    [Serializable]
    public class CitySelectionEvent : ScenarioEvent
    {
        private int _regionID;
        public CitySelectionEvent(int regionID)
        {
            _regionID = regionID;
        }

        public int RegionID
        {
            get { return _regionID; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // Matches only the same region; 0 is not a wildcard for city selection.
                return base.IsCorresponding(testedEvent) && _regionID == (testedEvent as CitySelectionEvent).RegionID;
            }
            return false;
        }

        public override string PrintEvent()
        {
            return this.GetType().Name + " at " + _regionID;
        }
    }

    /// <summary>
    /// City unit shopping event.
    /// </summary>
    [Serializable]
    public class CityUnitShoppingEvent : ScenarioEvent
    {
        /// <summary>
        /// A null type is a wildcard: when either side holds null, the two types are not compared
        /// at all.
        /// </summary>
        private Type _subUnitType;
        public CityUnitShoppingEvent(Type subUnitType)
        {
            _subUnitType = subUnitType;
        }

        public Type SubUnitType
        {
            get { return _subUnitType; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            // System.Type is compared with ==, so a pattern built with typeof(X) matches only
            // events for exactly X, not events for classes derived from X, unless either side is
            // null.
            return base.IsCorresponding(testedEvent)
                && (_subUnitType == (testedEvent as CityUnitShoppingEvent).SubUnitType ||
                (_subUnitType == null || (testedEvent as CityUnitShoppingEvent).SubUnitType == null));
        }
    }

    /// <summary>
    /// City upgrade event.
    /// </summary>
    [Serializable]
    public class CityUpgradeEvent : ScenarioEvent
    {
        /// <summary>
        /// Region 0 on either side matches any region; the upgrading civilization must always
        /// match.
        /// </summary>
        private int _regionID;
        private CivilizationType _upgrader;
        public CityUpgradeEvent(int regionID, CivilizationType upgrader)
        {
            _regionID = regionID;
            _upgrader = upgrader;
        }

        public int RegionID
        {
            get { return _regionID; }
        }

        public CivilizationType Upgrader
        {
            get { return _upgrader; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            // Example: pattern (0, Rome) matches tested (44, Rome), and pattern (44, Rome) matches
            // tested (0, Rome). Pattern (44, Rome) against tested (44, Egypte) fails on the
            // upgrader.
            return base.IsCorresponding(testedEvent) && (_regionID == (testedEvent as CityUpgradeEvent).RegionID || _regionID == 0 || (testedEvent as CityUpgradeEvent).RegionID == 0) && _upgrader == (testedEvent as CityUpgradeEvent).Upgrader;
        }

        public override string PrintEvent()
        {
            return this.GetType().Name + " at " + _regionID;
        }
    }

    /// <summary>
    /// Civilization wiped event.
    /// </summary>
    [Serializable]
    public class CivilizationWipedEvent : ScenarioEvent
    {
        /// <summary>
        /// Compared exactly in IsCorresponding; there is no wildcard civilization.
        /// </summary>
        private CivilizationType _civilization;
        public CivilizationWipedEvent(CivilizationType civilization)
        {
            _civilization = civilization;
        }

        public CivilizationType Civilization
        {
            get { return _civilization; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                return base.IsCorresponding(testedEvent) && _civilization == (testedEvent as CivilizationWipedEvent).Civilization;
            }
            return false;
        }

        public override string PrintEvent()
        {
            // Uses the enum name of the civilization, e.g. "CivilizationWipedEvent on Egypte".
            return this.GetType().Name + " on " + _civilization;
        }
    }

    /// <summary>
    /// Fight event.
    /// </summary>
    [Serializable]
    public class FightSolvedEvent : ScenarioEvent
    {
        /// <summary>
        /// The winner, the loser and the casualty list take no part in matching. The list field
        /// holds the same reference the caller passed in, so later changes made through either
        /// reference are visible through LoserCasualties.
        /// </summary>
        private Unit _winner;
        private Unit _loser;
        private List<SubUnit> _loserCasualties;
        public FightSolvedEvent(Unit winner, Unit loser, List<SubUnit> loserCasualties)
        {
            _loserCasualties = loserCasualties;
            _winner = winner;
            _loser = loser;
        }

        public Unit Winner
        {
            get { return _winner; }
        }

        public Unit Loser
        {
            get { return _loser; }
        }

        public List<SubUnit> LoserCasualties
        {
            get { return _loserCasualties; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            // Any FightSolvedEvent pattern matches every tested event that passes the base check,
            // whatever units fought.
            return base.IsCorresponding(testedEvent);
        }
    }

    /// <summary>
    /// Fight auto resolver event.
    /// </summary>
    [Serializable]
    public class FightingAutoResolverEvent : ScenarioEvent
    {
        /// <summary>
        /// Carries no data, so matching reduces entirely to the base check.
        /// </summary>
        public FightingAutoResolverEvent()
        {
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                return base.IsCorresponding(testedEvent);
            }
            return false;
        }
    }
    

    /// <summary>
    /// Fight retreat event.
    /// </summary>
    [Serializable]
    public class FightingRetreatEvent : ScenarioEvent
    {
        /// <summary>
        /// Like the auto-resolver event, it holds no fields, and the base check alone decides a
        /// match.
        /// </summary>
        public FightingRetreatEvent()
        {
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                return base.IsCorresponding(testedEvent);
            }
            return false;
        }
    }

    /// <summary>
    /// Game starting event.
    /// </summary>
    [Serializable]
    public class GameStartingEvent : ScenarioEvent
    {
        /// <summary>
        /// Parameterless as well; a pattern of this type matches whatever passes
        /// base.IsCorresponding.
        /// </summary>
        public GameStartingEvent()
        {
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                return base.IsCorresponding(testedEvent);
            }
            return false;
        }
    }

    /// <summary>
    /// Encountering event.
    /// </summary>
    [Serializable]
    public class HostileEncounteringAtRegionEvent : ScenarioEvent
    {
        private int _regionID;
        public HostileEncounteringAtRegionEvent(int regionID)
        {
            _regionID = regionID;
        }

        public int RegionID
        {
            get { return _regionID; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            // Exact region comparison; 0 is not treated as a wildcard here.
            return base.IsCorresponding(testedEvent) && _regionID == (testedEvent as HostileEncounteringAtRegionEvent).RegionID;
        }
    }

    /// <summary>
    /// Item destruction event.
    /// </summary>
    [Serializable]
    public class ItemDestructionEvent : ScenarioEvent
    {
        private int _itemID;
        public ItemDestructionEvent(int itemID)
        {
            // Every construction writes a log line, including events built only as patterns for a
            // switch or restrictor.
            Logger.Log("[ITemDestructionEvent] creation for item " + itemID);
            _itemID = itemID;
        }

        public int ItemID
        {
            get { return _itemID; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            return base.IsCorresponding(testedEvent) && _itemID == (testedEvent as ItemDestructionEvent).ItemID;
        }
    }

    /// <summary>
    /// Item trading event.
    /// </summary>
    [Serializable]
    public class ItemTradingEvent : ScenarioEvent
    {
        private int _itemID;
        /// <summary>
        /// Both the direction flag and the item id must match in IsCorresponding; neither has a
        /// wildcard value.
        /// </summary>
        private bool _isPersonnageToVDLMTransaction;
        public ItemTradingEvent(int itemID, bool isPersonnageToVdlmTransaction)
        {
            _itemID = itemID;
            _isPersonnageToVDLMTransaction = isPersonnageToVdlmTransaction;
        }

        public int ItemID
        {
            get { return _itemID; }
        }

        public bool IsPersonnageToVDLMTransaction
        {
            get { return _isPersonnageToVDLMTransaction; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            return base.IsCorresponding(testedEvent) && _isPersonnageToVDLMTransaction == (testedEvent as ItemTradingEvent).IsPersonnageToVDLMTransaction && _itemID == (testedEvent as ItemTradingEvent).ItemID;
        }
    }

    /// <summary>
    /// PlayerPlay event.
    /// </summary>
    [Serializable]
    public class PlayerPlayEvent : ScenarioEvent
    {
        private CivilizationType _civilization;

        public PlayerPlayEvent(CivilizationType civilization)
        {
            _civilization = civilization;
        }

        public CivilizationType Civilization
        {
            get { return _civilization; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            // Matches only the same civilization.
            return base.IsCorresponding(testedEvent) && _civilization == (testedEvent as PlayerPlayEvent).Civilization;
        }
    }


    /// <summary>
    /// Puzzle starting event.
    /// </summary>
    [Serializable]
    public class PuzzleStartingEvent : ScenarioEvent
    {
        /// <summary>
        /// Stored as given. IsCorresponding calls CompareTo on this value, so it must not be null
        /// when a match is tested.
        /// </summary>
        private string _puzzleType;
        public PuzzleStartingEvent(string puzzleType)
        {
            _puzzleType = puzzleType;
        }

        public string PuzzleType
        {
            get { return _puzzleType; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // After the base check, only the puzzle type decides. CompareTo returns 0 for
                // equal strings, so the pattern PuzzleStartingEvent("Event") matches a tested
                // event whose type is "Event".
                return _puzzleType.CompareTo((testedEvent as PuzzleStartingEvent).PuzzleType) == 0;
            }
            return false;
        }
    }
    #endregion // Scenario events
}
