/*
 * Watches one city region on the board and succeeds once that city's level reaches a set minimum;
 * the region is validated when the trigger is built, and each check returns true only on the
 * false-to-true change.
 */
using System;
using System.Collections.Generic;
using PRIREREN.RuleManagers;

namespace PRIREREN.Scenarii
{
    // trigger checking (in OnBoard scenario) if a city has a desired level
    [Serializable]
    public class CityAtLevelTrigger : ScenarioBoardTrigger
    {
        private int _regionID;
        private int _desiredCitylevel;

        public CityAtLevelTrigger(int regionID, int desiredCitylevel, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts) 
        {
            // MapInfo must already be loaded when the trigger is constructed, because the region
            // is checked here.
            if (!MapInfo.Instance.IsCitySite(regionID))
            {
                throw new Exception("[CityAtLevelTrigger] " + regionID + " is not a city region");
            }

            _regionID = regionID;
            _desiredCitylevel = desiredCitylevel;
        }

        public int RegionID
        {
            get { return _regionID; }
        }

        public override bool CheckForBoardTriggerValidity(BoardRulesManager boardRulesManager)
        {
            bool successWhenStart = _success;

            // With a desired level of 3, a city at 2 gives false and at 3 gives true; a persistent
            // trigger then stays true even if the level falls.
            _success = boardRulesManager.GetCityForRegion(_regionID).Level >= _desiredCitylevel || _success && _persistant;
            
            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }
    }
}
