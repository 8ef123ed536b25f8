using System.Collections.Generic;

namespace PRIREREN.IA
{
    /// <summary>
    /// This class store and manage agents
    /// </summary>
    public abstract class SubCPUController
    {
        /// <summary>
        /// A subclass must assign this list before addIAAgent is called, or the Add throws.
        /// </summary>
        protected List<KeyValuePair<int, AIAgent>> _subAgentsList = null;

        /// <summary>
        /// We forbid the creation of this base class
        /// </summary>
        protected SubCPUController()
        {
        }

        /// <summary>
        /// This method add an agent to a category of agent
        /// </summary>
        protected void addIAAgent(int regionID, AIAgent agent)
        {
            // The comparison is exact, so only a tendance of exactly 0 is dropped. Such an agent
            // would finish on its first step anyway.
            if (agent.Tendance != 0f)
            {
                _subAgentsList.Add(new KeyValuePair<int, AIAgent>(regionID, agent));
            }
        }
    }
}
