/*
 * Describes a recruitment bought in a city window so that a scenario can compare a performed
 * purchase with an expected one through IsCorresponding. Region, recruiter and sub-units take part
 * in the match; the container does not.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Recruit ordered event: sub-units bought in a city window, before being dropped on the board.
    /// A null sub-units list corresponds to any sub-units.
    /// </summary>
    [Serializable]
    public class RecruitOrderedEvent : ScenarioEvent
    {
        private int _regionID;
        private List<SubUnit> _recruitedSubUnits;
        private CivilizationType _recruiter;
        /// <summary>
        /// Optional unit holding the recruits. It is carried with the event but ignored by
        /// IsCorresponding.
        /// </summary>
        private Unit _container;
        public RecruitOrderedEvent(int regionID, List<SubUnit> recruitedSubUnits, CivilizationType recruiter, Unit container = null)
        {
            _regionID = regionID;
            _recruitedSubUnits = recruitedSubUnits;
            _recruiter = recruiter;
            _container = container;
        }

        public int RegionID
        {
            get { return _regionID; }
        }

        public List<SubUnit> RecruitedSubUnits
        {
            get { return _recruitedSubUnits; }
        }

        public CivilizationType Recruiter
        {
            get { return _recruiter; }
        }

        public Unit Container
        {
            get { return _container; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // The base check guarantees that testedEvent has this exact runtime type, so the
                // casts are non-null. A region of 0 on either side matches any region, and the
                // recruiter must be equal. Sub-units match when either list is null or when both
                // hold the same multiset of sub-unit types, e.g. two of one type and one of
                // another, in any order.
                return (_regionID == (testedEvent as RecruitOrderedEvent).RegionID || _regionID == 0 || (testedEvent as RecruitOrderedEvent).RegionID == 0)
                    && _recruiter == (testedEvent as RecruitOrderedEvent).Recruiter
                    && areCorrespondingSubUnits(_recruitedSubUnits, (testedEvent as RecruitOrderedEvent).RecruitedSubUnits);
            }
            return false;
        }

        public override string PrintEvent()
        {
            return this.GetType().Name + " at " + _regionID + " by " + _recruiter;
        }
    }
}
