/*
 * Serves as the base for sub-units that carry an item inventory. Only the first third of the slots
 * (array length divided by three, rounded down) are troop items; those are what fights,
 * evaluations, printing and strike checks use, while insertion, lookups and end-of-fight hooks
 * scan the whole array. Strike, defense, power and movement bonuses are read from SubUnitInfo on
 * every access, keyed by civilization and concrete type. In a fight, FirstStrike lets each troop
 * item open with BeginStrike, then PerformStrike starts from the unit's own strike effects and
 * lets each usable item append its hits to that same list.
 */
using System;
using System.Collections.Generic;

using PRIREREN.Enums;
using PRIREREN.Items;

namespace PRIREREN.SubUnits
{
    /// <summary>
    /// Parent class for soldiers with the exception of Pretres
    /// </summary>
    [Serializable]
    public abstract class Personnage : SubUnit
    {
		//----------------------------------------
		// NON-STATIC MEMBERS
		//----------------------------------------
		#region Non-Static members

		protected Items.Item[] _itemInventory;

        /// <summary>
        /// The inventory array is not allocated here, so a subclass or the ItemInventory setter
        /// must assign it before any inventory method runs. DoNextBoardTurn is called before the
        /// subclass constructor body executes.
        /// </summary>
        protected Personnage(CivilizationType civilization)
            : base(civilization)
        {
            DoNextBoardTurn();
        }

        public override TokenType RequiredToken { get { return TokenType.Personnage; } }
        /// <summary>
        /// Each bonus below is recomputed through the SubUnitInfo singleton on every read and is
        /// never cached, so a change in that table shows up immediately.
        /// </summary>
        public int StrikeBonus { get { return SubUnitInfo.Instance.StrikeBonus(Civilization, GetType()); } }
        public List<Type> StrikeBonusSUFilter { get { return SubUnitInfo.Instance.StrikeBonusSUFilter(Civilization, GetType()); } }
        public float DefenseBonus { get { return SubUnitInfo.Instance.DefenseBonus(Civilization, GetType()); } }
        public List<Type> DefenseBonusSUFilter { get { return SubUnitInfo.Instance.DefenseBonusSUFilter(Civilization, GetType()); } }
		public int PowerBonus { get { return SubUnitInfo.Instance.PowerBonus(Civilization, GetType()); } }
		public List<Type> PowerBonusSUFilter { get { return SubUnitInfo.Instance.PowerBonusSUFilter(Civilization, GetType()); } }
		public int MovementBonus { get { return SubUnitInfo.Instance.MovementBonus(Civilization, GetType()); } }
        public Item[] ItemInventory { get { return _itemInventory; } set { _itemInventory = value; } }

