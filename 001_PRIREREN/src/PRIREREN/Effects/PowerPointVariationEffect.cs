/*
 * Changes the CurrentPowerPoints of the filtered sub-units of either unit. Two flags choose
 * between adding or setting, and between a raw amount or a percentage of the current points.
 * Selectors narrow the unit's list in order, and the filtered list is walked directly. Always
 * returns null.
 */
using System;
using System.Collections.Generic;

using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    [Serializable]
    public class PowerPointVariationEffect : Effect
    {
	private int _powerPointVariationValue;
	private bool _applyOnEnnemyUnit;
	/// <summary>
	/// When true, _powerPointVariationValue is read as a percentage of CurrentPowerPoints.
	/// </summary>
	private bool _usePercents;
	private bool _setInsteadOfAdd;

	public PowerPointVariationEffect(int powerPointVariationValue, bool applyOnEnnemyUnit, bool usePercents, bool setInsteadOfAdd)
	{
	    _powerPointVariationValue = powerPointVariationValue;
	    _applyOnEnnemyUnit = applyOnEnnemyUnit;
	    _usePercents = usePercents;
	    _setInsteadOfAdd = setInsteadOfAdd;
	}

	public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList) {

	    Unit cibledUnit;
	    
	    if(_applyOnEnnemyUnit)
		cibledUnit = waitingUnit;
	    else
		cibledUnit = playingUnit;

	    IList<SubUnit> cibledSubUnits = cibledUnit.SubUnits;
	    
	    if(cibledUnit.SubUnits.Count > 0)
	    {
		foreach(UnitSelector targetedSubSelector in _unitSelectors)
		    cibledSubUnits = targetedSubSelector.FilterSubUnitList(cibledSubUnits);

		foreach(SubUnit subU in cibledSubUnits)
		{
		    if(!_setInsteadOfAdd)
		    {
			// Example: 40 PP with 25 percent gives 40 + 1000 / 100 = 50; the raw add goes through
			// AddPowerPoints instead.
			if(_usePercents)
			    subU.SetPowerPoints(subU.CurrentPowerPoints + (subU.CurrentPowerPoints * _powerPointVariationValue) / 100f);
			else
			    subU.AddPowerPoints(_powerPointVariationValue);
		    }
		    else
		    {
			// Example: 40 PP with 25 percent sets 10; without percents the value itself becomes
			// the new power points.
			if(_usePercents)
			    subU.SetPowerPoints((subU.CurrentPowerPoints * _powerPointVariationValue) / 100f);
			else
			    subU.SetPowerPoints(_powerPointVariationValue);
		    }		    
		}
	    }

	    return null;
	}

	// Should never be called
	public override string PrintEffect () {
	    string EffectStr = "Variation de PP ";
            EffectStr += (_setInsteadOfAdd) ? "appliquée" : "ajoutée";
	    EffectStr += " sur ";
	    EffectStr += (_applyOnEnnemyUnit) ? "ennemis" : "alliés";
	    EffectStr += ", valeur:" + _powerPointVariationValue + ", sur:\n";
		
	    if(_unitSelectors.Count > 0)
		foreach(UnitSelector selector in _unitSelectors)
		    EffectStr += "\t" + selector.PrintFilter() + "\n";
	    else
		EffectStr += "\ttout le monde\n";

	    return EffectStr;
	}
    }
}
