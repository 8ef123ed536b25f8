/*
 * Keeps each sub-unit whose runtime type equals or derives from one of the listed types, keeping
 * input order. An empty type list yields an empty result.
 */
using System;
using System.Collections.Generic;


using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    [Serializable]
    public class PerSubUnitClassSelector : UnitSelector {
	private List<Type> _unitClassList;

	public PerSubUnitClassSelector() : base()
	{
	    _unitClassList = new List<Type>();
	}

	public PerSubUnitClassSelector(List<Type> unitClassList) : base()
	{
	    // Copies the given list, so later changes to the caller's list do not affect this
	    // selector.
	    _unitClassList = new List<Type>();

	    foreach(Type t in unitClassList)
		_unitClassList.Add(t);
	}

	public override IList<SubUnit> FilterSubUnitList(IList<SubUnit> listToRefine) {
	    List<SubUnit> resultList = new List<SubUnit>();
	    
	    // A sub-unit matching several listed types, such as a class and its base, is added once
	    // per match.
	    foreach(SubUnit subU in listToRefine)
		foreach(Type t in _unitClassList)
		    if(subU.GetType().IsSubclassOf(t) || subU.GetType() == t)
			resultList.Add(subU);

	    return resultList;
	}

	// Should never be called
	public override string PrintFilter () {
	    string FilterStr = "classes d'unités: ";
	    
	    // Joins the type names with commas, with no trailing separator.
	    for(int i = 0; i < _unitClassList.Count; i++)
	    {
		FilterStr += _unitClassList[i].Name;
		if(i < _unitClassList.Count - 1)
		    FilterStr += ", ";
	    }

	    return FilterStr;
	}

	public void AddUnitClass(Type newClass)
	{
	    _unitClassList.Add(newClass);
	}
    }
}
