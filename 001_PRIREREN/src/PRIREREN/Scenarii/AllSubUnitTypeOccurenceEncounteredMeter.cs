/*
 * On each play-state test, collects the owner's sub-units of the given type or its subclasses into
 * a list kept across tests, so a sub-unit still counts after it leaves the board. True is returned
 * only on the test where success first switches on; player actions never affect it.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    // meter counting every sub-unit of a type ever encountered in the owner's units,
    // switching when the desired number of occurences has been encountered
    [Serializable]
    public class AllSubUnitTypeOccurenceEncounteredMeter : ScenarioMeter
    {
        private Type _subUnitType;
        private int _desiredOccurenceNumber;
        private CivilizationType _owner;

        private List<SubUnit> _encounteredSubUnits;

        public AllSubUnitTypeOccurenceEncounteredMeter(Type subUnitType, int desiredOccurenceNumber, CivilizationType owner, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts)
        {
            _subUnitType = subUnitType;
            _desiredOccurenceNumber = desiredOccurenceNumber;
            _owner = owner;
            _encounteredSubUnits = new List<SubUnit>();
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            bool successWhenStart = _success;

            foreach (Unit unit in boardRulesManager.BoardState.Units)
            {
                if (unit.Civilization == _owner)
                {
                    foreach (SubUnit subUnit in unit.SubUnits)
                    {
                        // Contains compares sub-unit objects, so the same sub-unit met on later
                        // turns is not counted again.
                        if ((subUnit.GetType() == _subUnitType || subUnit.GetType().IsSubclassOf(_subUnitType)) && !_encounteredSubUnits.Contains(subUnit))
                        {
                            _encounteredSubUnits.Add(subUnit);
                        }
                    }
                }
            }

            // && binds tighter than ||: success holds when enough are collected, or when it held
            // before and the meter is persistant. With 3 desired and 2 collected, it is false
            // unless both of those hold.
            _success = _encounteredSubUnits.Count >= _desiredOccurenceNumber || _success && _persistant;

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }
    }
}
