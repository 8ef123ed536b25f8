/*
 * General with no behaviour of its own; Clone hands a fresh General3 of the same civilization to
 * copyPersonnage.
 */
using System;

using PRIREREN.Enums;

namespace PRIREREN.SubUnits
{
    [Serializable]
    public class General3 : General
    {
        public General3(CivilizationType civilization)
            : base(civilization)
        {
        }

        public override SubUnit Clone()
        {
            return copyPersonnage(new General3(Civilization));
        }
	}

}
