/*
 * On each play-state test, counts the owner's cities, remembers the turn the count first reached
 * the target, and succeeds once that many turns have passed with the count held. Dropping below
 * the target resets the start turn; true is returned only when success newly switches on.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    // meter switching when the owner has held the desired number of cities
    // during the given number of turns
    [Serializable]
    public class DelayedCityNumberDetentionMeter : ScenarioMeter
    {
        private int _desiredCityNumber;
        private int _turnDelay;
        private CivilizationType _owner;

        private bool _cityNumberReached;
        private int _reachingTurn;

        public DelayedCityNumberDetentionMeter(int desiredCityNumber, int turnDelay, CivilizationType owner, bool persistant = true, bool dispensable = false, List<Scenario.DialogDefinition> texts = null) : base(persistant, dispensable, texts)
        {
            _desiredCityNumber = desiredCityNumber;
            _turnDelay = turnDelay;
            _owner = owner;
            _cityNumberReached = false;
            _reachingTurn = 0;
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            bool successWhenStart = _success;

            int cityNumber = 0;

            // Regions are numbered from 1 to RegionCount; a region counts when it is a city site
            // owned by the owner and its city level is above 0.
            for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
            {
                if (MapInfo.Instance.IsCitySite(i) && boardRulesManager.BoardState.OwnerForRegion(i) != null && boardRulesManager.BoardState.OwnerForRegion(i).Civilization == _owner && boardRulesManager.GetCityForRegion(i).Level > 0)
                {
                    cityNumber++;
                }
            }

            if (cityNumber >= _desiredCityNumber)
            {
                if (!_cityNumberReached)
                {
                    _cityNumberReached = true;
                    _reachingTurn = boardRulesManager.BoardState.CurrentTurn;
                }
            }
            else
            {
                _cityNumberReached = false;
            }

            // Target reached on turn 5 with delay 3 gives success first on turn 8, since 8 - 5 >=
            // 3; a delay of 0 succeeds on the reaching turn. A persistant meter stays successful
            // after the count drops.
            _success = _cityNumberReached && boardRulesManager.BoardState.CurrentTurn - _reachingTurn >= _turnDelay || _success && _persistant;

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }
    }
}
