/*
 * Describes a move by a civilization from one region to another, optionally listing the sub-units
 * moved, and serves as the base of the recruit and split events. Matching requires the exact same
 * runtime type, so a plain displacement expectation never corresponds to a recruit or split event.
 * Those subclasses use this same comparison among themselves.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Unit displacement event. A region of 0 corresponds to any region,
    /// a null sub-units list to any sub-units.
    /// </summary>
    [Serializable]
    public class UnitDisplacementEvent : ScenarioEvent
    {
        private int _regionFrom;
        private int _regionTo;
        private CivilizationType _mover;
        private List<SubUnit> _displacedSubUnits;
        public UnitDisplacementEvent(int regionFrom, int regionTo, CivilizationType mover, List<SubUnit> displacedSubUnits = null)
        {
            _regionFrom = regionFrom;
            _regionTo = regionTo;
            _mover = mover;
            _displacedSubUnits = displacedSubUnits;
        }

        public int RegionFrom
        {
            get { return _regionFrom; }
        }

        public int RegionTo
        {
            get { return _regionTo; }
        }

        public CivilizationType Mover
        {
            get { return _mover; }
        }

        public List<SubUnit> DisplacedSubUnits
        {
            get { return _displacedSubUnits; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // A region of 0 is a wildcard on either side, for each end separately, and the
                // mover must be equal. Sub-units match when either list is null or both hold the
                // same multiset of runtime types. Expecting from 0 to 5 accepts a move from 3 to
                // 5, but not one from 3 to 6.
                return (_regionFrom == (testedEvent as UnitDisplacementEvent).RegionFrom || _regionFrom == 0 || (testedEvent as UnitDisplacementEvent).RegionFrom == 0)
                    && (_regionTo == (testedEvent as UnitDisplacementEvent).RegionTo || _regionTo == 0 || (testedEvent as UnitDisplacementEvent).RegionTo == 0)
                    && _mover == (testedEvent as UnitDisplacementEvent).Mover
                    && areCorrespondingSubUnits(_displacedSubUnits, (testedEvent as UnitDisplacementEvent).DisplacedSubUnits);
            }
            return false;
        }

        public override string PrintEvent()
        {
            return this.GetType().Name + " from " + _regionFrom + " to " + _regionTo + " by " + _mover;
        }
    }
}
