/*
 * Switches to success when a unit of a civilization moves into a region carrying, or not carrying,
 * a given sub-unit. TestPlayerAction only records a qualifying move and always returns false.
 * TestPlayState turns that record into success and clears it, so actions must be fed before the
 * play state test that should see them.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    // trigger switching when a unit of the civilization reaches a special location
    // with the specific sub-unit (or without it, when withoutSubUnit is set)
    [Serializable]
    public class SpecialLocationReachingWithSpecificSubUnitSwitchTrigger : ScenarioMeter
    {
        private SubUnit _subUnit;
        private CivilizationType _civilization;
        private bool _withoutSubUnit;
        private int _regionID;

        /// <summary>
        /// Set by a qualifying move and cleared by every TestPlayState call.
        /// </summary>
        private bool _locationReached;

        public SpecialLocationReachingWithSpecificSubUnitSwitchTrigger(SubUnit subUnit, CivilizationType civilization, bool withoutSubUnit, int regionID, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts)
        {
            _subUnit = subUnit;
            _civilization = civilization;
            _withoutSubUnit = withoutSubUnit;
            _regionID = regionID;
            _locationReached = false;
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            // Recruit and split events derive from UnitDisplacementEvent and pass this test too.
            // The destination must equal the region exactly, and a null sub-units list never
            // qualifies.
            if (playerAction is UnitDisplacementEvent && (playerAction as UnitDisplacementEvent).RegionTo == _regionID && (playerAction as UnitDisplacementEvent).Mover == _civilization && (playerAction as UnitDisplacementEvent).DisplacedSubUnits != null)
            {
                // The inequality flips the test: without withoutSubUnit the list must contain the
                // sub-unit, and with it the list must not.
                if ((playerAction as UnitDisplacementEvent).DisplacedSubUnits.Contains(_subUnit) != _withoutSubUnit)
                {
                    _locationReached = true;
                }
            }

            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            bool successWhenStart = _success;

            // Without persistant, success lasts only until a TestPlayState call that sees no
            // qualifying move since the previous call.
            _success = _locationReached || _success && _persistant;
            _locationReached = false;

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }
    }
}
