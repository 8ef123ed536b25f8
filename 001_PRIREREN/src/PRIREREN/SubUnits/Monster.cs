/*
 * A Personnage whose data come from MonsterInfo by region instead of per-civilization tables. ID,
 * hit points, power points, strike effects and starting items are all looked up by the region ID
 * given to the constructor, and name and description use Monster/region/... localization keys.
 */
using System;
using System.Collections.Generic;

using PRIREREN.Effects;
using PRIREREN.Enums;
using PRIREREN.Items;

namespace PRIREREN.SubUnits
{
    /// <summary>
    /// The guardian of a monster region. Its attacks are the items of the first third of its inventory.
    /// </summary>
    [Serializable]
    public class Monster : Personnage
    {
        private const int INVENTORY_SIZE = 9;

        private int _regionID;

        public Monster(CivilizationType civilization, int regionID)
            : base(civilization)
        {
            _regionID = regionID;
            _itemInventory = new Item[INVENTORY_SIZE];
            // MonsterInfo must already hold this region, or its lookup throws KeyNotFoundException
            // and no monster is built.
            foreach (int itemID in MonsterInfo.Instance.ItemIDs(_regionID))
            {
                InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(itemID));
            }
            _hitPoints = RealMaxHitPoints;
        }

        public int ID { get { return MonsterInfo.Instance.ID(_regionID); } }

        public override string NamePath { get { return "Monster/" + _regionID + "/Name"; } }

        public override string Name { get { return LocalizationManager.Instance.GetString(NamePath); } }

        public override string DescriptionPath { get { return "Monster/" + _regionID + "/Description"; } }

        public override string Description { get { return LocalizationManager.Instance.GetString(DescriptionPath); } }

        public override int MaxHitPoints { get { return MonsterInfo.Instance.MaxHitPoints(_regionID); } }

        public override int MaxPowerPoints { get { return MonsterInfo.Instance.MaxPowerPoints(_regionID); } }

        public override IList<Effect> StrikeEffects
        {
            get { return MonsterInfo.Instance.StrikeEffects(_regionID); }
        }

        public override int BattleRank
        {
            get { return 10; }
        }

        public override SubUnit Clone()
        {
            // Clone rebuilds from the same region, so the copy gets the region's items again
            // before copyPersonnage is applied to it.
            return copyPersonnage(new Monster(Civilization, _regionID));
        }
	}

}
