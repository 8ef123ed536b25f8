/*
 * Describes the end of a civilization's turn, matched against an expected turn end where turn 0
 * stands for any turn.
 */
using System;
using PRIREREN.Enums;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Turn ending event. A turn number of 0 corresponds to any turn.
    /// </summary>
    [Serializable]
    public class TurnEndingEvent : ScenarioEvent
    {
        private int _turnNumber;
        private CivilizationType _civilization;
        public TurnEndingEvent(int turnNumber, CivilizationType civilization)
        {
            _turnNumber = turnNumber;
            _civilization = civilization;
        }

        public int TurnNumber
        {
            get { return _turnNumber; }
        }

        public CivilizationType Civilization
        {
            get { return _civilization; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent))
            {
                // After the base type check the casts are non-null. An expectation for turn 0 of a
                // civilization matches that civilization ending turn 7, while an expectation for
                // turn 7 rejects turn 6. The civilization has no wildcard.
                return (_turnNumber == (testedEvent as TurnEndingEvent).TurnNumber || _turnNumber == 0 || (testedEvent as TurnEndingEvent).TurnNumber == 0) && _civilization == (testedEvent as TurnEndingEvent).Civilization;
            }
            return false;
        }

        public override string PrintEvent()
        {
            return this.GetType().Name + " at turn " + _turnNumber + " for " + _civilization;
        }
    }
}
