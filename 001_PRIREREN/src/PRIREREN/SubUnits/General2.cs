/*
 * General with no behaviour of its own; Clone hands a fresh General2 of the same civilization to
 * copyPersonnage.
 */
using System;

using PRIREREN.Enums;

namespace PRIREREN.SubUnits
{
    [Serializable]
    public class General2 : General
    {
        public General2(CivilizationType civilization)
            : base(civilization)
        {
        }

        public override SubUnit Clone()
        {
            return copyPersonnage(new General2(Civilization));
        }
	}

}
