/*
 * Succeeds the first time a territory-taking action matches the linked event and the taking unit
 * contains a given sub-unit; success then sticks.
 */
using System;
using System.Collections.Generic;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    // switch used when looking if a Unit taking a city
    // include a particular SubUnit
    [Serializable]
    public class TerritoryTakingWithSubUnitSwitch : ScenarioSwitch
    {
        private SubUnit _followedSubUnit;

        public TerritoryTakingWithSubUnitSwitch(SubUnit subUnit, ScenarioEvent linkedEvent, bool dispensable, List<Scenario.DialogDefinition> texts) : base(linkedEvent, dispensable, texts) 
        {
            _followedSubUnit = subUnit;
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool successWhenStart = _success;

            // The cast to TerritoryTakingEvent is reached only after IsCorresponding passed, and a
            // null taker unit fails the match.
            _success = _success || (_linkedEvent.IsCorresponding(playerAction) && ((playerAction as TerritoryTakingEvent).TakerUnit != null && (playerAction as TerritoryTakingEvent).TakerUnit.SubUnits.Contains(_followedSubUnit)));

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }
    }
}
