/*
 * Counts moves of a given sub-unit between two different regions, whoever moves it, and reports
 * once, on the call where the count reaches its limit.
 */
using System;
using System.Collections.Generic;

namespace PRIREREN.Scenarii
{
    // meter counting the steps (moves from a region to another one) of a specific sub-unit
    [Serializable]
    public class SpecificSubUnitStepMeter : ScenarioMeter
    {
        private int _topLimit;
        private int _value;
        private SubUnit _subUnit;

        public SpecificSubUnitStepMeter(int topLimit, SubUnit subUnit, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts = null) : base(persistant, dispensable, texts)
        {
            _topLimit = topLimit;
            _subUnit = subUnit;
            _value = 0;
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool successWhenStart = _success;

            // Recruit and split events are displacement events too, so they count when their two
            // regions differ. A move within one region, or a null list, adds nothing.
            if (playerAction is UnitDisplacementEvent && (playerAction as UnitDisplacementEvent).RegionFrom != (playerAction as UnitDisplacementEvent).RegionTo && (playerAction as UnitDisplacementEvent).DisplacedSubUnits != null && (playerAction as UnitDisplacementEvent).DisplacedSubUnits.Contains(_subUnit))
            {
                _value++;
            }

            // With a limit of 4, the fourth counted step returns true and later ones return false.
            _success = _value >= _topLimit || _success && _persistant;

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            return false;
        }
    }
}
