/*
 * Counts recruited sub-units of one exact type for one civilization and succeeds once the running
 * total reaches a limit. The count only grows, across every action it sees, and TestPlayState
 * never reports anything.
 */
using System;
using System.Collections.Generic;
using PRIREREN.SubUnits;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    [Serializable]
    public class UnitTypeRecruitMeter : ScenarioMeter
    {
        private int _topLimit;
        private int _value;
        private Type _relevantSubUnitType;
        private CivilizationType _recruiter;

        public UnitTypeRecruitMeter(int topLimit, Type relevantSubUnitType, CivilizationType recruiter, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts) 
        {
            _topLimit = topLimit;
            _relevantSubUnitType = relevantSubUnitType;
            _recruiter = recruiter;
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool successWhenStart = _success;

            if (playerAction is UnitRecruitEvent)
            {
                // Recruits by other civilizations return at once, leaving success unrecomputed.
                if ((playerAction as UnitRecruitEvent).Container.Civilization != _recruiter)
                {
                    return false;
                }
                foreach (SubUnit unit in (playerAction as UnitRecruitEvent).DisplacedSubUnits)
                {
                    // The type must match exactly; subclasses of the given type are not counted.
                    if (unit.GetType() == _relevantSubUnitType)
                    {
                        _value++;
                    }
                }
            }
                
            
            // Also recomputed for non-recruit actions; with a limit of 3, recruits of 2 then 1
            // matching sub-units give 2, then 3, and true is returned once.
            _success = _value >= _topLimit;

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
