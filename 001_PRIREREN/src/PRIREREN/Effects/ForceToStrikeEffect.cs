/*
 * Makes sub-units of the playing unit strike outside their turn. The selectors narrow the playing
 * unit's sub-units one after another. Each chosen sub-unit that has strike effects then runs
 * ForceStrike with both units, and its damage records go into the shared list.
 */
using System;
using System.Collections.Generic;

using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    [Serializable]
    public class ForceToStrikeEffect : Effect
    {
	public ForceToStrikeEffect()
	{
	}

	// Should never be called
	public override string PrintEffect () {
	    string EffectStr = "force à frapper les alliés, sur:\n";

	    if(_unitSelectors.Count > 0)
		foreach(UnitSelector selector in _unitSelectors)
		    EffectStr += "\t" + selector.PrintFilter() + "\n";
	    else
		EffectStr += "\ttout le monde\n";

	    return EffectStr;
	}

	public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList) {

	    List<Effect> resultList = new List<Effect>();

	    // With no selector every sub-unit of the playing unit is a candidate; each selector
	    // filters the previous result, so their order matters.
	    IList<SubUnit> cibledSubUnits = playingUnit.SubUnits;

	    if(playingUnit.SubUnits.Count > 0)
	    {
		foreach(UnitSelector targetedSubSelector in _unitSelectors)
		    cibledSubUnits = targetedSubSelector.FilterSubUnitList(cibledSubUnits);

		// The strikers are taken first: a strike may reorganize the lines
		List<SubUnit> strikers = new List<SubUnit>(cibledSubUnits);
		foreach(SubUnit sU in strikers)
		    if(sU.StrikeEffects != null && sU.StrikeEffects.Count > 0)
			foreach(KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>> strike in sU.ForceStrike(playingUnit, waitingUnit, false))
			    authorTargetDamagesList.Add(strike);
	    }

	    return resultList;
	}
    }
}
