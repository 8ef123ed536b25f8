/*
 * Describes the selection of a board region, matched against an expected selection by region only.
 */
using System;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Region selection event. A region of 0 corresponds to any region.
    /// </summary>
    [Serializable]
    public class RegionSelectionEvent : ScenarioEvent
    {
        private int _regionID;
        public RegionSelectionEvent(int regionID)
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
                // The base check already ensures the same runtime type, so the cast is non-null. A
                // region of 0 on either side is a wildcard, so an expected 0 matches region 12 and
                // vice versa.
                return _regionID == (testedEvent as RegionSelectionEvent).RegionID || _regionID == 0 || (testedEvent as RegionSelectionEvent).RegionID == 0;
            }
            return false;
        }

        public override string PrintEvent()
        {
            return this.GetType().Name + " at " + _regionID;
        }
    }
}
