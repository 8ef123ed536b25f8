/*
 * Watches item pick-ups from special locations for one item ID and succeeds when the picker
 * matches, or deliberately does not match, a given character or civilization. A character given at
 * construction is compared by reference; without one, the civilization is compared.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    // switch triggered to turn off Sanctuary immuability effect
    [Serializable]
    public class ImmuableItemRecuperatorSwitch : ScenarioSwitch
    {
        private Personnage _recuperator;
        private CivilizationType _recuperatorCivilization;
        private int _itemID;

        private bool _mustBeRecuperator;

        public ImmuableItemRecuperatorSwitch(SubUnit recuperator, CivilizationType recuperatorCivilization, int itemID, bool mustBeRecuperator, ScenarioEvent linkedEvent, bool dispensable = true, List<Scenario.DialogDefinition> texts = null): base(linkedEvent, dispensable, texts)
        {
            // A sub-unit that is not a Personnage becomes null here, which switches the test to
            // the civilization.
            _recuperator = recuperator as Personnage;
            _itemID = itemID;
            _mustBeRecuperator = mustBeRecuperator;
            _recuperatorCivilization = recuperatorCivilization;
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            if (playerAction is SpecialLocationItemRecuperationEvent)
            {
                Logger.Log("dtc?");

                bool successWhenStart = _success;

                bool valid = _itemID == (playerAction as SpecialLocationItemRecuperationEvent).ItemID;

                if (_recuperator == null)
                {
                    // The chained comparisons read as (civilization matches) ==
                    // _mustBeRecuperator: with _mustBeRecuperator false, a pick-up by another
                    // civilization is valid.
                    valid &= (playerAction as SpecialLocationItemRecuperationEvent).Recuperator.Civilization == _recuperatorCivilization == _mustBeRecuperator;
                }
                else
                {
                    valid &= (playerAction as SpecialLocationItemRecuperationEvent).Recuperator == _recuperator == _mustBeRecuperator;
                }

                // Success is overwritten rather than kept, so a later pick-up that fails the test,
                // including one of another item, clears it; other event types leave it untouched.
                _success = valid;

                if (!successWhenStart && _success)
                {
                    return true;
                }
            }

            return false;
        }
    }
}
