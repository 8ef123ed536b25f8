/*
 * Grants the playing unit an extra puzzle turn; it uses no selectors and returns null.
 */
using System;
using System.Collections.Generic;

using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    [Serializable]
    public class ReplayInPuzzleEffect : Effect
    {
	public ReplayInPuzzleEffect()
	{
	}

	// Should never be called
	public override string PrintEffect () {
	    return "alloue un tour de puzzle supplémentaire ";
	}

	public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList) {
	    playingUnit.AddReplayForPuzzle();
	    return null;
	}
    }
}
