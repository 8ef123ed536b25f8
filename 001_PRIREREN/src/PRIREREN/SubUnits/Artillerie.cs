/*
 * Sub-unit that needs the Distance token and has battle rank 6; hit points start at
 * RealMaxHitPoints, and Clone gives deepCopy a fresh instance of the same civilization.
 */
using System;

using PRIREREN.Enums;

namespace PRIREREN.SubUnits
{
    [Serializable]
    public class Artillerie : SubUnit
    {
        public Artillerie(CivilizationType civilization)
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
            get { return 6; }
        }

        public override SubUnit Clone()
        {
            return deepCopy(new Artillerie(Civilization));
        }
	}

}
