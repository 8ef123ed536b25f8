/*
 * General with no behaviour of its own; Clone hands a fresh General0 of the same civilization to
 * copyPersonnage.
 */
using System;

using PRIREREN.Enums;

namespace PRIREREN.SubUnits
{
    [Serializable]
    public class General0 : General
    {
        public General0(CivilizationType civilization)
            : base(civilization)
        {
        }

        public override SubUnit Clone()
        {
            return copyPersonnage(new General0(Civilization));
        }
	}

}
