using System;
using System.Collections.Generic;

namespace PRIREREN.Scenarii
{
    // an event describes a player action (or a game happening) sent to
    // the scenario, or the kind of action a switch/restrictor is waiting for
    [Serializable]
    public abstract class ScenarioEvent
    {
        /// <summary>
        /// Matching is by exact runtime type, so a derived event never corresponds to its base
        /// type, and a null tested event never corresponds. Being virtual, derived events can add
        /// checks on their own fields.
        /// </summary>
        public virtual bool IsCorresponding(ScenarioEvent testedEvent)
        {
            return testedEvent != null && testedEvent.GetType() == this.GetType();
        }

        /// <summary>
        /// The base text is only the runtime type name.
        /// </summary>
        public virtual string PrintEvent()
        {
            return this.GetType().Name;
        }

        // sub-units lists correspond when they hold the same sub-unit types (a null list corresponds to any)
        protected static bool areCorrespondingSubUnits(List<SubUnit> firstList, List<SubUnit> secondList)
        {
            // A null list on either side is treated as "any sub-units", so the match succeeds
            // without looking at the other list.
            if (firstList == null || secondList == null)
            {
                return true;
            }
            // Two empty lists correspond, because the counts are equal and neither loop runs.
            if (firstList.Count != secondList.Count)
            {
                return false;
            }

            // This compares the lists as multisets of types. Each type in the second list is
            // consumed once, so duplicates must match in number. For example, [Tir, Tir] against
            // [Tir, Infanterie] fails on the second Tir.
            List<Type> remainingTypes = new List<Type>();
            foreach (SubUnit subUnit in secondList)
            {
                remainingTypes.Add(subUnit.GetType());
            }
            foreach (SubUnit subUnit in firstList)
            {
                if (!remainingTypes.Remove(subUnit.GetType()))
                {
                    return false;
                }
            }
            return true;
        }
    }
}
