/*
 * Succeeds the first time a displacement, split or recruit action matches the linked displacement
 * on origin, destination and mover, where a region of 0 on either side matches any region. Success
 * then sticks, and only that first match returns true.
 */
using System;
using System.Collections.Generic;

namespace PRIREREN.Scenarii
{
    // check if the whole action is corresponding (regions are 0 or the same, movers too)
    [Serializable]
    public class ExtendedUnitDisplacmentSwitch : ScenarioSwitch
    {
        public ExtendedUnitDisplacmentSwitch(ScenarioEvent linkedEvent, bool dispensable, List<Scenario.DialogDefinition> texts) : base(linkedEvent, dispensable, texts) 
        {
            // The pattern itself must be a plain displacement; split and recruit events are
            // refused as the linked event.
            if (!(linkedEvent is UnitDisplacementEvent) || linkedEvent is UnitSplitEvent || linkedEvent is UnitRecruitEvent)
            {
                throw new Exception("[ParticularSubUnitDisplacmentSwitch] this switch can only be builded with a UnitDisplacmentEvent!");
            }
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool successWhenStart = _success;

            // Each later check runs only while the earlier ones pass, so the casts below are
            // reached only for accepted event types.
            bool valid = (playerAction is UnitDisplacementEvent || playerAction is UnitSplitEvent || playerAction is UnitRecruitEvent);

            if (valid)
            {
                // For example, a linked origin of 0 with an action from region 7 passes, as does a
                // linked origin of 5 against an action from 5.
                valid &= (_linkedEvent as UnitDisplacementEvent).RegionFrom == (playerAction as UnitDisplacementEvent).RegionFrom || (_linkedEvent as UnitDisplacementEvent).RegionFrom == 0 || (playerAction as UnitDisplacementEvent).RegionFrom == 0;
            }

            if (valid)
            {
                valid &= (_linkedEvent as UnitDisplacementEvent).RegionTo == (playerAction as UnitDisplacementEvent).RegionTo || (_linkedEvent as UnitDisplacementEvent).RegionTo == 0 || (playerAction as UnitDisplacementEvent).RegionTo == 0;
            }

            if (valid)
            {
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
