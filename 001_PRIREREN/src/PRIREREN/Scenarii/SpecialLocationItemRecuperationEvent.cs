/*
 * Describes an item picked up at a special location by a civilization, optionally naming the
 * personnage, and matches it against an expected pickup.
 */
using System;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Special location item recuperation event. A null recuperator corresponds to any personnage of the civilization.
    /// </summary>
    [Serializable]
    public class SpecialLocationItemRecuperationEvent : ScenarioEvent
    {
        private int _itemID;
        /// <summary>
        /// Optional personnage; null acts as a wildcard in IsCorresponding.
        /// </summary>
        private Personnage _recuperator;
        private CivilizationType _recuperatorCivilization;
        public SpecialLocationItemRecuperationEvent(int itemID, Personnage recuperator, CivilizationType recuperatorCivilization)
        {
            _itemID = itemID;
            _recuperator = recuperator;
            _recuperatorCivilization = recuperatorCivilization;
        }

        public int ItemID
        {
            get { return _itemID; }
        }

        public Personnage Recuperator
        {
            get { return _recuperator; }
        }

        public CivilizationType RecuperatorCivilization
        {
            get { return _recuperatorCivilization; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // The base check ensures the same runtime type, so the casts are non-null. Item ID
                // and civilization must be equal, with no wildcard. The recuperator matches when
                // both are equal with == or when either side is null, so an expected null
                // recuperator accepts any personnage of that civilization picking up the same
                // item.
                return _itemID == (testedEvent as SpecialLocationItemRecuperationEvent).ItemID
                    && _recuperatorCivilization == (testedEvent as SpecialLocationItemRecuperationEvent).RecuperatorCivilization
                    && (_recuperator == (testedEvent as SpecialLocationItemRecuperationEvent).Recuperator || _recuperator == null || (testedEvent as SpecialLocationItemRecuperationEvent).Recuperator == null);
            }
            return false;
        }

        public override string PrintEvent()
        {
            // The recuperator personnage is left out of the printed text.
            return this.GetType().Name + " of item " + _itemID + " by " + _recuperatorCivilization;
        }
    }
}
