using System;
using System.Collections.Generic;

namespace PRIREREN.Scenarii
{
    // switch is a special instance of ScenarioGoal
    // waiting for a player action to switch to success
    [Serializable]
    public class ScenarioSwitch : ScenarioGoal
    {
        protected ScenarioEvent _linkedEvent;

        /// <summary>
        /// texts defaults to null and is handed to the base unchanged.
        /// </summary>
        public ScenarioSwitch(ScenarioEvent linkedEvent, bool dispensable, List<Scenario.DialogDefinition> texts = null) : base(dispensable, texts) 
        {
            _linkedEvent = linkedEvent;
        }

        // if playerAction corresponds one of older player actions listed as 
        // "corresponding" through _linkedEvent's IsCorresponding method, switch to success
        // Return true when switching from unsuccessful to successful
        public virtual bool TestPlayerAction(ScenarioEvent playerAction)
        {
            // Success latches: once reached it stays reached, and `||` then skips IsCorresponding.
            // Returns true only on the call that flips it.
            bool successWhenStart = _success;

            _success = _success || _linkedEvent.IsCorresponding(playerAction);

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }

    }
}
