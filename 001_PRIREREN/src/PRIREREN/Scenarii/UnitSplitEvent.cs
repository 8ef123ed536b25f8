using System;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Unit split event: a part of a unit moving to another region.
    /// </summary>
    [Serializable]
    public class UnitSplitEvent : UnitDisplacementEvent
    {
        /// <summary>
        /// Sub-units come before the mover here, and they are reordered for the base constructor.
        /// </summary>
        public UnitSplitEvent(int regionFrom, int regionTo, List<SubUnit> splittedSubUnits, CivilizationType mover) : base(regionFrom, regionTo, mover, splittedSubUnits)
        {
        }
    }
}
