/*
 * Succeeds when one named city region holds a given building, reading the city from the board on
 * each check and returning true only when success is first gained.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;

namespace PRIREREN.Scenarii
{
    // trigger checking (in OnBoard scenario) if a city has a building
    [Serializable]
    public class CityBuildingPresenceTrigger : ScenarioBoardTrigger
    {
        private int _regionID;
        private BuildingType _desiredBuilding;

        public CityBuildingPresenceTrigger(int regionID, BuildingType desiredBuilding, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts)
        {
            // Construction fails for any region that is not a city site, so evaluation only ever
            // looks up city regions.
            if (!MapInfo.Instance.IsCitySite(regionID))
            {
                throw new Exception("[CityBuildingPresenceTrigger] " + regionID + " is not a city region");
            }

            _regionID = regionID;
            _desiredBuilding = desiredBuilding;
        }

        public int RegionID
        {
            get { return _regionID; }
        }

        public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
        {
            bool successWhenStart = _success;

            // Without persistence, removing the building makes the trigger false again, and a
            // later rebuild reports true once more.
            _success = boardRulesManager.GetCityForRegion(_regionID).GetBuildingPresence(_desiredBuilding) || _success && _persistant;

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }
    }
}
