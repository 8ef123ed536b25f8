/*
 * Succeeds when a move carries a given character into a target region while that character's
 * inventory meets a condition: either completely empty, or holding the given item. The inventory
 * is read from the character as it stands when the move is tested, and once reached, success
 * sticks.
 */
using System;
using System.Collections.Generic;
using PRIREREN.SubUnits;

namespace PRIREREN.Scenarii
{
    // Between a pick-up and a drop-down, an item is transported
    // by regular movements
    [Serializable]
    public class ItemTransportationSwitch : ScenarioSwitch
    {
        private Personnage _keeper;
        private int _itemID;

        private int _targetRegion;

        private bool _useForEmptyInventory;

        public ItemTransportationSwitch(SubUnit keeper, int itemID, int targetRegion, bool useForEmptyInventory, ScenarioEvent linkedEvent, bool dispensable, List<Scenario.DialogDefinition> texts) : base(linkedEvent, dispensable, texts)
        {
            _keeper = keeper as Personnage;
            _itemID = itemID;
            _useForEmptyInventory = useForEmptyInventory;
            _targetRegion = targetRegion;
        }

        public override bool TestPlayerAction(ScenarioEvent playerAction)
        {
            bool successWhenStart = _success;

            // Moves that do not include the keeper, or that end in another region, leave the state
            // unchanged.
            if ((playerAction is UnitDisplacementEvent) && (playerAction as UnitDisplacementEvent).DisplacedSubUnits.Contains(_keeper) && (playerAction as UnitDisplacementEvent).RegionTo == _targetRegion)
            {
                // In empty-inventory mode the item ID is ignored; any filled slot makes the check
                // fail.
                if (_useForEmptyInventory)
                {
                    bool validInventory = true;

                    for (int i = 0; i < _keeper.ItemInventory.Length; i++)
                    {
                        if (_keeper.ItemInventory[i] != null)
                        {
                            validInventory = false;
                        }
                    }

                    // Because success is OR-ed in, a later move that fails the check does not undo
                    // it.
                    _success = _success || validInventory;
                }
                else
                {
                    bool validInventory = false;

                    // Any slot holding an item with the wanted ID is enough; other items beside it
                    // do not matter.
                    for (int i = 0; i < _keeper.ItemInventory.Length; i++)
                    {
                        if (_keeper.ItemInventory[i] != null && _keeper.ItemInventory[i].ItemID == _itemID)
                        {
                            validInventory = true;
                        }
                    }

                    _success = _success || validInventory;
                }
            }

            if (!successWhenStart && _success)
            {
                return true;
            }

            return false;
        }
    }
}
