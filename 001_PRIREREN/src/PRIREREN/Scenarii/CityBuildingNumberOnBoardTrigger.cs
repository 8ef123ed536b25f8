/*
 * Counts across the whole map how many cities owned by one civilization contain a given building,
 * and succeeds once that count reaches a threshold. The count is rebuilt from the board on every
 * check.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;

namespace PRIREREN.Scenarii
{
    // trigger checking (in OnBoard scenario) if enough city have a building
    [Serializable]
    public class CityBuildingNumberOnBoardTrigger : ScenarioBoardTrigger
    {
        private int _desiredBuildingsNumber;
        private BuildingType _desiredBuilding;
        private CivilizationType _owner;

        public CityBuildingNumberOnBoardTrigger(int desiredBuildingsNumber, BuildingType desiredBuilding, CivilizationType owner, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts) 
        {
            _owner = owner;
            _desiredBuilding = desiredBuilding;
            _desiredBuildingsNumber = desiredBuildingsNumber;
        }

        public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
        {
            bool successWhenStart = _success;

            int buildingsNumber = 0;

            // Region IDs run from 1 to RegionCount inclusive.
            for(int i = 1; i <= MapInfo.Instance.RegionCount; i++)
            {
                // Only owned city sites above level 0 count; the owner null test comes first so
                // unowned regions are skipped before their civilization is read.
                if (MapInfo.Instance.IsCitySite(i) && boardRulesManager.BoardState.OwnerForRegion(i) != null && boardRulesManager.BoardState.OwnerForRegion(i).Civilization == _owner && boardRulesManager.GetCityForRegion(i).Level > 0 && boardRulesManager.GetCityForRegion(i).GetBuildingPresence(_desiredBuilding))
                {
                    buildingsNumber++;
                }
            }

            // With a threshold of 2 and three such cities, one of them at level 0, the count is 2
            // and the trigger succeeds.
            _success = buildingsNumber >= _desiredBuildingsNumber || _success && _persistant;

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }
    }
}
