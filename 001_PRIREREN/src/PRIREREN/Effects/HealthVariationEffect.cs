/*
 * Applies a hit-point change to the filtered sub-units of either the waiting or the playing unit,
 * and records each nonzero change in the last entry of the author/target damage list. In add mode,
 * damage is scaled by the target's city defense multiplier and by the defense bonuses of its
 * personnage and items. Damage that exceeds a sub-unit's hit points produces a follow-up effect
 * aimed at the next line. The attacker personnage's strike bonus produces another follow-up aimed
 * at the same line. These follow-ups are returned for the caller to commit later, and set mode
 * overwrites hit points directly.
 */
using System;
using System.Collections.Generic;

using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    [Serializable]
    public class HealthVariationEffect : Effect
    {
	/// <summary>
	/// Negative values damage and positive values heal in add mode; in set mode this is the
	/// target's new hit point value.
	/// </summary>
	private float _healthVariationValue;
	public float HealthVariationValue { get { return _healthVariationValue; } }
	/// <summary>
	/// True targets waitingUnit, false targets playingUnit.
	/// </summary>
	private bool _applyOnEnnemyUnit;
	private bool _setInsteadOfAdd;

	public HealthVariationEffect(float healthVariationValue, bool applyOnEnnemyUnit, bool setInsteadOfAdd)
	{
	    _healthVariationValue = healthVariationValue;
	    _applyOnEnnemyUnit = applyOnEnnemyUnit;
	    _setInsteadOfAdd = setInsteadOfAdd;
	}

	/// <summary>
	/// takeCareOfPersonnageBonus is true from the public Commit and false from InnerHelperClass, so
	/// follow-ups never add another strike bonus; the returned list holds those follow-ups.
	/// </summary>
	protected List<Effect> commit(Unit playingUnit, Unit waitingUnit, bool takeCareOfPersonnageBonus, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList) {

	    List<Effect> resultList = new  List<Effect>();

	    Unit cibledUnit;
	    
	    if(_applyOnEnnemyUnit)
		cibledUnit = waitingUnit;
	    else
		cibledUnit = playingUnit;

	    IList<SubUnit> cibledSubUnits = cibledUnit.SubUnits;
	    
	    // Selectors run in order, each narrowing the previous one's result.
	    if(cibledUnit.SubUnits.Count > 0)
	    {
		foreach(UnitSelector targetedSubSelector in _unitSelectors)
		    cibledSubUnits = targetedSubSelector.FilterSubUnitList(cibledSubUnits);

		// Loops over the unit's real line order and checks filtered membership with Contains, so i
		// is the line index that the LineNumberSelector follow-ups rely on.
		for(int i = 0; i < cibledUnit.SubUnits.Count; i++)
		{
		    if(cibledSubUnits.Contains(cibledUnit.SubUnits[i]))
		    {
			if(!_setInsteadOfAdd)
			{
			    float oldHitPoints = cibledUnit.SubUnits[i].HitPoints;
			    
			    float multiplicatorBonus = 1;
			    // Only damage is scaled by defense; heals keep a multiplier of 1.
			    if(_healthVariationValue < 0)
			    {
				multiplicatorBonus = cibledUnit.SubUnits[i].CityDefenseMultiplicator;

				if(cibledUnit.GetPersonnage() != null)
				{
				    Personnage persBonusCalc = cibledUnit.GetPersonnage();
				    // An empty filter lets the bonus apply to every sub-unit type.
				    if(persBonusCalc.DefenseBonusSUFilter.Count == 0 || persBonusCalc.DefenseBonusSUFilter.Contains(cibledUnit.SubUnits[i].GetType()))
					multiplicatorBonus *= persBonusCalc.DefenseBonus;

				    // Only the first third of ItemInventory slots is scanned (Length / 3, e.g. 3
				    // of 9).
				    for(int j = 0; j < persBonusCalc.ItemInventory.Length / 3; j++)
					if(persBonusCalc.ItemInventory[j] != null)
					    if(persBonusCalc.ItemInventory[j].DefenseBonusSUFilter.Count == 0 || persBonusCalc.ItemInventory[j].DefenseBonusSUFilter.Contains(cibledUnit.SubUnits[i].GetType()))
						multiplicatorBonus *= persBonusCalc.ItemInventory[j].DefenseBonus;
				}
			    }
		
			    // Example: a value of -300 with multiplier 0.5 gives -150.
			    float actualNumericalVariation = _healthVariationValue * multiplicatorBonus;

			    // In order to ensure a logical coherence in value distributions, we split this effect
			    // if the SubUnit damage magnitude justifies it. Example: When inflicted -300hp on a group
			    // of 3 units of 100hp, we prefer to inflict -100hp per unit rather than -300hp to the first.
			    if(actualNumericalVariation < 0 && oldHitPoints < -actualNumericalVariation && i < cibledUnit.SubUnits.Count - 1)
			    {				
				// For each targeted unit spare the end of their HP...
				InnerHelperClass anticipatedDamage = new InnerHelperClass((actualNumericalVariation + oldHitPoints) / multiplicatorBonus, _applyOnEnnemyUnit, _setInsteadOfAdd);
				// The overflow (actual + oldHitPoints) is divided back by multiplicatorBonus
				// because the follow-up reapplies the next target's multiplier when it commits.
				// For example, -300 on 100 HP with multiplier 1 sends -200 to line i+1, falling
				// back to the last line. The current sub-unit still takes the full variation
				// below. This only happens when i is not the last line.
				LineNumberSelector unitSelector = new LineNumberSelector(i + 1, true);
				anticipatedDamage.AddSelector(unitSelector);
				
				resultList.Add(anticipatedDamage);
			    }

			    // The strike bonus is added only for damage from a playing unit that has a
			    // personnage, and only on the first commit.
			    if(takeCareOfPersonnageBonus && _healthVariationValue < 0 && playingUnit.GetPersonnage() != null)
			    {
				Personnage pers = playingUnit.GetPersonnage();

				SubUnit effectOwner = null;
				bool personnageItemOwns = false;
				List<Effect> subUnitStrikeEffectList = new List<Effect>();

				// If several sub-units hold this effect, the last one found is the owner. The cast
				// requires StrikeEffects to be a List<Effect> at runtime.
				foreach(SubUnit sU in playingUnit.SubUnits)
				    if(sU.StrikeEffects.Contains(this))
				    {
					subUnitStrikeEffectList = (List<Effect>)sU.StrikeEffects;
					effectOwner = sU;
				    }

				// Effects that come from an item's begin-fight or manual-use lists receive no
				// strike bonus.
				if(pers != null)
				    for(int j = 0; j < pers.ItemInventory.Length / 3; j++)
					if(pers.ItemInventory[j] != null)
					    if(pers.ItemInventory[j].BeginFightEffects.Contains(this) ||
					       pers.ItemInventory[j].ManualUseEffects.Contains(this))
						personnageItemOwns = true;

				if(!personnageItemOwns)
				{
				    if(effectOwner == null)
					throw new Exception("[HealthVariationEffect] this effect is owned by nobody whereas it should never happens!\nplayingUnit:" + playingUnit.PrintUnit() + "\ncibledUnit:" + cibledUnit.PrintUnit());

				    // Sums only the negative HealthVariationEffect values among the owner's strike
				    // effects, giving this effect's share of the total.
				    float strikeEffectTotalDamage = 0;
				    foreach(Effect basicEffect in subUnitStrikeEffectList)
					if(basicEffect is HealthVariationEffect)
					    strikeEffectTotalDamage += (basicEffect as HealthVariationEffect)._healthVariationValue < 0 ? (basicEffect as HealthVariationEffect)._healthVariationValue : 0;

				    // Compute percentage of effect(s) final numerical value
				    float percAdvance = _healthVariationValue / strikeEffectTotalDamage;
				    // Assign a new value to the effect
				    float strikeBonus = 0;
				    // The personnage's flat StrikeBonus applies when its filter is empty or
				    // matches the owner's type. Each item adds the total damage times its
				    // additional multiplicator; ship-only items count only when playingUnit is a
				    // Ship.
				    if(pers.StrikeBonusSUFilter.Count == 0 || pers.StrikeBonusSUFilter.Contains(effectOwner.GetType()))
					strikeBonus += pers.StrikeBonus;
	
				    for(int j = 0; j < pers.ItemInventory.Length / 3; j++)
					if(pers.ItemInventory[j] != null)
					    if(!pers.ItemInventory[j].StrikeBonusOnlyForShip || (pers.ItemInventory[j].StrikeBonusOnlyForShip && playingUnit is Ship))
						strikeBonus += strikeEffectTotalDamage * pers.ItemInventory[j].StrikeBonusAdditionnalMultiplicator;
		
				    // Example: strike effects of -20 and -30 give a total of -50. One item with
				    // multiplicator 0.5 makes strikeBonus -25, and the -20 effect's share of 0.4
				    // gives a follow-up of -10.
				    InnerHelperClass actionEffect = new InnerHelperClass(strikeBonus * percAdvance, _applyOnEnnemyUnit, _setInsteadOfAdd);
				    // Line i is resolved when the follow-up commits, against the unit's line order
				    // at that time.
				    UnitSelector actionSelector = new LineNumberSelector(i, true);
		
				    actionEffect.AddSelector(actionSelector);
				
				    resultList.Add(actionEffect);
				}
			    }

			    // The change is measured from the HitPoints property after assignment, not taken
			    // from actualNumericalVariation.
			    float oldHP = cibledUnit.SubUnits[i].HitPoints;
			    cibledUnit.SubUnits[i].HitPoints += actualNumericalVariation;
			    float numericalVariationApplied = cibledUnit.SubUnits[i].HitPoints - oldHP;

			    // Zero changes are not recorded.
			    if(numericalVariationApplied != 0)
			    {
				// Tell the hit subunit has been hurted at least of 1...
				if(cibledUnit.SubUnits[i].HitPoints <= 0)
				    numericalVariationApplied = -cibledUnit.SubUnits[i].RealMaxHitPoints;

				// The list must be non-empty; the pair goes into the Value of its last entry.
				authorTargetDamagesList[authorTargetDamagesList.Count - 1].Value.Add(new KeyValuePair<SubUnit, float>(cibledUnit.SubUnits[i], numericalVariationApplied));
			    }
			}
			else
			{
			    float oldHP = cibledUnit.SubUnits[i].HitPoints;

			    // Set mode ignores every multiplier and spawns no follow-ups.
			    cibledUnit.SubUnits[i].HitPoints = _healthVariationValue;

			    float numericalVariationApplied = cibledUnit.SubUnits[i].HitPoints - oldHP;

			    if(numericalVariationApplied != 0)
			    {
				// Tell the hit subunit has been hurted at least of 1...
				if(cibledUnit.SubUnits[i].HitPoints <= 0)
				    numericalVariationApplied = -cibledUnit.SubUnits[i].RealMaxHitPoints;

				authorTargetDamagesList[authorTargetDamagesList.Count - 1].Value.Add(new KeyValuePair<SubUnit, float>(cibledUnit.SubUnits[i], numericalVariationApplied));
			    }
			}
		    }
		}
	    }
		
	    return resultList;
	}

	/// <summary>
	/// Public entry point, with the personnage strike bonus enabled.
	/// </summary>
	public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> affectedTargets) {
	    return commit(playingUnit, waitingUnit, true, affectedTargets);
	}

	// Should never be called
	public override string PrintEffect () {
	    // Builds a French description of mode, side and value, then one line per selector, or
	    // "tout le monde" when there are none.
	    string EffectStr = "Variation de santé ";
            EffectStr += (_setInsteadOfAdd) ? "appliquée" : "ajoutée";
	    EffectStr += " sur ";
	    EffectStr += (_applyOnEnnemyUnit) ? "ennemis" : "alliés";
	    EffectStr += ", valeur:" + _healthVariationValue + ", sur:\n";
		
	    if(_unitSelectors.Count > 0)
		foreach(UnitSelector selector in _unitSelectors)
		    EffectStr += "\t" + selector.PrintFilter() + "\n";
	    else
		EffectStr += "\ttout le monde\n";

	    return EffectStr;
	}

	/// <summary>
	/// Follow-up effect type: it behaves like its parent, but its Commit passes false so it cannot
	/// add another strike bonus. It can still split its own overflow onto the next line.
	/// </summary>
	[Serializable]
	private class InnerHelperClass : HealthVariationEffect
	{
	    public InnerHelperClass(float healthVariationValue, bool applyOnEnnemyUnit, bool setInsteadOfAdd) : base(healthVariationValue, applyOnEnnemyUnit, setInsteadOfAdd)
	    {
	    }

	    public override IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList) {
		return commit(playingUnit, waitingUnit, false, authorTargetDamagesList);
	    }	    
	}
    }
}
