using System;
using System.Collections.Generic;

namespace PRIREREN.Scenarii
{
    // a goal is an element of a scenario step: reaching it (or
    // its being dispensable) lets the step be completed
    [Serializable]
    public abstract class ScenarioGoal
    {
        /// <summary>
        /// Nothing in this class sets _success to true; that is left to derived goals.
        /// </summary>
        protected bool _success;

        // a dispensable goal is not required to complete a step
        protected bool _dispensable;

        // texts displayed when the goal is reached
        protected List<Scenario.DialogDefinition> _reachingTexts;

        // identifier given back to the scenario when the goal is reached (callbacks)
        protected int _particularID;

        /// <summary>
        /// A goal starts unreached with ParticularID 0. The texts list is stored by reference and
        /// may be null; HasVisibleEffect treats a null or empty list as no effect.
        /// </summary>
        public ScenarioGoal(bool dispensable, List<Scenario.DialogDefinition> texts)
        {
            _success = false;
            _dispensable = dispensable;
            _reachingTexts = texts;
            _particularID = 0;
        }

        public bool Success
        {
            get { return _success; }
        }

        public bool Dispensable
        {
            get { return _dispensable; }
        }

        public bool HasVisibleEffect
        {
            get { return _reachingTexts != null && _reachingTexts.Count > 0; }
        }

        public int ParticularID
        {
            get { return _particularID; }
        }

        public List<Scenario.DialogDefinition> ReachingTexts
        {
            get { return _reachingTexts; }
        }

        /// <summary>
        /// Scenarios switch on this ID in executeCallbacks. The cases shown there start at 1, so a
        /// goal left at the default 0 runs no callback.
        /// </summary>
        public void SetParticularID(int particularID)
        {
            _particularID = particularID;
        }
    }
}
