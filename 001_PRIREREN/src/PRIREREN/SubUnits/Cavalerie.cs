/*
 * Sub-unit that needs the Rapide token with battle rank 3; it starts at RealMaxHitPoints, and
 * Clone hands deepCopy a new Cavalerie of the same civilization.
 */
using System;

using PRIREREN.Enums;

namespace PRIREREN.SubUnits
{
    [Serializable]
    public class Cavalerie : SubUnit
    {
        public Cavalerie(CivilizationType civilization)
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
            get { return 3; }
        }

        public override SubUnit Clone()
        {
            return deepCopy(new Cavalerie(Civilization));
        }
	}

}
