/*
 * Gets a city founded in its region. It finishes with a city request when three things hold: a
 * unit of this player with a personnage stands there, the city level is 0, and one of its subunits
 * still has movement points. Otherwise it asks for one subunit to be brought there and returns
 * false to try again.
 */
using System;

namespace PRIREREN.IA
{
    /// <summary>
    /// This class's process consist of putting a villager in a region if it is needed
    /// </summary>
    public class AICityBuilderAgent : AIAgent
    {

        private int _regionID = 0;

        public AICityBuilderAgent(int regionID, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            Logger.Log("[AICBA] creation at " + regionID + ", tendance: " + tendance);
            _regionID = regionID;
        }

        public override bool NextStep()
        {
            if (Tendance == 0)
            {
                return true;
            }
            return unitPresenceControl();
        }

        /// <summary>
        /// Check if an unit that can do things is here
        /// </summary>
        public bool unitPresenceControl()
        {
            // All four checks must hold, and some subunit must have movement left; otherwise the
            // code falls through to the one-subunit request.
            if (_boardRulesManager.BoardState.UnitForRegion(_regionID) != null && _boardRulesManager.BoardState.UnitForRegion(_regionID).Civilization == AllegedPlayer.Civilization && _boardRulesManager.BoardState.CityForRegion(_regionID).Level == 0 && _boardRulesManager.BoardState.UnitForRegion(_regionID).ContainsPersonnage())
            {
                foreach (SubUnit subUnit in _boardRulesManager.BoardState.UnitForRegion(_regionID).SubUnits)
                {
                    if (subUnit.MovementPoints > 0)
                    {
                        return buildCity();
                    }
                }
            }
            TopCPUController.Instance.AddSubUnitsRequest(1, _regionID, interestCalculation(), false, false, true);
            return false;
        }

        private bool buildCity()
        {
            TopCPUController.Instance.addCityRequest(_regionID, Tendance);
            return true;
        }

        private float interestCalculation()
        {
            var score = Tendance;
            var civilizations = SubStrategicCPUController.Instance.GetInfluenceValueForCivilizations(_regionID, _boardRulesManager);

            float influenceOfOtherPlayers = 0f;
            foreach (var civ in civilizations)
            {
                if (civ.Key != AllegedPlayer.Civilization)
                {
                    influenceOfOtherPlayers += civ.Value.Key;
                }
            }
            // Averages the other civilizations' influence by dividing by one less than the entry
            // count; others at 2 and -1 among three entries give 0.5. With a single entry, the
            // float division 0/0 gives NaN.
            influenceOfOtherPlayers = influenceOfOtherPlayers / (civilizations.Count - 1);

            // Written as !(x > 0) so that zero, negative and NaN averages all earn the 1.1 bonus.
            if (!(influenceOfOtherPlayers > 0))
            {
                score *= 1.1f;
            }
            var ownedRegionNb = _boardRulesManager.GetCurrentOwnedRegions().Count;
            var AvailableCityNb = SubEconomicCPUController.Instance.getAvailableCitiesList(_boardRulesManager.BoardState, false).Count;
            // Scales by 1 plus owned regions divided by (available cities + 1): 4 owned regions
            // and 1 available city give 1 + 4/2 = 3.
            score *= 1.0f + Convert.ToSingle(ownedRegionNb) / (Convert.ToSingle(AvailableCityNb) + 1f);
            return score;
        }
    }
}
