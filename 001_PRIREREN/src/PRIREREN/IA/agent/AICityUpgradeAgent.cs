/*
 * Grows a city that already exists. For a city of level 1 to City.MAX_LEVEL, it requests a level
 * increase while below the maximum. From level 3 on, with fewer than 5 buildings, it also requests
 * a building, then finishes. A level 0 city makes the agent return false and wait.
 */
namespace PRIREREN.IA
{
    /// <summary>
    /// This class's process consist of strenthening city
    /// </summary>
    public class AICityUpgradeAgent : AIAgent
    {
        private int _regionID = 0;

        public AICityUpgradeAgent(int regionID, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            Logger.Log("[AICUA] creation at " + regionID + ", tendance: " + tendance);
            _regionID = regionID;
        }

        public override bool NextStep()
        {
            if (Tendance == 0)
            {
                return true;
            }
            return upgradeValidity();
            
        }
        /// <summary>
        /// Check if it is possible and if its needed to upgrade the city.
        /// if it is, upgrade it
        /// </summary>
        public bool upgradeValidity()
        {
            // Level 0 and levels above MAX_LEVEL both return false, so only founded cities within
            // range go on.
            if (_boardRulesManager.BoardState.CityForRegion(_regionID).Level <= City.MAX_LEVEL && _boardRulesManager.BoardState.CityForRegion(_regionID).Level > 0)
            {
                return upgradeCity();
            }
            return false;
        }

        private bool upgradeCity()
        {
            if (_boardRulesManager.BoardState.CityForRegion(_regionID).Level < City.MAX_LEVEL)
            {
                TopCPUController.Instance.addCityRequest(_regionID, interestCalculation());
            }

            // Not an else: a city at level 3 or more and below the maximum gets both a level
            // request and a building request in the same step, each with its own interest
            // computation.
            if (_boardRulesManager.BoardState.CityForRegion(_regionID).Level >= 3 && _boardRulesManager.BoardState.CityForRegion(_regionID).GetBuildingsNumber() < 5)
            {
                TopCPUController.Instance.addBuildingConstructionRequest(_regionID, interestCalculation());
            }
            // Returns true even when neither request was sent, for example at maximum level with 5
            // buildings.
            return true;
        }

        private float interestCalculation()
        {
            // Tendance times 1.1 for the capital, and times 1.1 again when outside influence
            // averages zero or less; 0.6 becomes 0.6 × 1.21 = 0.726.
            float score = Tendance;
            if (_boardRulesManager.GetCapitalForCivilization(_allegedPlayer.Civilization) == _regionID)
            {
                //if the region is a capital, tries to upgrade it
                score *= 1.1f;
            }
            var civilizations = SubStrategicCPUController.Instance.GetInfluenceValueForCivilizations(_regionID, _boardRulesManager);

            float influenceOfOtherPlayers = 0f;
            foreach (var civ in civilizations)
            {
                if (civ.Key != AllegedPlayer.Civilization)
                {
                    influenceOfOtherPlayers += civ.Value.Key;
                }
            }
            // The divisor is the entry count minus one; with a single entry, 0/0 gives NaN, which
            // !(x > 0) also treats as no outside influence.
            influenceOfOtherPlayers = influenceOfOtherPlayers / (civilizations.Count - 1);
            if (!(influenceOfOtherPlayers > 0))
            {
                score *= 1.1f;
            }

            return score;
        }
    }
}
