/*
 * Sub-unit that needs the CorpsACorps token with the lowest shown battle rank, 1; it starts at
 * RealMaxHitPoints, and Clone hands deepCopy a new Infanterie of the same civilization.
 */
using System;

using PRIREREN.Enums;

namespace PRIREREN.SubUnits
{
    [Serializable]
    public class Infanterie : SubUnit
    {
        public Infanterie(CivilizationType civilization)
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
            get { return 1; }
        }

        public override SubUnit Clone()
        {
            return deepCopy(new Infanterie(Civilization));
        }
	}

}
