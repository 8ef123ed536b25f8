/*
 * Calls DoubleEarnedPP on every sub-unit of the playing unit, ignoring selectors, and returns
 * null.
 */
using System;
using System.Collections.Generic;

using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    [Serializable]
    public class TwicePPEarnedEffect : Effect
    {
	public TwicePPEarnedEffect()
	{
	}

	// Should never be called
	public override string PrintEffect () {
	    return "double le nombre de points de pouvoir gagnés ";
	}

	public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList) {
	    // To call once at puzzle init
	    foreach(SubUnit sU in playingUnit.SubUnits)
		sU.DoubleEarnedPP();

	    return null;
	}
    }
}
