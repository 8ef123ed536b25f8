using System;

namespace PRIREREN.IA
{
    /// <summary>
    /// This class's process consist of verifying if a relativelly close region encompassing a city center or an other civilization has sufficent defense
    /// </summary>
    public class AIDefenseAgent : AIAgent
    {
        private int _regionID = 0;

        private bool _isCityDefenseAgent;

        public AIDefenseAgent(int regionID, bool isCityDefenseAgent, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            _regionID = regionID;
            _isCityDefenseAgent = isCityDefenseAgent;
            Logger.Log("[AIDA] creation at " + regionID + ", tendance: " + tendance);
        }

        public override bool NextStep()
        {
            if (Tendance == 0)
            {
                return true;
            }
            return reinforcing();
        }

        private bool reinforcing()
        {

            // Normally overwritten by one of the branches below.
            int subUnitsNumber = 1;

            if (!_isCityDefenseAgent)
            {
                // Influence is read for the current player, not for AllegedPlayer.
                if (SubStrategicCPUController.Instance.GetCurrentPlayerInfluenceValueForRegion(_regionID, _boardRulesManager) > 0)
                {
                    //if the request is on the player's influence, and the player's influence is positive, no reinforcment needed
                    return true;
                }
                // This is the influence deficit rounded up and capped at a full unit. For example,
                // -2.3 asks for 3 sub-units. An influence of exactly 0 asks for 0.
                subUnitsNumber = Math.Min(Unit.MAX_SUBUNITS, Convert.ToInt32(Math.Ceiling(Math.Abs(SubStrategicCPUController.Instance.GetCurrentPlayerInfluenceValueForRegion(_regionID, _boardRulesManager)))));
            }
            else
            {
                if (SubStrategicCPUController.Instance.GetThreateningUnitsNumberForRegion(_regionID, _boardRulesManager) == 0)
                {
                    //if the request is on city defense and no one is threatening, no reinforcment needed
                    return true;
                }
                // Capital and other cities currently both request a full unit.
                if (_boardRulesManager.GetCapitalForCivilization(_allegedPlayer.Civilization) == _regionID)
                {
                    subUnitsNumber = Unit.MAX_SUBUNITS;
                }
                else
                {
                    subUnitsNumber = Unit.MAX_SUBUNITS;
                }
            }
            // After a request it always returns false, so reinforcement is re-evaluated every step
            // until the deficit or threat is gone.
            TopCPUController.Instance.AddSubUnitsRequest(subUnitsNumber, _regionID, interestCalculation(), false, false, false);
            return false;
        }

        private float interestCalculation()
        {
            float score = Tendance;
            if (_boardRulesManager.GetCapitalForCivilization(_allegedPlayer.Civilization) == _regionID)
            {
                //if the region is a capital, tries to defend it
                score *= 1.1f;
            }

            bool influenceOfOtherPlayers = false;
            int score2 = 0;
            // Entries of the current player, and entries with zero influence, are skipped. score2
            // sums the integer Value of the remaining entries.
            foreach (var civ in SubStrategicCPUController.Instance.GetInfluenceValueForCivilizations(_regionID, _boardRulesManager))
            {
                if (civ.Value.Key != 0 && civ.Key != _boardRulesManager.GetCurrentPlayer().Civilization)
                {
                    influenceOfOtherPlayers = true;
                    score2 += civ.Value.Value;
                }

            }
            if (influenceOfOtherPlayers)
            {
                score *= 1.1f;
            }
            if (score2 > 1)
            {
                score *= 1.1f;
            }
            return score;
        }
    }
}
