using System;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Split requesting event: the player asks to split a unit.
    /// </summary>
    [Serializable]
    public class SplitRequestingEvent : ScenarioEvent
    {
        /// <summary>
        /// Carries no data, so the unit to be split is not recorded.
        /// </summary>
        public SplitRequestingEvent()
        {
        }
    }
}
