/*
 * Selects at most one sub-unit by position. A non-negative line counts from the front and a
 * negative line counts from the back, with -1 meaning the last. When the position is out of range,
 * lessIfUnavailable clamps it to the nearest end; otherwise the result is empty. An empty input
 * always gives an empty result.
 */
using System;
using System.Collections.Generic;

using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    [Serializable]
    public class LineNumberSelector : UnitSelector {
	private int _line;
	public int Line { get { return _line; } }
	private bool _lessIfUnavailable;
	public bool LessIfUnavailable { get { return _lessIfUnavailable; } }
	
	public LineNumberSelector(int lineNumbers, bool lessIfUnavailable)
	{
	    _line = lineNumbers;
	    _lessIfUnavailable = lessIfUnavailable;
	}

	public override IList<SubUnit> FilterSubUnitList(IList<SubUnit> listToRefine) {
	    IList<SubUnit> resultList = new List<SubUnit>();

	    if(listToRefine.Count == 0)
		return resultList;
		
	    if(_line >= 0)
	    {
		if(_line < listToRefine.Count)
		    resultList.Add(listToRefine[_line]);
		else if(_lessIfUnavailable)
		    resultList.Add(listToRefine[listToRefine.Count - 1]);
		// Else nothing
	    }
	    else
	    {
		// Example: with three sub-units, -1 gives index 2 and -4 clamps to index 0.
		if(listToRefine.Count + _line >= 0)
		    resultList.Add(listToRefine[listToRefine.Count + _line]);
		else if(_lessIfUnavailable)
		    resultList.Add(listToRefine[0]);
		// Else nothing
	    }

	    return resultList;
	}

	// Should never be called
	public override string PrintFilter () {
	    return "ligne " + _line;
	}
    }
}
