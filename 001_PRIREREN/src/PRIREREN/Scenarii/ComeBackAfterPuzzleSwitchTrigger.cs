/*
 * The player-action test only records a return from a puzzle; the next play-state test turns that
 * flag into success and clears it, returning true only when success newly switches on.
 */
using System;
using System.Collections.Generic;

namespace PRIREREN.Scenarii
{
    // trigger switching when the player comes back on the board from a puzzle
    [Serializable]
    public class ComeBackAfterPuzzleSwitchTrigger : ScenarioMeter
    {
        private bool _cameBackFromPuzzle;

        public ComeBackAfterPuzzleSwitchTrigger(bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts)
        {
            _cameBackFromPuzzle = false;
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            if (playerAction is BoardStartingEvent && (playerAction as BoardStartingEvent).ReturnFromPuzzle)
            {
                _cameBackFromPuzzle = true;
            }

            return false;
        }

        public override bool TestPlayState(BoardRulesManager boardRulesManager)
        {
            bool successWhenStart = _success;

            _success = _cameBackFromPuzzle || _success && _persistant;
            // Cleared on every test, so a non-persistant trigger stays successful for just one
            // test after each return.
            _cameBackFromPuzzle = false;

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }
    }
}
