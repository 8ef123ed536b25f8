/*
 * Waits a set number of turns after another goal succeeds, then signals during a chosen
 * civilization's turn. TestPlayState records the turn when the watched goal is first seen
 * succeeding and later tests elapsed turns; TestPlayerAction only clears a per-turn flag at each
 * turn's end.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;
using PRIREREN.Scenarii;

namespace PRIREREN.Scenarii
{
    // trigger switching if a number of turn has elapsed after the player have reached a goal
    [Serializable]
    public class TurnNumberAfterGoalSwitchTrigger : ScenarioMeter
    {
        private int _turnNumber;
        private int _startingTurn;
        private ScenarioGoal _goal;

        private CivilizationType _owner;

        private bool _turnStarted;

        private  bool _goalHasBeenReached;


        public TurnNumberAfterGoalSwitchTrigger(ScenarioGoal gameEntryTrigger, int relativeTurnNumber,  CivilizationType civilizationTriggerType, bool isDispensableGoal, bool isFirstPersonGoal, List<Scenario.DialogDefinition> dialogList = null) : base(isDispensableGoal, isFirstPersonGoal, dialogList) 
        {
            _turnNumber = relativeTurnNumber;
            _owner = civilizationTriggerType;
            _goal = gameEntryTrigger;
            _turnStarted = false;
            _startingTurn = 0;
            _goalHasBeenReached = false;
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            if (playerAction is TurnEndingEvent )
            {
                _turnStarted = false;
            }

            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            bool successWhenStart = _success;

            // The starting turn is captured only on the first check that sees the goal succeed.
            if (!_goalHasBeenReached && _goal.Success)
            {
                _goalHasBeenReached = true;
                _startingTurn = boardRulesManager.BoardState.CurrentTurn;
            }

            // With a start of turn 3 and a count of 2, this passes from turn 5 on, during the
            // owner's turns, while the watched goal still succeeds.
            if (boardRulesManager.GetCurrentPlayer().Civilization == _owner && boardRulesManager.BoardState.CurrentTurn - _startingTurn >= _turnNumber && _goal.Success)
            {
                // The first check in such a turn sets success; later checks that turn keep it only
                // if persistent, otherwise clear it until a TurnEndingEvent resets the flag.
                _success = !_turnStarted || _success && _persistant;
                _turnStarted = true;
            }

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }
    }
}
