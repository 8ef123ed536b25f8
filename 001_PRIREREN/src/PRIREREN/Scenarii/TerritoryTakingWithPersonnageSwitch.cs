using System;
using System.Collections.Generic;
using PRIREREN.RuleManagers;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    // switch used when looking if unit moved in a city include a Monarque
    // also take account if the moving unit is the winner of a fight
    [Serializable]
    public class TerritoryTakingWithPersonnageSwitch : ScenarioSwitch
    {
        // desired presence of a Monarque?
        private bool _mustContainsPersonnage;

        // civilization of the moving unit
        private CivilizationType _linkedCivilization;

        public TerritoryTakingWithPersonnageSwitch(bool mustContainsPersonnage, CivilizationType linkedCivilization, ScenarioEvent linkedEvent, bool dispensable, List<Scenario.DialogDefinition> texts) : base(linkedEvent, dispensable, texts) 
        {
            _mustContainsPersonnage = mustContainsPersonnage;
            _linkedCivilization = linkedCivilization;
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool successWhenStart = _success;

            // Once set, success stays true regardless of persistance. The action must carry a
            // non-null taker unit of the linked civilization, and whether that unit has a
            // personnage must equal the desired presence. The cast assumes only
            // TerritoryTakingEvent actions correspond to the linked event.
            _success = _success || (_linkedEvent.IsCorresponding(playerAction) && ((playerAction as TerritoryTakingEvent).TakerUnit != null && !((playerAction as TerritoryTakingEvent).TakerUnit.GetPersonnage() == null) == _mustContainsPersonnage && (playerAction as TerritoryTakingEvent).TakerUnit.Civilization == _linkedCivilization));

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }
    }
}
