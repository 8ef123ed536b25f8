using System;

using PRIREREN.Enums;

namespace PRIREREN.SubUnits
{
    [Serializable]
    public class Mythique : SubUnit
    {
        /// <summary>
        /// _hitPoints is set after the base constructor, so a new Mythique starts at full hits.
        /// </summary>
        public Mythique(CivilizationType civilization)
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
            get { return 2; }
        }

        public override SubUnit Clone()
        {
            return deepCopy(new Mythique(Civilization));
        }
	}

}
