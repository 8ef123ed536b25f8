/*
 * Holds sub-units but never moves: movement points are zero and its move and turn hooks do
 * nothing. Its cost is the sum of its sub-units' costs, and a clone copies label, civilization and
 * a clone of each sub-unit.
 */
using System;

using PRIREREN.Enums;

namespace PRIREREN
{
    /// <summary>
    /// The unit guarding a monster region. It holds the monster and never moves.
    /// </summary>
    [Serializable]
    public class MonsterUnit : Unit
    {
        public MonsterUnit(string name, CivilizationType civilization) : base(name, civilization) { }

        public override int MovementPoints
        {
            get { return 0; }
        }

        public override void OnMove() { }

        public override void OnNextTurn() { }

        public override int Cost
        {
            get
            {
                // An empty unit costs 0; sub-units costing 3 and 5 give 8.
                int cost = 0;
                foreach (SubUnit subUnit in this.SubUnits)
                    cost += subUnit.Cost;
                return cost;
            }
        }

        public override Unit Clone()
        {
            MonsterUnit monsterUnit = new MonsterUnit(Label, _civilization);
            foreach (SubUnit su in _subUnits)
                monsterUnit.AddSubUnit(su.Clone());
            return monsterUnit;
        }
    }
}
