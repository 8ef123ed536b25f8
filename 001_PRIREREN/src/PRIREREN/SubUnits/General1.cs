/*
 * General with no behaviour of its own; Clone hands a fresh General1 of the same civilization to
 * copyPersonnage.
 */
using System;

using PRIREREN.Enums;

namespace PRIREREN.SubUnits
{
    [Serializable]
    public class General1 : General
    {
        public General1(CivilizationType civilization)
            : base(civilization)
        {
        }

        public override SubUnit Clone()
        {
            return copyPersonnage(new General1(Civilization));
        }
	}

}
