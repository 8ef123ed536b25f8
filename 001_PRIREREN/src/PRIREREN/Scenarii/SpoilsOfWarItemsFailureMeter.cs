/*
 * Tracks which listed items the seeker can no longer gather, and succeeds once the items still
 * available are fewer than the number wanted. Destruction of an item counts whoever causes it,
 * while a pickup counts only when another civilization makes it.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    // meter switching when too many of the listed items have been lost (destroyed or
    // recuperated by another civilization) for the seeker to still gather the desired number
    [Serializable]
    public class SpoilsOfWarItemsFailureMeter : ScenarioMeter
    {
        private List<int> _itemIDs;
        private int _desiredItemsNumber;
        private CivilizationType _seeker;

        /// <summary>
        /// Distinct listed items lost so far; each ID is added at most once.
        /// </summary>
        private List<int> _lostItemIDs;

        public SpoilsOfWarItemsFailureMeter(List<int> itemIDs, int desiredItemsNumber, CivilizationType seeker, bool persistant, bool dispensable = false, List<Scenario.DialogDefinition> texts = null) : base(persistant, dispensable, texts)
        {
            _itemIDs = itemIDs;
            _desiredItemsNumber = desiredItemsNumber;
            _seeker = seeker;
            _lostItemIDs = new List<int>();
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool successWhenStart = _success;

            int lostItemID = 0;

            if (playerAction is ItemDestructionEvent)
            {
                lostItemID = (playerAction as ItemDestructionEvent).ItemID;
            }
            else if (playerAction is SpecialLocationItemRecuperationEvent && (playerAction as SpecialLocationItemRecuperationEvent).RecuperatorCivilization != _seeker)
            {
                lostItemID = (playerAction as SpecialLocationItemRecuperationEvent).ItemID;
            }

            // Unlisted items and repeated losses of the same item leave the count unchanged.
            if (_itemIDs.Contains(lostItemID) && !_lostItemIDs.Contains(lostItemID))
            {
                _lostItemIDs.Add(lostItemID);
            }

            // With 5 listed items and 3 desired, the third distinct loss gives 5 - 3 = 2 < 3 and
            // returns true. If more items are desired than listed, the first call of any kind
            // succeeds.
            _success = _itemIDs.Count - _lostItemIDs.Count < _desiredItemsNumber || _success && _persistant;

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
