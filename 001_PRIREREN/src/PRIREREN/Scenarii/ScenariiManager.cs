/*
 * Keeps one shared ScenariiManager, built on the first read of Instance, which stores the scenario
 * given to SetScenario and returns it from Scenario until it is replaced.
 */
using System;

namespace PRIREREN.Scenarii
{
    // holds the scenario currently played
    public class ScenariiManager
    {
        private static ScenariiManager _instance = null;

        /// <summary>
        /// Null until SetScenario is first called; passing null clears it again.
        /// </summary>
        private Scenario _scenario;

        public static ScenariiManager Instance
        {
            get
            {
                _instance = (_instance == null) ? new ScenariiManager() : _instance;
                return _instance;
            }
        }

        public Scenario Scenario
        {
            get { return _scenario; }
        }

        public void SetScenario(Scenario scenario)
        {
            _scenario = scenario;
        }
    }
}
