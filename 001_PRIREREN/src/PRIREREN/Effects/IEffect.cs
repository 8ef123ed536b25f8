/*
 * Declares effects that take unit selectors and commit against a playing and a waiting unit,
 * returning Effect objects.
 */
using System.Collections.Generic;

namespace PRIREREN.Effects
{
    interface IEffect
    {
        IList<Effect> Commit(Unit playingUnit, Unit waitingUnit, 
                             IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList);
        void AddSelector(UnitSelector us);
    }
}
