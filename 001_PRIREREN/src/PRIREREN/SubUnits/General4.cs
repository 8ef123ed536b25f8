/*
 * General with no behaviour of its own; Clone hands a fresh General4 of the same civilization to
 * copyPersonnage.
 */
using System;

using PRIREREN.Enums;

namespace PRIREREN.SubUnits
{
    [Serializable]
    public class General4 : General
    {
        public General4(CivilizationType civilization)
            : base(civilization)
        {
        }

        public override SubUnit Clone()
        {
            return copyPersonnage(new General4(Civilization));
        }
	}

}
