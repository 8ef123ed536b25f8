/*
 * Returns one sub-unit: the first one, replaced only by a later one that has fewer hit points and
 * is below its RealMaxHitPoints.
 */
using System;
using System.Collections.Generic;

using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    [Serializable]
    public class WeakestSubUnitSelector : UnitSelector {
	public override IList<SubUnit> FilterSubUnitList(IList<SubUnit> listToRefine) {
	    IList<SubUnit> resultList = new List<SubUnit>();

	    SubUnit weakestUnit = null;
	    float unitHP = 0;

	    // Example: HP 50/50, 20/20, 30/40: the first is taken, 20 is skipped because it is at full
	    // HP, and 30 is chosen.
	    foreach(SubUnit sU in listToRefine)
		if(weakestUnit == null || (sU.HitPoints < unitHP && sU.HitPoints < sU.RealMaxHitPoints))
		{
		    weakestUnit = sU;
		    unitHP = sU.HitPoints;
		}
	
	    resultList.Add(weakestUnit);

	    return resultList;
	}

	// Should never be called
	public override string PrintFilter () {
	    return "sous-unité la plus faible";
	}
    }
}
