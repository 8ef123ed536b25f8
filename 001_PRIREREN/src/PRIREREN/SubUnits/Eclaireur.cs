/*
 * Sub-unit needing the Rapide token, like Cavalerie, but ranked 5; it starts at RealMaxHitPoints,
 * and Clone hands deepCopy a new Eclaireur of the same civilization.
 */
using System;

using PRIREREN.Enums;

namespace PRIREREN.SubUnits
{
    [Serializable]
    public class Eclaireur : SubUnit
    {
        public Eclaireur(CivilizationType civilization)
            : base(civilization)
        {
            _hitPoints = RealMaxHitPoints;
        }

        public override TokenType RequiredToken
        {
            get { return TokenType.Rapide; }
        }

        public override int BattleRank
        {
            get { return 5; }
        }

        public override SubUnit Clone()
        {
            return deepCopy(new Eclaireur(Civilization));
        }
	}

}
