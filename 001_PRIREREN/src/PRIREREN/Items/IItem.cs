/*
 * Declares the item contract: a per-board-turn hook, two fight hooks taking the playing and
 * waiting units plus author-to-target float lists, an end-of-fight hook, and cloning.
 */
using PRIREREN.Effects;
using System.Collections.Generic;

namespace PRIREREN.Items
{
    public interface IItem
    {
        void DoNextBoardTurn(BoardRulesManager boardRulesManager);
        void BeginStrike(Unit playingUnit, Unit waitingUnit,
                         IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList);
        void UseInFight(Unit playingUnit, Unit waitingUnit,
                        IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList);
        void OnEndFight();

        Item Clone();
    }
}
