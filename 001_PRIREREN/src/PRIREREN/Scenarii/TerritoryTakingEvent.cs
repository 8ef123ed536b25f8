/*
 * Describes a region taken by a civilization, optionally naming the unit that took it and the
 * player who owned it before, and matches it against an expected taking.
 */
using System;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Territory taking event. A region of 0 corresponds to any region;
    /// an event expecting a null taker unit or previous owner corresponds to any of them.
    /// </summary>
    [Serializable]
    public class TerritoryTakingEvent : ScenarioEvent
    {
        private CivilizationType _taker;
        private int _regionID;
        private Unit _takerUnit;
        private Player _previousOwner;
        public TerritoryTakingEvent(CivilizationType taker, int regionID, Unit takerUnit = null, Player previousOwner = null)
        {
            _taker = taker;
            _regionID = regionID;
            _takerUnit = takerUnit;
            _previousOwner = previousOwner;
        }

        public CivilizationType Taker
        {
            get { return _taker; }
        }

        public int RegionID
        {
            get { return _regionID; }
        }

        public Unit TakerUnit
        {
            get { return _takerUnit; }
        }

        public Player PreviousOwner
        {
            get { return _previousOwner; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // The taker must be equal, and region 0 is a wildcard on either side. A null taker
                // unit or previous owner, however, is a wildcard only on the expecting side, so
                // the match is not symmetric. An expectation with a null takerUnit accepts an
                // event naming any unit, while an expectation naming a unit rejects an event whose
                // unit is null.
                return _taker == (testedEvent as TerritoryTakingEvent).Taker
                    && (_regionID == (testedEvent as TerritoryTakingEvent).RegionID || _regionID == 0 || (testedEvent as TerritoryTakingEvent).RegionID == 0)
                    && (_takerUnit == null || _takerUnit == (testedEvent as TerritoryTakingEvent).TakerUnit)
                    && (_previousOwner == null || _previousOwner == (testedEvent as TerritoryTakingEvent).PreviousOwner);
            }
            return false;
        }

        public override string PrintEvent()
        {
            return this.GetType().Name + " at " + _regionID + " by " + _taker;
        }
    }
}
