using System;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Unit recruit event: a unit recruited in a region (city or VDLM) and dropped in another one.
    /// </summary>
    [Serializable]
    public class UnitRecruitEvent : UnitDisplacementEvent
    {
        private Unit _container;
        /// <summary>
        /// The recruit region becomes RegionFrom and the destination becomes RegionTo. Container
        /// plays no part in matching, since IsCorresponding is inherited.
        /// </summary>
        public UnitRecruitEvent(int recruitRegion, int destinationRegion, List<SubUnit> recruitedSubUnits, CivilizationType recruiter, Unit container = null) : base(recruitRegion, destinationRegion, recruiter, recruitedSubUnits)
        {
            _container = container;
        }

        public Unit Container
        {
            get { return _container; }
        }
    }
}
