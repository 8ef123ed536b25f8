/*
 * Keeps the sub-units whose HitPoints are below RealMaxHitPoints, in input order; the result can
 * be empty.
 */
using System;
using System.Collections.Generic;

using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    [Serializable]
    public class WoundedSubUnitsSelector : UnitSelector {
	public override IList<SubUnit> FilterSubUnitList(IList<SubUnit> listToRefine) {
	    List<SubUnit> resultList = new List<SubUnit>();

	    foreach(SubUnit subU in listToRefine)
		if(subU.HitPoints < subU.RealMaxHitPoints)
	           resultList.Add(subU);

	    return resultList;
	}

	// Should never be called
	public override string PrintFilter () {
	    return "sous-unités endommagées";
	}
    }
}
