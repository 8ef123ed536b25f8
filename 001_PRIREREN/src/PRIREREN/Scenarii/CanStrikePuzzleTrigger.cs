/*
 * Answers, for a fighting puzzle, whether the unit now playing can strike and belongs to the
 * configured civilization, and reports only the moment that answer turns from false to true.
 */
using System;
using System.Collections.Generic;
using PRIREREN.RuleManagers;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    // A puzzle trigger only for fighting puzzles: can the playing unit of the given civilization strike
    [Serializable]
    public class CanStrikePuzzleTrigger : ScenarioPuzzleTrigger
    {
        private CivilizationType _playerCivilization;

        public CivilizationType PlayerCivilization;

        public CanStrikePuzzleTrigger(CivilizationType playerCivilization, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts = null) : base(persistant, dispensable, texts)
        {
            _playerCivilization = playerCivilization;
        }

        public override bool CheckForPuzzleTriggerValidity(PuzzleRuleManager FRM)
        {
            bool successWhenStart = _success;

            // Any other puzzle manager is treated as a scenario-authoring error, so the check
            // throws instead of returning false.
            if (!(FRM is FightingRuleManager))
            {

                throw new Exception("[CanStrikePuzzleTrigger] this is not a fighting puzzle, please review your scenario");
            }

            // Recomputed on every call with no persistence, so it falls back to false when another
            // unit plays and can report true again later.
            _success = (FRM as FightingRuleManager).PlayingUnit.CanStrike() && (FRM as FightingRuleManager).PlayingUnit.Civilization == _playerCivilization;

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }
    }
}
