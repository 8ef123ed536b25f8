/*
 * Picks one RequiredToken at random among those present and returns every sub-unit requiring it,
 * in input order. An empty input returns an empty list.
 */
using System;
using System.Collections.Generic;

using PRIREREN.SubUnits;
using PRIREREN.Enums;

namespace PRIREREN.Effects {
    [Serializable]
    public class RandomSubUnitTypeSelector : UnitSelector
    {
	public override IList<SubUnit> FilterSubUnitList(IList<SubUnit> listToRefine) {

	    // Collects distinct tokens in first-seen order; the random index chooses among types, not
	    // among sub-units.
	    List<TokenType> typeList = new List<TokenType>();
	    foreach(SubUnit subU in listToRefine)
		if(!typeList.Contains(subU.RequiredToken))
		    typeList.Add(subU.RequiredToken);

	    if(typeList.Count == 0)
		return new List<SubUnit>();

	    TokenType t = typeList[RandomGenerator.Instance.Next(typeList.Count)];

	    List<SubUnit> resultList = new List<SubUnit>();
	    foreach(SubUnit subU in listToRefine)
		if(subU.RequiredToken == t)
		    resultList.Add(subU);

	    return resultList;
	}

	// Should never be called
	public override string PrintFilter () {
	    return "type d'unité au hasard";
	}
    }
}
