/*
 * Returns a one-element list holding a sub-unit chosen through RandomGenerator's generic Next, or
 * an empty list for empty input.
 */
using System;
using System.Collections.Generic;

using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    [Serializable]
    internal class RandomSubUnitSelector : UnitSelector
    {
	public override IList<SubUnit> FilterSubUnitList(IList<SubUnit> listToRefine) {
	    List<SubUnit> resultList = new List<SubUnit>();

	    if (listToRefine.Count > 0)
		resultList.Add(listToRefine[RandomGenerator.Instance.Next<RandomSubUnitSelector>(listToRefine.Count)]);

	    return resultList;
	}

	// Should never be called
	public override string PrintFilter () {
	    return "sous-unité aléatoire";
	}
    }
}
