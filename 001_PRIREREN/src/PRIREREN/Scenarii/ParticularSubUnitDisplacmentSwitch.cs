/*
 * Succeeds when a displacement or split action matches the linked displacement and its moved
 * sub-units include, or exclude, a given sub-unit. Checks run in sequence and each runs only if
 * the previous one passed; success then sticks and only the first match returns true.
 */
using System;
using System.Collections.Generic;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    // check if the whole action is corresponding 
    // and if the received UnitDisplacementEvent's 
    // subUnit list contains targetedSubUnit or not (depending on 
    // _mustContainTargetedSubUnit's value)
    [Serializable]
    public class ParticularSubUnitDisplacmentSwitch : ScenarioSwitch
    {
        private SubUnit _targetedSubUnit;
        private bool _mustContainTargetedSubUnit;

        public ParticularSubUnitDisplacmentSwitch(SubUnit targetedSubUnit, bool mustContainTargetedSubUnit, ScenarioEvent linkedEvent, bool dispensable, List<Scenario.DialogDefinition> texts) : base(linkedEvent, dispensable, texts) 
        {
            // The linked event must be a displacement other than a split, because its regions and
            // mover are read below.
            if (!(linkedEvent is UnitDisplacementEvent) || (linkedEvent is UnitSplitEvent))
            {
                throw new Exception("[ParticularSubUnitDisplacmentSwitch] this switch can only be builded with a UnitDisplacmentEvent!");
            }

            _targetedSubUnit = targetedSubUnit; 
            _mustContainTargetedSubUnit = mustContainTargetedSubUnit;
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool successWhenStart = _success;

            bool valid = (playerAction is UnitDisplacementEvent || playerAction is UnitSplitEvent);

            if (valid)
            {
                // A null sub-unit list fails outright even when exclusion is wanted; with
                // exclusion, an action moving other sub-units but not the target passes.
                valid &= (playerAction as UnitDisplacementEvent).DisplacedSubUnits != null && (playerAction as UnitDisplacementEvent).DisplacedSubUnits.Contains(_targetedSubUnit) == _mustContainTargetedSubUnit;
            }

            if (valid)
            {
                // A region of 0 on either side acts as a wildcard: a linked origin of 0 accepts an
                // action from region 4, and an action with origin 0 accepts any linked origin.
                valid &= (_linkedEvent as UnitDisplacementEvent).RegionFrom == (playerAction as UnitDisplacementEvent).RegionFrom || (_linkedEvent as UnitDisplacementEvent).RegionFrom == 0 || (playerAction as UnitDisplacementEvent).RegionFrom == 0;
            }

            if (valid)
            {
                valid &= (_linkedEvent as UnitDisplacementEvent).RegionTo == (playerAction as UnitDisplacementEvent).RegionTo || (_linkedEvent as UnitDisplacementEvent).RegionTo == 0 || (playerAction as UnitDisplacementEvent).RegionTo == 0;
            }

            if (valid)
            {
                // Mover is compared with ==, with no wildcard.
                valid &= (_linkedEvent as UnitDisplacementEvent).Mover == (playerAction as UnitDisplacementEvent).Mover;
            }

            _success = _success || valid;

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }
    }
}
