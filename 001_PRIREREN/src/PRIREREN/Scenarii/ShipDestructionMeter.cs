/*
 * Counts fights in which a ship of one civilization loses to a unit of another, and reports once,
 * on the call where the count reaches its limit. The count only moves through TestPlayerAction;
 * TestPlayState always returns false.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    // meter counting the ships of a civilization destroyed in fights won by another one
    [Serializable]
    public class ShipDestructionMeter : ScenarioMeter
    {
        private int _topLimit;
        private int _value;
        private CivilizationType _destroyer;
        private CivilizationType _shipsOwner;

        public ShipDestructionMeter(int topLimit, CivilizationType destroyer, CivilizationType shipsOwner, bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base(persistant, dispensable, texts)
        {
            _topLimit = topLimit;
            _destroyer = destroyer;
            _shipsOwner = shipsOwner;
            _value = 0;
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool successWhenStart = _success;

            if (playerAction is FightSolvedEvent)
            {
                Unit loser = (playerAction as FightSolvedEvent).Loser;
                Unit winner = (playerAction as FightSolvedEvent).Winner;

                // Winner is checked for null before its civilization is read. A loser that is not
                // a Ship, or the wrong pair of civilizations, leaves the count unchanged.
                if (loser is Ship && loser.Civilization == _shipsOwner && winner != null && winner.Civilization == _destroyer)
                {
                    _value++;
                }
            }

            // && binds tighter than ||, so success holds while the count is at the limit, or, when
            // persistant, once it was already successful. With a limit of 3, the third qualifying
            // fight returns true and later calls return false.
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
