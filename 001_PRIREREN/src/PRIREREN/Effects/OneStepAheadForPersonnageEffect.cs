using System;
using System.Collections.Generic;

using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    [Serializable]
    public class OneStepAheadForPersonnageEffect : Effect
    {
	private bool _applyOnEnnemyUnit;

	public OneStepAheadForPersonnageEffect(bool applyOnEnnemyUnit)
	{
	    _applyOnEnnemyUnit = applyOnEnnemyUnit;
	}

	public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList) {

	    Unit cibledUnit;
	    
	    if(_applyOnEnnemyUnit)
		cibledUnit = waitingUnit;
	    else
		cibledUnit = playingUnit;

	    if(cibledUnit.SubUnits.Count > 1)
	    {
		Personnage pers = cibledUnit.GetPersonnage();

		if(pers != null)
		{
		    // persLine stays 0 if the personnage is not in SubUnits, so no swap happens.
		    int persLine = 0;
		    for(int i = 0; i < cibledUnit.SubUnits.Count; i++)
			if(cibledUnit.SubUnits[i] == pers)
			    persLine = i;

		    if(persLine != 0)
		    {
			// the previous line takes the place of pers
			cibledUnit.SubUnits[persLine] = cibledUnit.SubUnits[persLine - 1];
			// The predecessor is copied into persLine before pers is written, because pers is held
			// in a local and both slots end up correct.
			cibledUnit.SubUnits[persLine - 1] = pers;
		    }
		}
	    }

	    return null;
	}

	// Should never be called
	public override string PrintEffect () {
	    string EffectStr = "Fait avancer d'un rang le personnage de l'unité ";
	    EffectStr += (_applyOnEnnemyUnit) ? "ennemie" : "alliée";
	    return EffectStr;
	}
    }
}
