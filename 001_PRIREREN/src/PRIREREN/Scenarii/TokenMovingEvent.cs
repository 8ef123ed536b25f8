/*
 * Describes a token moved by a civilization in the fighting puzzle, and matches it against an
 * expected move; a flag lets either side accept any token.
 */
using System;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Token moving event (fighting puzzle). When anyToken is set, any token moved by the civilization corresponds.
    /// </summary>
    [Serializable]
    public class TokenMovingEvent : ScenarioEvent
    {
        private TokenType _token;
        private bool _anyToken;
        private CivilizationType _mover;
        public TokenMovingEvent(TokenType token, bool anyToken, CivilizationType mover)
        {
            _token = token;
            _anyToken = anyToken;
            _mover = mover;
        }

        public TokenType Token
        {
            get { return _token; }
        }

        public bool AnyToken
        {
            get { return _anyToken; }
        }

        public CivilizationType Mover
        {
            get { return _mover; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // The casts are non-null after the base check. Tokens match when they are equal or
                // when either event has AnyToken set, and the mover must always be equal.
                return (_token == (testedEvent as TokenMovingEvent).Token || _anyToken || (testedEvent as TokenMovingEvent).AnyToken) && _mover == (testedEvent as TokenMovingEvent).Mover;
            }
            return false;
        }

        public override string PrintEvent()
        {
            return this.GetType().Name + " of " + _token + " by " + _mover;
        }
    }
}
