/*
 * Sorts the target unit's SubUnits list in place by HitPoints, ascending or descending. This
 * changes the line order that LineNumberSelector and OneStepAheadForPersonnageEffect depend on.
 * Returns null.
 */
using System;
using System.Collections.Generic;

using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    [Serializable]
    public class UnitHPRelativeReorganizationEffect : Effect
    {
	private bool _ascendentOrder;
	private bool _applyOnEnnemyUnit;

	public UnitHPRelativeReorganizationEffect(bool ascendantOrder, bool applyOnEnnemyUnit)
	{
	    _ascendentOrder = ascendantOrder;
	    _applyOnEnnemyUnit = applyOnEnnemyUnit;
	}

	// Should never be called
	public override string PrintEffect () {
	    string EffectStr = "Réorganisation d'armée selon PV appliquée sur:";
	    EffectStr += (_applyOnEnnemyUnit) ? "ennemis" : "alliés";
	    EffectStr += ", ordre: ";
	    EffectStr += (_ascendentOrder) ? "ascendant" : "descendant";
	    EffectStr += ", sur: ";
	    
	    if(_unitSelectors.Count > 0)
		foreach(UnitSelector selector in _unitSelectors)
		    EffectStr += "\t" + selector.PrintFilter() + "\n";
	    else
		EffectStr += "\ttout le monde\n";

	    return EffectStr;
	}

	public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList) {

	    Unit targettedUnit = _applyOnEnnemyUnit ? waitingUnit : playingUnit;

	    // Equal hit points compare as 0, and List.Sort is not stable, so sub-units with equal HP
	    // may swap places. Example: 30, 10, 20 ascending become 10, 20, 30.
	    targettedUnit.SubUnits.Sort(delegate(SubUnit x, SubUnit y) {
		if(x.HitPoints == y.HitPoints)
		    return 0;
		if(_ascendentOrder) {
		    if(x.HitPoints - y.HitPoints < 0)
			return -1;
		    else
			return 1; 
		}
		else if(y.HitPoints - x.HitPoints < 0)
		    return -1;
		else
		    return 1;
	    });

	    return null;
	}
    }
}
