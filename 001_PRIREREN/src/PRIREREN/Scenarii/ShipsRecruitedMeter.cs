/*
 * Counts recruitments whose container is a ship of the given civilization, and reports once, on
 * the call where the count reaches its limit; the play state never changes it.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    // meter counting the ships recruited by a civilization
    [Serializable]
    public class ShipsRecruitedMeter : ScenarioMeter
    {
        private int _topLimit;
        private int _value;
        private CivilizationType _recruiter;

        public ShipsRecruitedMeter(int topLimit, CivilizationType recruiter, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts)
        {
            _topLimit = topLimit;
            _recruiter = recruiter;
            _value = 0;
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool successWhenStart = _success;

            // The civilization is read from the container, not from the event's mover. A null
            // container fails the is Ship test, so its Civilization is never read.
            if (playerAction is UnitRecruitEvent && (playerAction as UnitRecruitEvent).Container is Ship && (playerAction as UnitRecruitEvent).Container.Civilization == _recruiter)
            {
                _value++;
            }

            // With a limit of 2, the second qualifying recruit returns true. A limit of 0 makes
            // the first call of any kind return true.
            _success = _value >= _topLimit || _success && _persistant;

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            return false;
        }
    }
}
