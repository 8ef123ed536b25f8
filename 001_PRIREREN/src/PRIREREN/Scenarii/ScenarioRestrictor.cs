using System;

namespace PRIREREN.Scenarii
{
    // ScenarioRestrictor & ScenarioAuthorizator objects are used in ScenarioSteps
    // to forbid or allow an action before the original action has taken place
    [Serializable]
    public class ScenarioRestrictor
    {
        // linkedEvent is an event type defining a type of player action
        // Authorized/Restricted
        protected ScenarioEvent _linkedEvent;

        /// <summary>
        /// The event describes the kind of player action to forbid.
        /// </summary>
        public ScenarioRestrictor(ScenarioEvent notAllowedEvent)
        {
            _linkedEvent = notAllowedEvent;
        }

        public virtual bool IsCorrespondingEvent(ScenarioEvent scenarioEvent)
        {
            // The incoming event's IsCorresponding decides, with the linked event passed as
            // argument.
            return scenarioEvent.IsCorresponding(_linkedEvent);
        }
    }
}
