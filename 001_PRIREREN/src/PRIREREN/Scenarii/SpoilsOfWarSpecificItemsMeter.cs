/*
 * Succeeds once the seeker has picked up enough different items from a list. Pickups by other
 * civilizations and unlisted items are ignored, and the play state never changes the result.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    // meter switching when the seeker has recuperated the desired number of
    // different items among the listed ones
    [Serializable]
    public class SpoilsOfWarSpecificItemsMeter : ScenarioMeter
    {
        private List<int> _itemIDs;
        private int _desiredItemsNumber;
        private CivilizationType _seeker;

        /// <summary>
        /// Distinct listed items the seeker has picked up; a second pickup of the same ID is not
        /// added again.
        /// </summary>
        private List<int> _recuperatedItemIDs;

        public SpoilsOfWarSpecificItemsMeter(List<int> itemIDs, int desiredItemsNumber, CivilizationType seeker, bool persistant, bool dispensable = false, List<Scenario.DialogDefinition> texts = null) : base(persistant, dispensable, texts)
        {
            _itemIDs = itemIDs;
            _desiredItemsNumber = desiredItemsNumber;
            _seeker = seeker;
            _recuperatedItemIDs = new List<int>();
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool successWhenStart = _success;

            if (playerAction is SpecialLocationItemRecuperationEvent && (playerAction as SpecialLocationItemRecuperationEvent).RecuperatorCivilization == _seeker)
            {
                int itemID = (playerAction as SpecialLocationItemRecuperationEvent).ItemID;

                if (_itemIDs.Contains(itemID) && !_recuperatedItemIDs.Contains(itemID))
                {
                    _recuperatedItemIDs.Add(itemID);
                }
            }

            // With items 4, 7 and 9 listed and 2 desired, picking up 7, then 7 again, then 9
            // returns false, false, true. A desired number of 0 makes the first call succeed.
            _success = _recuperatedItemIDs.Count >= _desiredItemsNumber || _success && _persistant;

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
