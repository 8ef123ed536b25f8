/*
 * Base class for the CPU agents. Each agent holds the player it works for and a tendance weight.
 * LaunchProcess stores the board rules manager, then runs the subclass's NextStep and returns its
 * bool. Subclasses read _boardRulesManager inside NextStep, and it stays null until LaunchProcess
 * sets it.
 */
namespace PRIREREN.IA
{
    public abstract class AIAgent
    {
        protected BoardRulesManager _boardRulesManager = null;

        protected Player _allegedPlayer;

        // value between 0 and 1 defining the affinity of the Agent with its associated region
        protected float _tendance;

        public abstract bool NextStep();

        public AIAgent(Player allegedPlayer, float tendance)
        {
            _allegedPlayer = allegedPlayer;
            _tendance = tendance;
        }

        #region accessors

        public Player AllegedPlayer
        {
            set { _allegedPlayer = value; }
            get { return _allegedPlayer; }
        }

        public float Tendance
        {
            set { _tendance = value; }
            get { return _tendance; }
        }

        #endregion

        public bool LaunchProcess(BoardRulesManager boardRulesManager)
        {
        	    _boardRulesManager = boardRulesManager;
		return NextStep();
        }
    }
}
