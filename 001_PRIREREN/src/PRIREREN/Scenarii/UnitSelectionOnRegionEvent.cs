/*
 * Describes selecting a unit on a region, matched against an expected selection by region only.
 */
using System;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Unit selection on region event. A region of 0 corresponds to any region.
    /// </summary>
    [Serializable]
    public class UnitSelectionOnRegionEvent : ScenarioEvent
    {
        private int _regionID;
        public UnitSelectionOnRegionEvent(int regionID)
        {
            _regionID = regionID;
        }

        public int RegionID
        {
            get { return _regionID; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // After the base type check the cast is non-null. Region 0 on either side matches
                // any region, so expecting 0 accepts a selection on region 8.
                return _regionID == (testedEvent as UnitSelectionOnRegionEvent).RegionID || _regionID == 0 || (testedEvent as UnitSelectionOnRegionEvent).RegionID == 0;
            }
            return false;
        }

        public override string PrintEvent()
        {
            return this.GetType().Name + " at " + _regionID;
        }
    }
}
