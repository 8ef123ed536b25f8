/*
 * Takes a region into this player's ownership. It finishes once the board shows the player as
 * owner; otherwise it asks for one subunit to go there with the second flag set and returns false
 * to check again. The interest rises with income, city sites, adjacency to owned land and the
 * civilization's VDLM region, and falls under threat.
 */
using System;
using System.Collections.Generic;

using PRIREREN.Enums;

namespace PRIREREN.IA
{
    /// <summary>
    /// This class try to occupy region giving to the civilization power on other regions
    /// </summary>
    public class AITerritoryExtentionAgent : AIAgent
    {
        private int _regionID = 0;

        public AITerritoryExtentionAgent(int regionID, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            _regionID = regionID;
            Logger.Log("[AITEA] creation at " + regionID + ", tendance: " + tendance);
        }

        public override bool NextStep()
        {
            if (Tendance == 0)
            {
                return true;
            }
            return reachTerritory();
        }

        private bool reachTerritory()
        {
            // Ownership is the only exit; a unit standing in the region does not end the agent.
            if (_boardRulesManager.BoardState.OwnerForRegion(_regionID) == _allegedPlayer)
            {
                return true;
            }
            else
            {
                int subUnitsNumber = 1;
                Logger.Log("[AITEA] requesting " + subUnitsNumber + " at " + _regionID);
                TopCPUController.Instance.AddSubUnitsRequest(subUnitsNumber, _regionID, interestCalculation(), false, true, false);
                return false;
            }
        }

        private float interestCalculation()
        {
            // For example, tendance 0.5 and income 200 on a city site with two neighbours, one
            // owned, give 0.5 × 1.2 × 1.1 × 1.1 × 1.1 ≈ 0.80.
            float score = Tendance;
            if (MapInfo.Instance.IsSea(_regionID))
            {
                // Sea regions get 0 interest before any other factor is applied.
                return 0;
            }
            List<int> neighbours = MapInfo.Instance.GetNeighbours(_regionID);
            // Income is scaled by 1/1000, so income 200 gives a factor of 1.2.
            score *= 1.0f + (Convert.ToSingle(MapInfo.Instance.GetRegionIncome(_regionID)) / 1000);
            if (MapInfo.Instance.IsCitySite(_regionID))
            {
                score *= 1.1f;
            }

            // Having more than one neighbour adds 10%.
            if (neighbours.Count > 1)
            {
                score *= 1.1f;
            }
            bool ownedRegionFounded = false;
            foreach (int neighbour in neighbours)
            {
                // Any neighbour owned by this player sets the flag, and it gives a single 1.1
                // factor however many such neighbours there are.
                if (_boardRulesManager.BoardState.OwnerForRegion(neighbour) != null && _boardRulesManager.BoardState.OwnerForRegion(neighbour) == _allegedPlayer)
                {
                    ownedRegionFounded = true;
                }
            }
            if (ownedRegionFounded)
            {
                score *= 1.1f;
            }

            if (SubStrategicCPUController.Instance.GetThreateningUnitsNumberForRegion(_regionID, _boardRulesManager) > 0)
            {

                // Any threatening unit cuts the score by 10%.
                score *= 0.9f;
            }
            if (MapInfo.Instance.GetVDLMRegionForCivilization(_allegedPlayer.Civilization) == _regionID)
            {
                score *= 1.1f;
            }
            return score;
        }
    }
}
