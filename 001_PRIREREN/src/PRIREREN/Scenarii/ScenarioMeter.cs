using System;
using System.Collections.Generic;

namespace PRIREREN.Scenarii
{
    // a meter is a goal measuring both player actions and
    // the play state, it switches to success when its measure is reached
    [Serializable]
    public abstract class ScenarioMeter : ScenarioGoal
    {
        /// <summary>
        /// Set once by the constructor and never read in this class; subclasses decide what it
        /// changes.
        /// </summary>
        protected bool _persistant;

        /// <summary>
        /// dispensable and texts go unchanged to ScenarioGoal.
        /// </summary>
        public ScenarioMeter(bool persistant, bool dispensable, List<Scenario.DialogDefinition> texts) : base(dispensable, texts)
        {
            _persistant = persistant;
        }

        // Return true when switching from unsuccessful to successful
        public abstract bool TestPlayerAction(ScenarioEvent playerAction);

        // Return true when switching from unsuccessful to successful
        public abstract bool TestPlayState(BoardRulesManager boardRulesManager);
    }
}
