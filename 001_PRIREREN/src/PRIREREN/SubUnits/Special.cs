/*
 * A Special sub-unit needs the Tactique token and sorts at battle rank 8. It starts at full hit
 * points, and Clone deep-copies it into a fresh Special of the same civilization.
 */
using System;

using PRIREREN.Enums;
using PRIREREN.RuleManagers;

namespace PRIREREN.SubUnits
{
    [Serializable]
    public class Special : SubUnit
    {
        public Special(CivilizationType civilization)
            : base(civilization)
        {
            _hitPoints = RealMaxHitPoints;
        }

        public override TokenType RequiredToken
        {
            get { return TokenType.Tactique; }
        }

        public override int BattleRank
        {
            get { return 8; }
        }

        public override SubUnit Clone()
        {
            return deepCopy(new Special(Civilization));
        }

		
	}

}
