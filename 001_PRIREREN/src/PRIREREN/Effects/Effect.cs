/*
 * Base of the fight effects: each effect holds unit selectors, and Commit receives the playing and
 * waiting units plus the shared damage list, then returns the follow-up effects to run.
 */
using System;
using System.Collections.Generic;

using PRIREREN.SubUnits;

namespace PRIREREN.Effects {
    [Serializable]
    public abstract class Effect : IEffect
    {
	protected List<UnitSelector> _unitSelectors = new List<UnitSelector>();
	public IList<UnitSelector> UnitSelectors { get { return _unitSelectors; } }

	protected Effect()
	{
	}

	public void AddSelector(UnitSelector us)
	{
	    _unitSelectors.Add(us);
	}

	public abstract IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList);

	public abstract string PrintEffect ();
    }
}
