/*
 * Sub-unit that needs the CorpsACorps token with battle rank 4; it starts at RealMaxHitPoints, and
 * Clone hands deepCopy a new Assassin of the same civilization.
 */
using System;

using PRIREREN.Enums;

namespace PRIREREN.SubUnits
{
    [Serializable]
    public class Assassin : SubUnit
    {
        public Assassin(CivilizationType civilization)
            : base(civilization)
        {
            _hitPoints = RealMaxHitPoints;
        }

        public override TokenType RequiredToken
        {
            get { return TokenType.CorpsACorps; }
        }

        public override int BattleRank
        {
            get { return 4; }
        }

        public override SubUnit Clone()
        {
            return deepCopy(new Assassin(Civilization));
        }
	}

}
