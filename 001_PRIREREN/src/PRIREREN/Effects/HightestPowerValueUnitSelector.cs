/*
 * Keeps the sub-units tied for the highest CurrentPowerPoints, or one of them picked at random
 * when the flag is set. An empty input list throws. Example: powers 3, 7, 7 keep both sub-units
 * with 7.
 */
using System;
using System.Collections.Generic;

using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    [Serializable]
    public class HightestPowerValueUnitSelector : UnitSelector {
	/// <summary>
	/// When true, the result holds a single sub-unit drawn from the tied ones.
	/// </summary>
	private bool _uniqueRandomSubUnit; // Used for Game Buster's special

	public HightestPowerValueUnitSelector(bool uniqueRandomSubUnit)
	{
	    _uniqueRandomSubUnit = uniqueRandomSubUnit;
	}

	public override IList<SubUnit> FilterSubUnitList(IList<SubUnit> listToRefine) {
	    if(listToRefine.Count <= 0)
		throw new System.Exception("[HPVUS] empty inner list!");

	    // The maximum search starts at 0 and uses >=, so ties keep the shared value.
	    float highestValue = 0;
	    foreach(SubUnit sU in listToRefine)
		if(sU.CurrentPowerPoints >= highestValue)
		    highestValue = sU.CurrentPowerPoints;

	    List<SubUnit> resultList = new List<SubUnit>();
	    foreach(SubUnit sU in listToRefine)
		if(sU.CurrentPowerPoints == highestValue)
		    resultList.Add(sU);

	    if(!_uniqueRandomSubUnit)
		return resultList;

	    // Unique random sub unit
	    List<SubUnit> randomSubUnitList = new List<SubUnit>();
	    // RandomGenerator.Instance.Next(n) supplies an index below the tie count.
	    randomSubUnitList.Add(resultList[RandomGenerator.Instance.Next(resultList.Count)]);

	    return randomSubUnitList;
	}

	// Should never be called
	public override string PrintFilter () {
	    return "sous-unité qui a le plus de PP";
	}
    }
}
