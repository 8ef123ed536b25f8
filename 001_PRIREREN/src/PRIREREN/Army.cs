/*
 * Builds armies and derives their movement points and cost from the sub-units they hold. An army's
 * values come from its sub-units: movement points are the lowest among them and cost is their sum.
 * GetRandomArmy fills a new army by drawing sub-unit types at random against a budget and the
 * Unit.MAX_SUBUNITS cap. Clone copies the army together with a clone of each sub-unit.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using PRIREREN.Enums;

namespace PRIREREN
{
    [Serializable]
    public class Army : Unit
    {
        public Army(string name, CivilizationType civilization) : base(name, civilization) { }

        /// <summary>
        /// Returns an army of random civilization whose sub-units, apart from an optional hero,
        /// together cost no more than the budget.
        /// </summary>
        public static Army GetRandomArmy(int budget, bool withHero)
        {
            CivilizationType[] civilizations = new CivilizationType[] { CivilizationType.Rome, CivilizationType.Carthage, CivilizationType.Egypte, CivilizationType.Grece, CivilizationType.Perse };
            // The integer overload of UnityEngine.Random.Range excludes its upper bound, so this
            // yields 0 to 4 and casts that index straight to CivilizationType.
            Army army = new Army("Random army", (CivilizationType)UnityEngine.Random.Range(0, civilizations.Length));
            int remainingBudget = budget;
            Type[] components = new Type[]
                {
                    typeof(SubUnits.Infanterie),
                    typeof(SubUnits.Cavalerie),
                    typeof(SubUnits.Assassin),
                    typeof(SubUnits.Artillerie),
                    typeof(SubUnits.Tir),
                    typeof(SubUnits.Mythique),
                    typeof(SubUnits.Pretre),
                    typeof(SubUnits.Eclaireur),
                    typeof(SubUnits.Special)
                };
            IList<Type> types = new List<Type>(components);
            // The hero is not charged to remainingBudget, but it takes up one of the
            // Unit.MAX_SUBUNITS places and is included in Cost.
            if (withHero)
                army.AddSubUnit(new SubUnits.Hero(army.Civilization));
            Random r = new Random();
            // A type stays in the pool while it can still be bought, so the loop ends only once
            // every type has been rejected; once the army is full, every draw removes its type.
            do
            {
                Type picked = types[r.Next(0, types.Count)];
                SubUnit subUnit = picked.GetConstructor(new Type[] { typeof(CivilizationType) })
                    .Invoke(new object[] { army.Civilization }) as SubUnit;
                // Example: with 20 budget left, a drawn type costing 30 is removed from the pool
                // for good, while a type costing 15 is bought and stays drawable.
                if (((remainingBudget - subUnit.Cost) >= 0) && (army.SubUnits.Count < Unit.MAX_SUBUNITS))
                {
                    remainingBudget -= subUnit.Cost;
                    army.AddSubUnit(subUnit);
                }
                else
                    types.Remove(picked);
            } while (types.Count > 0);

            return army;
        }

        public override void OnMove() { foreach (SubUnit subUnit in this._subUnits) subUnit.DoMove(); }
        public override void OnNextTurn() { foreach (SubUnit subUnit in this._subUnits) subUnit.DoNextBoardTurn(); }

        public override int MovementPoints
        {
            get
            {
                // An empty army reports 0 movement points.
                if (_subUnits.Count == 0)
                    return 0;

                // The slowest sub-unit sets the pace: sub-units with 3, 1 and 2 points give 1.
                int result = _subUnits[0].MovementPoints;
                foreach (SubUnit su in _subUnits) result = Math.Min(result, su.MovementPoints);
                return result;
            }
        }

        public override int Cost
        {
            get
            {
                int cost = 0;
                foreach (SubUnit subUnit in this.SubUnits)
                    cost += subUnit.Cost;
                return cost;
            }
        }

        /// <summary>
        /// The new army keeps the label and civilization and holds a clone of each sub-unit.
        /// </summary>
        public override Unit Clone()
        {
            Army army = new Army(Label, _civilization);
            foreach (SubUnit su in _subUnits)
                army.AddSubUnit(su.Clone());
            return army;
        }
    }
}
