/*
 * Drives an assault on one region. Until a trigger fires, it asks the top controller to send up to
 * Unit.MAX_SUBUNITS subunits to the strongest friendly neighbour. Once a trigger fires, it
 * requests that the subunits of the strongest occupied neighbour move into the target. Both steps
 * work on a neighbour list filtered by ownership, foreign units, threat counts and pathfinding.
 * NextStep returns false while gathering and true only once the move request is placed. A tendance
 * of 0 ends the agent at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace PRIREREN.IA
{
    /// <summary>
    /// This class try to occupy region giving to the civilization power on other regions
    /// </summary>
    public class AIAssaultAgent : AIAgent
    {
        /// <summary>
        /// Region this agent wants to take: it is the target of the final move request, and forces
        /// are gathered in its neighbours.
        /// </summary>
        private int _regionID = 0;

        public AIAssaultAgent(int regionID, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            _regionID = regionID;
            Logger.Log("[AIAA] creation at " + regionID + ", tendance: " + tendance);
        }

        public override bool NextStep()
        {
            /*
             * Characteristics of assault :
            *		- For every region with assault interest value
            *		- Stay close of the allowing region characterized by the AA
            *		- Request units to pile up until OFF > DEF and units number reached
            *		- assault once sufficient force has been pilled
             */

            if (Tendance == 0)
            {
                // A zero tendance finishes the agent without sending any request.
                return true;
            }
            else
            {
                return pileUpUnits();
            }
        }

        private bool pileUpUnits()
        {
            // Empty neighbours are kept here, so the gathering request can name a neighbour that
            // holds no unit yet.
            List<int> validNeighbourList = getRefinedNeighbourRegions(false);

            if (validNeighbourList.Count > 0)
            {
                // The target's defence is evaluated with UnitStrengthEvaluation(true), while
                // neighbours use false; an empty target counts as 0.
                float localStrength = _boardRulesManager.BoardState.UnitForRegion(_regionID) != null
                                           ? _boardRulesManager.BoardState.UnitForRegion(_regionID).UnitStrengthEvaluation(true) : 0;

                // Defaults to the first valid neighbour, so a region is chosen even if no
                // neighbour holds a unit. Because highStrength starts at 0 and the comparison is
                // >=, ties move the choice to the later neighbour.
                int highStrengthRegion = validNeighbourList[0];
                float highStrength = 0.0f;
                // Smallest subunit count among occupied neighbours. It stays at MAX_SUBUNITS when
                // every occupied neighbour is full, and also when no neighbour holds a unit.
                int smallPeriphStrength = Unit.MAX_SUBUNITS;

                // find the highest pile of units among neighbours
                foreach (int potRegionToAssaultFrom in validNeighbourList)
                {
                    if (_boardRulesManager.BoardState.UnitForRegion(potRegionToAssaultFrom) != null)
                    {
                        if (_boardRulesManager.BoardState.UnitForRegion(potRegionToAssaultFrom).UnitStrengthEvaluation(false) >= highStrength)
                        {
                            highStrength = _boardRulesManager.BoardState.UnitForRegion(potRegionToAssaultFrom).UnitStrengthEvaluation(false);
                            highStrengthRegion = potRegionToAssaultFrom;
                        }
                        if (_boardRulesManager.BoardState.UnitForRegion(potRegionToAssaultFrom).SubUnits.Count < smallPeriphStrength)
                        {
                            smallPeriphStrength = _boardRulesManager.BoardState.UnitForRegion(potRegionToAssaultFrom).SubUnits.Count;
                        }
                    }
                }

                // First trigger: the target and the strongest neighbour both hold units, and the
                // gathered strength is at least the defence. For example, defence 4.0 against 5.5
                // attacks, while 6.0 against 5.5 falls through to the next checks.
                if (_boardRulesManager.BoardState.UnitForRegion(_regionID) != null && _boardRulesManager.BoardState.UnitForRegion(highStrengthRegion) != null &&
                    localStrength <= _boardRulesManager.BoardState.UnitForRegion(highStrengthRegion).UnitStrengthEvaluation(false))
                {
                    Logger.Log("[AIAA] start assault at " + _regionID + " with strength domination, defense: " + localStrength + ", attack: " + _boardRulesManager.BoardState.UnitForRegion(highStrengthRegion).UnitStrengthEvaluation(false));
                    //end process if sufficient force has been pilled
                    return launchAssault();
                }
                else if (_boardRulesManager.BoardState.UnitForRegion(_regionID) == null)
                {
                    // An undefended target is attacked straight away, though launchAssault still
                    // returns false if no neighbour holds a unit to send.
                    return launchAssault();
                }
                else if (smallPeriphStrength == Unit.MAX_SUBUNITS)
                {
                    //if there is a very strong perimeter
                    Logger.Log("[AIAA] start assault at " + _regionID + " with engorged periphery");
                    // This branch is also reached when no neighbour is occupied; launchAssault
                    // then finds no unit and returns false.
                    return launchAssault();
                }
                else if (_boardRulesManager.BoardState.UnitForRegion(highStrengthRegion) != null && _boardRulesManager.BoardState.UnitForRegion(highStrengthRegion).SubUnits.Count == Unit.MAX_SUBUNITS)
                {
                    //if the maximum strength has been reached
                    Logger.Log("[AIAA] start assault at " + _regionID + " with maximum strength reached");
                    return launchAssault();
                }
                else if (_regionID * _boardRulesManager.BoardState.CurrentTurn * (int)AllegedPlayer.Civilization % 3 == 0 && _boardRulesManager.BoardState.UnitForRegion(highStrengthRegion).SubUnits.Count >= 3
                    && _boardRulesManager.GetOwnedSubUnitsNumber(_allegedPlayer.Civilization) / _boardRulesManager.GetOwnedRegionsNumberForPlayer(_allegedPlayer) >= 2)
                {
                    // Timeout trigger, which needs three things. First, region × turn ×
                    // civilization value must be a multiple of 3; the operators bind left to
                    // right, so region 4, turn 5 and value 3 give 60 % 3 = 0. Second, the
                    // strongest neighbour must hold at least 3 subunits. Third, the player's
                    // subunits per owned region must be at least 2.
                    Logger.Log("[AIAA] start assault at " + _regionID + " because timeout");
                    return launchAssault();
                }
                else
                {
                    // No trigger fired: ask for a full stack at the strongest neighbour and return
                    // false so gathering continues on the next step.
                    TopCPUController.Instance.AddSubUnitsRequest(Unit.MAX_SUBUNITS, highStrengthRegion, interestCalculation(), false, false, false);
                    return false;
                }
            }
            else
            {
                // With no usable neighbour, nothing is requested and false is returned.
                return false;
            }
        }

        private bool launchAssault()
        {
            // Only neighbours holding a unit are kept, so reading the first entry's unit below
            // never meets an empty region.
            List<int> validNeighbourList = getRefinedNeighbourRegions(true);
            if (validNeighbourList.Count > 0)
            {
                // Seeded from the first neighbour and replaced only on strictly greater strength,
                // so on a tie the earlier neighbour's subunit count is used.
                float highStrength = _boardRulesManager.BoardState.UnitForRegion(validNeighbourList[0]).UnitStrengthEvaluation(false);
                int highStrengthCount = _boardRulesManager.BoardState.UnitForRegion(validNeighbourList[0]).SubUnits.Count;

                foreach (int neighbor in validNeighbourList)
                {
                    if (_boardRulesManager.BoardState.UnitForRegion(neighbor) != null
                        && _boardRulesManager.BoardState.UnitForRegion(neighbor).UnitStrengthEvaluation(false) > highStrength)
                    {
                        highStrength = _boardRulesManager.BoardState.UnitForRegion(neighbor).UnitStrengthEvaluation(false);
                        highStrengthCount = _boardRulesManager.BoardState.UnitForRegion(neighbor).SubUnits.Count;
                    }
                }

                if (highStrengthCount > 0)
                {
                    // Requests as many subunits as the strongest neighbour holds to move into the
                    // target, with 1.5 times the usual interest and the first flag set, unlike the
                    // gathering request.
                    TopCPUController.Instance.AddSubUnitsRequest(highStrengthCount, _regionID, interestCalculation() * 1.5f, true, false, false);
                    return true;
                }
            }
            return false;
        }

        private float interestCalculation()
        {
            // Starts from the tendance and multiplies by 1.1 for each condition met: target owned
            // by a playing civilization, city site, capital, and this civilization's VDLM region.
            // All four give 0.5 × 1.4641 ≈ 0.73 for tendance 0.5.
            float score = Tendance;
            if (_boardRulesManager.BoardState.OwnerForRegion(_regionID) != null
                && _boardRulesManager.BoardState.IsPlayingCivilization(_boardRulesManager.BoardState.OwnerForRegion(_regionID).Civilization))
            {
                //if an ally is here, go to it
                score *= 1.1f;
            }
            if (MapInfo.Instance.IsCitySite(_regionID))
            {
                //if the region is a city site, attack it priotarily
                score *= 1.1f;
            }
            if (_boardRulesManager.IsCapital(_regionID))
            {
                //if the region is a capital, attack it priotarily
                score *= 1.1f;
            }
            if (MapInfo.Instance.GetVDLMRegionForCivilization(_allegedPlayer.Civilization) == _regionID)
            {
                score *= 1.1f;
            }

            return score;
        }

        /// <summary>
        /// Returns the neighbours that do not contain enemies nor threats
        /// </summary>
        /// <returns>The neighbours.</returns>
        private List<int> getRefinedNeighbourRegions(bool onlyRegionsWithUnits)
        {
            // Kept neighbours are the player's own regions or unowned sea regions that hold no
            // unit of another civilization and are threatened by at most one unit.
            List<int> neighbourRegions = MapInfo.Instance.GetNeighbours(_regionID);

            neighbourRegions.RemoveAll(
                delegate(int region)
                {
                    // A neighbour is also dropped when onlyRegionsWithUnits is set and it is
                    // empty, or when UnitPathfinder.GetNextRegion returns 0 for its unit heading
                    // to the target.
                    return (
                           ((_boardRulesManager.BoardState.OwnerForRegion(region) != null && _boardRulesManager.BoardState.OwnerForRegion(region) != _allegedPlayer)
                            || (_boardRulesManager.BoardState.OwnerForRegion(region) == null && !MapInfo.Instance.IsSea(region)))
                            || (_boardRulesManager.BoardState.UnitForRegion(region) != null && _boardRulesManager.BoardState.UnitForRegion(region).Civilization != _allegedPlayer.Civilization)
                            || (SubStrategicCPUController.Instance.GetThreateningUnitsNumberForRegion(region, _boardRulesManager) > 1)
                            || (_boardRulesManager.BoardState.UnitForRegion(region) == null && onlyRegionsWithUnits)
                            || (_boardRulesManager.BoardState.UnitForRegion(region) != null && UnitPathfinder.Instance.GetNextRegion(_boardRulesManager.BoardState.UnitForRegion(region), _boardRulesManager.BoardState, region, _regionID, 1) == 0));
                }
            );

            return neighbourRegions;
        }

    }
}
