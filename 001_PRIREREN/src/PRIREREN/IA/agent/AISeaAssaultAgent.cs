/*
 * Prepares a seaborne assault from one region by looking at adjacent sea regions not held by
 * another civilization. If one already holds this player's ship, it sends a ship request for the
 * region itself with 1.5 times the interest and finishes. Otherwise it requests a ship in a random
 * valid sea neighbour and returns false to check again. With no valid sea neighbour, it only logs
 * and returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIREREN.IA
{
    /// <summary>
    /// This class try to occupy region giving to the civilization power on other regions
    /// </summary>
    public class AISeaAssaultAgent : AIAgent
    {
        /// <summary>
        /// Region the assault starts from: ship requests go to its sea neighbours while gathering
        /// and to it directly at launch.
        /// </summary>
        private int _regionID = 0;

        public AISeaAssaultAgent(int regionID, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            _regionID = regionID;
            Logger.Log("[AISAA] creation at " + regionID + ", tendance: " + tendance);
        }

        public override bool NextStep()
        {
            /*
			 * Characteristics of seaAssault :
			*		- For every region with assault interest value
			*		- Stay close of the allowing region characterized by the AA
			*		- Request units to pile up until OFF > DEF and units number reached
			*		- assault once sufficient force has been pilled
			 */

            if (Tendance == 0)
            {
                return true;
            }
            return GetShip();
        }

        private bool GetShip()
        {
            // Empty sea regions count here, so a ship can be requested for a free sea region.
            List<int> validNeighbourList = getRefinedNeighbourRegions(false);
            if (validNeighbourList.Count > 0)
            {
                List<int> potentialShipArray = new List<int>();
                // Only neighbours whose unit is a Ship of this civilization are gathered.
                foreach (int neighbour in validNeighbourList)
                {
                    if (_boardRulesManager.BoardState.UnitForRegion(neighbour) != null && _boardRulesManager.BoardState.UnitForRegion(neighbour) is Ship
                        && _boardRulesManager.BoardState.UnitForRegion(neighbour).Civilization == _allegedPlayer.Civilization)
                    {
                        potentialShipArray.Add(neighbour);
                    }
                }
                // A ship found here also passes launchAssault's filter, which only adds the need
                // for a unit, so the launch goes ahead.
                if (potentialShipArray.Count > 0)
                {
                    //end process if sufficient force has been pilled
                    return launchAssault();
                }
                else
                {
                    // The neighbour is picked with RandomGenerator, so repeated steps may spread
                    // requests over different sea regions.
                    TopCPUController.Instance.AddShipRequest(validNeighbourList[RandomGenerator.Instance.Next(validNeighbourList.Count)], interestCalculation(), false);
                    return false;
                }
            }
            else
            {
                Logger.Log("[AISAA] can't start assault at " + _regionID + ", no valid neighbour found");
                return false;
            }
        }

        private bool launchAssault()
        {
            // Keeps sea neighbours holding any unit of this civilization, not only ships.
            List<int> validNeighbourList = getRefinedNeighbourRegions(true);
            if (validNeighbourList.Count > 0)
            {
                Logger.Log("[AISAA] launch assault at" + _regionID + ", tendance: " + (interestCalculation() * 1.5f));
                // Unlike gathering, the request names _regionID itself, with the interest raised
                // by half.
                TopCPUController.Instance.AddShipRequest(_regionID, interestCalculation() * 1.5f, false);
                return true;
            }
            else
            {
                Logger.Log("[AISAA] can't start assault at " + _regionID + ", no ship found");
            }
            return false;
        }

        private float interestCalculation()
        {
            float score = Tendance;
            if (_boardRulesManager.GetUnitForRegion(_regionID) != null)
            {
                // Each subunit in the region adds 10%, whichever civilization owns the unit: 4
                // subunits give tendance × 1.4.
                score *= 1.0f + 0.1f * _boardRulesManager.GetUnitForRegion(_regionID).SubUnits.Count;
            }
            return score;
        }
        /// <summary>
        /// Returns the sea neighbours that do not contain enemies
        /// </summary>
        /// <returns>The neighbours.</returns>
        private List<int> getRefinedNeighbourRegions(bool onlyRegionsWithUnits)
        {
            List<int> neighbourRegions = MapInfo.Instance.GetNeighbours(_regionID);

            neighbourRegions.RemoveAll(
                delegate(int region)
                {
                    // Drops land regions, regions holding another civilization's unit and, when
                    // onlyRegionsWithUnits is set, empty regions.
                    return (!MapInfo.Instance.IsSea(region)
                        || (_boardRulesManager.GetUnitForRegion(region) != null && _boardRulesManager.GetUnitForRegion(region).Civilization != _allegedPlayer.Civilization)
                        || (onlyRegionsWithUnits && _boardRulesManager.GetUnitForRegion(region) == null));
                });

            return neighbourRegions;
        }
    }
}
