/*
 * Describes the execution of a sub-unit, matched against an expected one. PrintEvent is not
 * overridden, so only the type name is printed.
 */
using System;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Sub-unit executed event. A null sub-unit corresponds to any sub-unit.
    /// </summary>
    [Serializable]
    public class SubUnitExecutedEvent : ScenarioEvent
    {
        private SubUnit _executedSubUnit;
        public SubUnitExecutedEvent(SubUnit executedSubUnit)
        {
            _executedSubUnit = executedSubUnit;
        }

        public SubUnit ExecutedSubUnit
        {
            get { return _executedSubUnit; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // The cast is non-null after the base type check. A null sub-unit on either side
                // accepts any executed sub-unit.
                return _executedSubUnit == (testedEvent as SubUnitExecutedEvent).ExecutedSubUnit || _executedSubUnit == null || (testedEvent as SubUnitExecutedEvent).ExecutedSubUnit == null;
            }
            return false;
        }
    }
}