        public override bool CanStrike
        {
            get
            {
                // Full power points let the unit strike without any item; otherwise a usable,
                // ready troop item is required.
                if (_currentPowerPoints >= MaxPowerPoints)
                {
                    return true;
                }

                // only the troop items (first third of the inventory) can strike
                for (int i = 0; i < ItemInventory.Length / 3; ++i)
                {
                    if (ItemInventory[i] != null && ItemInventory[i].UsableInFight && ItemInventory[i].CanStrike)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public override IList<KeyValuePair<SubUnit,IList<KeyValuePair<SubUnit,float>>>> FirstStrike(Unit playingUnit, Unit waitingUnit)
        {
            IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> strike = new List<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>>();

                // BeginStrike runs for every non-null troop item, whether or not it is
                // UsableInFight or CanStrike. Each item appends its entries to the shared strike
                // list.
                for (int i = 0; i < ItemInventory.Length / 3; ++i)
                {
                    if (ItemInventory[i] != null)
                    {
                        ItemInventory[i].BeginStrike(playingUnit, waitingUnit, strike);
                    }
                }

            return strike;
        }

        public override IList<KeyValuePair<SubUnit,IList<KeyValuePair<SubUnit,float>>>> PerformStrike(Unit playingUnit, Unit waitingUnit)
        {
            // The personnage's own strike effects seed the list, and the items then add to it.
            // Unit.PerformStrike only calls this method when CanStrike is true.
            IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> strike = useStrikeEffects(playingUnit, waitingUnit, false, true);
            
            // all strike items can be used in the same turn
                for (int i = 0; i < ItemInventory.Length / 3; ++i)
                {
                    if (ItemInventory[i] != null && ItemInventory[i].UsableInFight && ItemInventory[i].CanStrike)
                    {
                        ItemInventory[i].UseInFight(playingUnit, waitingUnit, strike);
                    }
                }

            return strike;
        }

        public override void OnEndFight(bool wasAttacker)
        {
            // The base bookkeeping runs first, then every slot is visited, not only the troop
            // third.
            base.OnEndFight(wasAttacker);
            for (int i = 0; i < _itemInventory.Length; ++i)
            {
                if (_itemInventory[i] != null)
                {
                    _itemInventory[i].OnEndFight();
                }
            }
        }

        #region Items handling

        /// <summary>
        /// check if there is an empty slot in inventory
        /// </summary>
        /// <returns></returns>
        public bool IsInventoryFull()
        {
            // Counts occupied slots; a zero-length array counts as full.
            int totalNumberOfItems = 0;
            for (int i = 0; i < _itemInventory.Length; ++i)
            {
                if (_itemInventory[i] != null)
                {
                    totalNumberOfItems++;
                }
            }
            if (totalNumberOfItems == _itemInventory.Length) // array starts a index 0 so total is equal to size of array
            {
                return true;
            }
            return false;
        }

        public void InsertItemInInventory(Item newItem)
        {
            // array is full do nothing.
            // Should not happen due to system protections
            if (!IsInventoryFull())
            {
                int i = 0;
                bool inserted = false;
                // Fills the first empty slot only. If the inventory is full, newItem is dropped
                // without any error.
                while (!inserted && i < _itemInventory.Length)
                {
                    if (_itemInventory[i] == null)
                    {
                        _itemInventory[i] = newItem;
                        inserted = true;
                    }
                    i++;
                }
            }
        }
        
        /// <summary>
        /// Calling this function updates scenario if the item is destroyed
        /// (calls Scenario.ReceiveScenarioEvent())
        /// </summary>
        /// <param name="item"></param>
        /// <param name="lostForever">true if the item should be permanently removed,
        /// false if random item lost and destroyed</param>
        public void RemoveItemFromInventory(Item item, bool lostForever)
        {
            bool found = false;
            for (int i = 0; i < _itemInventory.Length; ++i)
            {
                // Compares by reference and clears every slot holding that item, so a duplicate
                // reference is removed everywhere.
                if (_itemInventory[i] == item)
                {
                    _itemInventory[i] = null;
                    found = true;
                }
            }
            if (!found)
            {
                // Throws before any scenario event is sent, so an item that is not found never
                // triggers an ItemDestructionEvent.
                throw new Exception("[Personnage] tried to remove an item which was never in inventory");
            }
            if (lostForever)
            {
                Scenarii.ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new Scenarii.ItemDestructionEvent(item.ItemID));
            }
        }

        #endregion Items handling

        #region Effects handling

        /// <summary>
        /// Used for applying a potion on the personnage.
        /// </summary>
        /// <param name="newEffect"></param>
        public void AddEffect(Effects.Effect newEffect)
        {
            // A potion goes through the same path as strike effects.
            AddStrikeEffect(newEffect);
        }

        #endregion Effects handling

        #region Utils

        public bool HasItem(Item item)
        {        
            // Reference match. A null argument returns true whenever any slot is empty.
            foreach (Item i in _itemInventory)
            {
                if (i == item)
                {
                    return true;
                }
            }
            return false;
        }

        public bool HasItemID(int itemID)
        {
            for (int i = 0; i < _itemInventory.Length; ++i)
            {
                // Matches by ID, so separate clones of the same item are found.
                if (_itemInventory[i] != null && _itemInventory[i].ItemID == itemID)
                {
                    return true;
                }
            }
            return false;
        }

        // the copy of a personnage carries copies of its items (they hold their own power points)
        protected SubUnit copyPersonnage(Personnage target)
        {
            // deepCopy runs first; the item slots are then overwritten with clones, so the copy's
            // items keep their own power points apart from the source's. target.ItemInventory must
            // have at least as many slots as this inventory.
            deepCopy(target);
            for (int i = 0; i < _itemInventory.Length; ++i)
            {
                target.ItemInventory[i] = (_itemInventory[i] != null) ? _itemInventory[i].Clone() : null;
            }
            return target;
        }

        #endregion
		
		public override string PrintSubUnitCapabilities(bool displayEffects)
        {
            string result = base.PrintSubUnitCapabilities(displayEffects);

            // Adds one line for each troop slot and prints "None" for an empty one.
            for (int i = 0; i < ItemInventory.Length / 3; i++)
            {
                result += "\nitem at pos " + i + ":";
                if (ItemInventory[i] != null)
                {
                    result += ItemInventory[i].PrintItem();
                }
                else
                {
                    result += "None";
                }
            }

            return result;
        }
		
		#region Evaluation methods

        public override int GetSubUnitExperienceWeight()
        {
            int experienceWeight = 0;
            // Levels outside 1 to 3 keep the factor 1.0. Example: Cost 100 at Level 2 gives 100 ×
            // 1.2 = 120, and a troop item with BuyCost 30 raises the weight to 150.
            float bonus = 1.0f;
            // the weight grows with the level of the personnage
            if (Level == 1)
            {
                bonus = 1.1f;
            }
            if (Level == 2)
            {
                bonus = 1.2f;
            }
            if (Level == 3)
            {
                bonus = 1.4f;
            }
            // Convert.ToInt32 rounds to the nearest integer rather than truncating.
            experienceWeight = Convert.ToInt32(Cost * bonus);


            for (int i = 0; i < ItemInventory.Length / 3; i++)
            {
                if (ItemInventory[i] != null)
                {
                    experienceWeight += ItemInventory[i].BuyCost;
                }
            }
            return experienceWeight;
        }

        public override float GetStrengthEvaluation()
        {
            float score = base.GetStrengthEvaluation();
            // Only troop items add to the base score, and the same holds for healing below.
            for (int i = 0; i < _itemInventory.Length / 3; ++i)
            {
                if (_itemInventory[i] != null)
                {
                    score += _itemInventory[i].GetStrengthEvaluation();
                }
            }
            return score;
        }

        public override float GetHealingEvaluation()
        {
            float score = base.GetHealingEvaluation();
            for (int i = 0; i < _itemInventory.Length / 3; ++i)
            {
                if (_itemInventory[i] != null)
                {
                    score += _itemInventory[i].GetHealingEvaluation();
                }
            }
            return score;
        }
		
		#endregion Evaluation methods
		#endregion Non-Static members
	}

}
