/*
 * Recruits a general at the civilization's VDLM. While the VDLM still has generals to sell, it
 * first needs a unit of this player at _vdlmRegion and asks for one subunit there if none is
 * present. It then picks a random general, wraps it in a new Army, and requests that it be dropped
 * at the VDLM region or a suitable neighbour. An empty sale list, a missing own unit or no drop
 * region make it return false and retry.
 */
using System;
using System.Collections.Generic;

using PRIREREN.Enums;

namespace PRIREREN.IA
{
    /// <summary>
    /// This class request a new general if needed
    /// </summary>
    public class AIGeneralRecruitAgent : AIAgent
    {
        /// <summary>
        /// Region given at creation, used for the presence check, drop checks and requests. The
        /// VDLM object itself is looked up through MapInfo.GetVDLMRegionForCivilization.
        /// </summary>
        private int _vdlmRegion;

        public AIGeneralRecruitAgent(int VDLMRegion, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            _vdlmRegion = VDLMRegion;
            Logger.Log("[AIGRA] creation at " + _vdlmRegion + ", tendance: " + tendance);
        }

        public override bool NextStep()
        {
            if (Tendance == 0)
            {
                return true;
            }
            return areGeneralsLeft();
        }

        /// <summary>
        ///  Verify if generals are available for the selected civilization
        ///  </summary>
        private bool areGeneralsLeft()
        {
            VDLM vdlm = _boardRulesManager.GetVDLMForRegion(MapInfo.Instance.GetVDLMRegionForCivilization(AllegedPlayer.Civilization));
            // With nothing left to sell, false is returned, so the agent checks again later rather
            // than finishing.
            if (vdlm.GeneralToSoldList.Count > 0)
            {

                return gotoVDLM();
            }
            return false;
        }

        private bool gotoVDLM()
        {
            if (_boardRulesManager.GetUnitForRegion(_vdlmRegion) != null && _boardRulesManager.GetUnitForRegion(_vdlmRegion).Civilization == AllegedPlayer.Civilization)
            {
                return createUnitToRecruit();
            }
            // No unit of this civilization occupies the VDLM region yet, so one subunit is
            // requested there with the second flag set.
            TopCPUController.Instance.AddSubUnitsRequest(1, _vdlmRegion, interestCalculation(), false, true, false);
            return false;
        }

        private bool createUnitToRecruit()
        {
            Army unitToRecruit = new Army(string.Empty, AllegedPlayer.Civilization);
            VDLM vdlm = _boardRulesManager.GetVDLMForRegion(MapInfo.Instance.GetVDLMRegionForCivilization(AllegedPlayer.Civilization));
            // The list is read again before indexing, so an emptied list returns false instead of
            // picking from nothing.
            if (vdlm.GeneralToSoldList.Count > 0)
            {
                // RandomGenerator.Next(count) gives the index into the sale list.
                unitToRecruit.AddSubUnit(vdlm.GeneralToSoldList[RandomGenerator.Instance.Next(vdlm.GeneralToSoldList.Count)]);
                return findRegionToRecruit(unitToRecruit);
            }
            return false;
        }

        private bool findRegionToRecruit(Unit unitToRecruit)
        {
            List<int> cityNeighbours = MapInfo.Instance.GetNeighbours(_vdlmRegion);

            // The VDLM region is tried first; neighbours are scanned only when the unit cannot be
            // dropped there.
            if (_boardRulesManager.CanDropUnitToRegion(unitToRecruit, _vdlmRegion))
            {
                TopCPUController.Instance.AddRecruitRequest(unitToRecruit, _vdlmRegion, _vdlmRegion, interestCalculation());
                return true;
            }
            //if not dropable to the city, check city's neighbours
            foreach (int neighbour in cityNeighbours)
            {
                if (_boardRulesManager.CanDropUnitToRegion(unitToRecruit, neighbour))
                {
                    // A neighbour qualifies if this player owns it, or if it is unowned and either
                    // empty or held by this civilization's unit; the first such neighbour in
                    // adjacency order is used.
                    if (_boardRulesManager.BoardState.OwnerForRegion(neighbour) == AllegedPlayer ||
                            (_boardRulesManager.BoardState.OwnerForRegion(neighbour) == null && (_boardRulesManager.GetUnitForRegion(neighbour) == null ||
                            _boardRulesManager.GetUnitForRegion(neighbour).Civilization == AllegedPlayer.Civilization)))
                    {
                        TopCPUController.Instance.AddRecruitRequest(unitToRecruit, _vdlmRegion, neighbour, interestCalculation());
                        return true;
                    }
                }
            }

            return false;
        }

        private float interestCalculation()
        {
            float score = Tendance;
            int ownedRegionNb = _boardRulesManager.GetOwnedRegionsNumberForPlayer(_allegedPlayer);
            int generalNumber = _boardRulesManager.GetGeneralListForPlayer(_allegedPlayer).Count + 1;
            // Integer division happens before the float conversion. With 25 owned regions and no
            // general yet, 25/10/1 = 2 gives a factor of 1.2. With two generals (divisor 3), 2/3 =
            // 0 leaves the factor at 1.0.
            score *= 1.0f + (Convert.ToSingle(ownedRegionNb / 10 / generalNumber) / 10);

            return score;
        }
    }
}
