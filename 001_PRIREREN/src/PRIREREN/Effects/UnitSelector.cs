/*
 * Base for selectors, each of which takes a sub-unit list and returns a refined list that effects
 * chain in order.
 */
using System;
using System.Collections.Generic;

using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    [Serializable]
    public abstract class UnitSelector {
	protected UnitSelector() { }
	public abstract IList<SubUnit> FilterSubUnitList(IList<SubUnit> listToRefine);
	public abstract string PrintFilter ();
    }
}
