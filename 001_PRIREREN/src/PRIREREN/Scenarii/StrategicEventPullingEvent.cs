/*
 * Describes the drawing of a strategic event identified by its ID, matched against an expected
 * drawing.
 */
using System;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Strategic event pulling event.
    /// </summary>
    [Serializable]
    public class StrategicEventPullingEvent : ScenarioEvent
    {
        private int _eventID;
        public StrategicEventPullingEvent(int eventID)
        {
            _eventID = eventID;
        }

        public int EventID
        {
            get { return _eventID; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // The base check ensures the same runtime type. IDs must be equal; 0 is not
                // treated as a wildcard here.
                return _eventID == (testedEvent as StrategicEventPullingEvent).EventID;
            }
            return false;
        }

        public override string PrintEvent()
        {
            return this.GetType().Name + " " + _eventID;
        }
    }
}
