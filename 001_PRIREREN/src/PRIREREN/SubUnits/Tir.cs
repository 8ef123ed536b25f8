/*
 * A Tir sub-unit needs the Distance token and sorts at battle rank 7. It starts at full hit
 * points, and Clone deep-copies it into a fresh Tir of the same civilization.
 */
using System;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;

namespace PRIREREN.SubUnits
{
    [Serializable]
    public class Tir : SubUnit
    {
        public Tir(CivilizationType civilization)
            : base(civilization)
        {
            _hitPoints = RealMaxHitPoints;
        }

        public override TokenType RequiredToken
        {
            get { return TokenType.Distance; }
        }

        public override int BattleRank
        {
            get { return 7; }
        }

        public override SubUnit Clone()
        {
            return deepCopy(new Tir(Civilization));
        }

	}

}
