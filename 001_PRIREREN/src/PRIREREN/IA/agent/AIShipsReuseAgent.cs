/*
 * Keeps a ship at a region. It finishes as soon as any Ship unit stands there; otherwise it
 * requests one with the third flag set and returns false to check again. The interest depends on
 * how many of this civilization's subunits wait on the land regions around it.
 */
using System;
using System.Collections.Generic;

namespace PRIREREN.IA
{
    /// <summary>
    /// This class request the reuse of a transportation ship if necessary
    /// </summary>
    public class AIShipsReuseAgent : AIAgent
    {
        private int _regionID = 0;

        public AIShipsReuseAgent(int regionID, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            _regionID = regionID;
            Logger.Log("[AISRA] creation at " + regionID + ", tendance: " + tendance);
        }

        public override bool NextStep()
        {
            if (Tendance == 0)
            {
                return true;
            }

            return shipReuse();
        }


        private bool shipReuse()
        {
            // Any Ship counts, whatever its civilization.
            if (_boardRulesManager.GetUnitForRegion(_regionID) != null && _boardRulesManager.GetUnitForRegion(_regionID) is Ship)
            {
                return true;
            }
            else
            {
                Logger.Log("[AISRA] requesting ship at " + _regionID);
                TopCPUController.Instance.AddShipRequest(_regionID, interestCalculation(), true);
                return false;
            }
        }

        private float interestCalculation()
        {
            float score = Tendance;
            List<int> regionsToTest = MapInfo.Instance.GetNeighbours(_regionID);

            // The region itself joins its neighbours, then every sea region is removed, leaving
            // the surrounding land regions.
            regionsToTest.Add(_regionID);

            regionsToTest.RemoveAll(
                delegate(int region)
                {
                    return (MapInfo.Instance.IsSea(region));
                });
            int suCount = 0;
            foreach (int region in regionsToTest)
            {
                if (_boardRulesManager.GetUnitForRegion(region) != null && _boardRulesManager.GetUnitForRegion(region).Civilization == _allegedPlayer.Civilization)
                {
                    suCount += _boardRulesManager.GetUnitForRegion(region).SubUnits.Count;
                }
            }

            if (suCount > 0)
            {
                // Scales by one plus the filled share of those land regions' capacity: 6 own
                // subunits over 2 land regions give 1 + 6/(2 × MAX_SUBUNITS).
                score *= 1 + Convert.ToSingle(suCount) / Convert.ToSingle(regionsToTest.Count * Unit.MAX_SUBUNITS);
            }
            else
            {
                // No own subunit nearby, which includes the case with no land region, gives 0, and
                // the division is never reached with a zero count.
                score = 0;
            }
            return score;
        }
    }
}
