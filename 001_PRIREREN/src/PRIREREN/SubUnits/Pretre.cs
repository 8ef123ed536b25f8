/*
 * A Pretre sub-unit needs the Mystique token and sorts at battle rank 9. It starts at full hit
 * points, and Clone deep-copies it into a fresh Pretre of the same civilization.
 */
using System;

using PRIREREN.Enums;
using PRIREREN.RuleManagers;

namespace PRIREREN.SubUnits
{
    [Serializable]
    public class Pretre : SubUnit
    {
        public Pretre(CivilizationType civilization)
            : base(civilization)
        {
            _hitPoints = RealMaxHitPoints;
        }

        public override TokenType RequiredToken
        {
            get { return TokenType.Mystique; }
        }

        public override int BattleRank
        {
            get { return 9; }
        }

        public override SubUnit Clone()
        {
            return deepCopy(new Pretre(Civilization));
        }
	}

}
