/*
 * Detects that a given killer sub-unit was on the winning side of a fight in which a given target
 * sub-unit fell. TestPlayerAction only stores the latest fight's winner and casualties;
 * TestPlayState then judges the stored values.
 */
using System;
using System.Collections.Generic;
using PRIREREN.SubUnits;
using UnityEngine;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;
using PRIREREN.Scenarii;

namespace PRIREREN.Scenarii
{
    // trigger switching if SubUnit killer killed target SubUnit
    [Serializable]
    public class SubUnitKillSubUnitSwitchTrigger : ScenarioMeter
    {
        private SubUnit _killer;
        private SubUnit _target;

        private Unit _lastWinner;

        private List<SubUnit> _lastLoserSubUnits;


        public SubUnitKillSubUnitSwitchTrigger(SubUnit killer, SubUnit target, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts = null) : base(persistant, dispensable, texts) 
        {
            _killer = killer;
            _target = target;
        }

        /// <summary>
        /// ScenarioStep's switch pass calls this for meters, so the FightSolvedEvent must pass
        /// through here before the trigger pass can find anything; it never reports a change
        /// itself.
        /// </summary>
        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            if (playerAction is FightSolvedEvent)
            {
                _lastLoserSubUnits = (playerAction as FightSolvedEvent).LoserCasualties;
                _lastWinner = (playerAction as FightSolvedEvent).Winner;
            }

            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            bool successWhenStart = _success;

            // Until a fight has been recorded, or with no killer set, the state is left as it is.
            if (_killer != null && _lastLoserSubUnits != null)
            {
                // The stored fight remains until the next one, so later checks keep judging that
                // same fight.
                _success = _lastLoserSubUnits.Contains(_target) && _lastWinner.SubUnits.Contains(_killer) || _success && _persistant;
            }

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }
    }
}
