using System;

using PRIREREN.Enums;
using PRIREREN.Items;

namespace PRIREREN.SubUnits
{
    /// <summary>
    /// Parent class for the generals sold in the VDLM
    /// </summary>
    [Serializable]
    public abstract class General : Personnage
    {
        /// <summary>
        /// Six slots. Only the first third, 6 / 3 = 2 slots, count as troop items in Personnage.
        /// </summary>
        private const int INVENTORY_SIZE = 6;

        protected General(CivilizationType civilization)
            : base(civilization)
        {
            _itemInventory = new Item[INVENTORY_SIZE];
            _hitPoints = RealMaxHitPoints;
        }

        public override int BattleRank
        {
            get { return 10; }
        }
	}

}
