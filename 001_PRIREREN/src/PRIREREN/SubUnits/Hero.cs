using System;

using PRIREREN.Enums;
using PRIREREN.Items;

namespace PRIREREN.SubUnits
{
    /// <summary>
    /// The unique leader of a civilization, respawned in its capital when beaten
    /// </summary>
    [Serializable]
    public class Hero : Personnage
    {
        /// <summary>
        /// Nine slots. The first three (9 / 3) are the troop items used for strikes and
        /// evaluations.
        /// </summary>
        private const int INVENTORY_SIZE = 9;

        public Hero(CivilizationType civilization)
            : base(civilization)
        {
            _itemInventory = new Item[INVENTORY_SIZE];
            _hitPoints = RealMaxHitPoints;
        }

        public override int BattleRank
        {
            get { return 10; }
        }

        public override SubUnit Clone()
        {
            return copyPersonnage(new Hero(Civilization));
        }
	}

}
