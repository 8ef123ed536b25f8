/*
 * Decides whether to strengthen a city's defences. Nothing happens while the region's city is at
 * level 0. Once the city has a level, the agent finishes, sending a defence construction request
 * only for level 2 or more with defence below City.MAX_DEFENSE_LEVEL. The request's interest
 * depends on other civilizations' influence and on whether the region is the capital.
 */
using PRIREREN.Enums;

namespace PRIREREN.IA
{
    /// <summary>
    /// This class decide if the city defense strengthening a good idea, and if it is, start it
    /// </summary>
    public class AICityDefenseBuilderAgent : AIAgent
    {
        private int _regionID = 0;

        public AICityDefenseBuilderAgent(int regionID, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            Logger.Log("[AICDBA] creation at " + regionID + ", tendance: " + tendance);
            _regionID = regionID;
        }

        public override bool NextStep()
        {
            if (Tendance == 0)
            {
                return true;
            }
            return buildDefensesForCityCity();
        }

        /// <summary>
        /// buildDefensesForCityCity
        /// </summary>
        /// <returns>true if the dicision is final, false if the process should be done again</returns>
        private bool buildDefensesForCityCity()
        {

            // Level 0 returns false, so the check repeats until the city has been founded.
            if (_boardRulesManager.BoardState.CityForRegion(_regionID).Level > 0)
            {
                // Level 1, or defence already at its maximum, still returns true, so the agent
                // ends without a request.
                if ((_boardRulesManager.BoardState.CityForRegion(_regionID).Level >= 2) && (_boardRulesManager.BoardState.CityForRegion(_regionID).DefenseLevel < City.MAX_DEFENSE_LEVEL))
                {
                    TopCPUController.Instance.addDefenseConstructionRequest(_regionID, interestCalculation());
                }
                return true;
            }
            return false;
        }

        private float interestCalculation()
        {
            // Stays 0 unless a unit of this player stands in the region and the other
            // civilizations' average influence is positive, in which case it takes the tendance.
            float score = 0;
            if (_boardRulesManager.GetUnitForRegion(_regionID) != null
                && _boardRulesManager.GetUnitForRegion(_regionID).Civilization == _allegedPlayer.Civilization)
            {
                var civilizations = SubStrategicCPUController.Instance.GetInfluenceValueForCivilizations(_regionID, _boardRulesManager);

                float influenceOfOtherPlayers = 0f;
                foreach (var civ in civilizations)
                {
                    if (civ.Key != AllegedPlayer.Civilization)
                    {
                        influenceOfOtherPlayers += civ.Value.Key;
                    }
                }
                // Divides by the entry count minus one, so others at 3 and 1 among three entries
                // average 2.
                influenceOfOtherPlayers = influenceOfOtherPlayers / (civilizations.Count - 1);
                if (influenceOfOtherPlayers > 0)
                {
                    score = Tendance;
                }

                // Applied after the influence check, so a capital with no outside influence still
                // scores 0 × 1.1 = 0.
                if (_boardRulesManager.GetCapitalForCivilization(_allegedPlayer.Civilization) == _regionID)
                {
                    //if the region is a capital, tries to defend it
                    score *= 1.1f;
                }
            }

            return score;
        }
    }
}
