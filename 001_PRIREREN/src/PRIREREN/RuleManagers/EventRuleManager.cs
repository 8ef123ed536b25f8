/*
 * Runs the event game mode on a PuzzleState: one EventGauge per goal token type, with the goal
 * value as capacity, and handlers on the state so every cascade round is scored and every round
 * result is an EventPlayResult. After a turn move, each round's wipes fill the matching gauges
 * from a table indexed by hit number and tokens wiped, and the game ends once every gauge is full.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PRIREREN;
using PRIREREN.Enums;

namespace PRIREREN.RuleManagers
{
    /// <summary>
    /// Class managing the event single-player game.
    /// </summary>
    [Serializable]
    public class EventRuleManager : PuzzleRuleManager
    {
        [Serializable]
        public class EventPuzzleResult : PuzzleResult
        {
            public int FilledGauges;

            public EventPuzzleResult() : base()
            {
                FilledGauges = 0;
            }
        }
        private const float FILLING_GAUGE_ENTIRELY = -1f;
        // PROPERTIES
        #region accessors
        public IDictionary<TokenType, EventGauge> GaugeContainer
        {
             get
             {
                  return _gaugeContainer;
             }
        }
        #endregion

        // FIELDS
        #region private fields
        private IDictionary<TokenType, EventGauge> _gaugeContainer = new Dictionary<TokenType, EventGauge>();
        /// <summary>
        /// Rows are hit numbers 1, 2, 3 and 4 or more; columns are tokens of one type wiped in a
        /// round, 3, 4, 5 and 6 or more; the corner fills the gauge to capacity.
        /// </summary>
        private float[,] _fillingPointsAttributions = new float[,] {
                { 1f,  2f,  4f,  6f },
				{ 2f,  4f,  8f, 14f },
				{ 4f,  8f, 16f, 30f },
				{ 6f, 14f, 30f, FILLING_GAUGE_ENTIRELY }
        };
        #endregion

        // CONSTRUCTORS
        public EventRuleManager(
            PuzzleState state,
            Difficulty difficulty,
            Dictionary<TokenType, int> goals) : base(state, difficulty)
        {
            _result = new EventPuzzleResult();

	        // Initialize gauges from goals
            foreach (var goal in goals)
            {
                _gaugeContainer[goal.Key] = new EventGauge(goal.Value);
            }
            
            // WipesComputed is attached before Initialize because shuffling tests swaps and raises
            // it; the other handlers are attached before any DoMove.
            state.WipesComputed += onWipesComputed;
            state.ResultComputed += onResultComputed;
            state.Initialize();
            state.ResultApplied += notifyResult;
            state.NewPlayResultRequested += onNewPlayResultRequested;
        }   
        
        
        // EVENTS

        public delegate void CountdownStartedHandler();

        [field: NonSerialized]
        public event CountdownStartedHandler CountdownStarted;


        // DELEGATES
        private PlayResult onNewPlayResultRequested(TokenType[] allTypes)
        {
            return new EventPlayResult(allTypes);
        }

        // OVERRIDES
        public override void NextTurn()
        {
            if (CountdownStarted != null)
            {
                CountdownStarted();
            }
        }

        
		/// <summary>
		/// Fewer than 3 tokens or a hit below 1 adds nothing. Example: a second hit wiping 5 tokens
		/// reads row 1, column 2 and adds 8, while a fifth hit wiping 7 reads the corner and adds
		/// the full capacity; Fill keeps the value between 0 and capacity.
		/// </summary>
		void fillGaugeAccordingToCombo(int hitNumber, int tokenNumber, EventGauge currentGauge)
		{
            hitNumber = ((4 < hitNumber)?4:hitNumber)-1;
            tokenNumber = ((6 < tokenNumber)?6:tokenNumber)-3;

			float delta = 0;
		    delta = (hitNumber >= 0) ? ((tokenNumber >= 0) ? _fillingPointsAttributions[hitNumber, tokenNumber] : 0) : 0;
            delta = (delta == FILLING_GAUGE_ENTIRELY) ? currentGauge.Capacity : delta;   

            currentGauge.Fill(delta);     
        }

        /// <summary>
        /// The cast accepts only turn moves; the move is applied with notify on before any gauge is
        /// filled.
        /// </summary>
        public void DoMove(PuzzleState.Move move)
        {
            IList<PlayResult> results = _state.DoMove((PuzzleState.RotateMove)move, true);
            notifyMove(move);

            applyResultsToGauges(results);

            if (IsGameEnded())
            {
                (_result as EventPuzzleResult).FilledGauges = getFilledGaugesCount();
                notifyPuzzleFinished();
            }
            else
            {
                notifyTurnEnded();
            }
        }

        /// <summary>
        /// With no goals the loop never runs and the game counts as ended at once.
        /// </summary>
        public bool IsGameEnded()
        {
            bool isEnded = true;
            foreach (var gauge in _gaugeContainer)
            {
                isEnded &= gauge.Value.IsFull;
            }
            return isEnded;
        }
        
        /// <summary>
        /// Hit numbers follow the order of the results, matching DoMove's 1, 2, 3... The token
        /// count includes every cell of that type wiped in the round, so two separate runs of three
        /// count as six. The cast relies on onNewPlayResultRequested building each result, and a
        /// gauge at 8 of 20 records 0.4.
        /// </summary>
        void applyResultsToGauges(IList<PlayResult> results)
        {
            int hitNumber = 1;
            foreach (PlayResult result in results)
            {
                foreach (var wipesForToken in result.WipesForToken)
                {
                    if (_gaugeContainer.ContainsKey(wipesForToken.Key))
                    {
                        fillGaugeAccordingToCombo(hitNumber, wipesForToken.Value.Count, _gaugeContainer[wipesForToken.Key]);
                        (result as EventPlayResult).GaugesPercent[wipesForToken.Key] = _gaugeContainer[wipesForToken.Key].Value / _gaugeContainer[wipesForToken.Key].Capacity;
                    }
                }
                ++hitNumber;
            }
        }

        private void onWipesComputed(PuzzleState state, PuzzleState.Move move, IList<int> allWipes)
        {	
        }

        private void onResultComputed(PuzzleState state, IDictionary<TokenType, IList<int>> wipesForTokens, int hitCount)
        {
            computeAndAddScore(wipesForTokens, hitCount);
        }


        /*================Game End Methods================*/
        public void EndPuzzle()
        {
            (_result as EventPuzzleResult).FilledGauges = getFilledGaugesCount();
            notifyPuzzleFinished();
        }

        int getFilledGaugesCount()
        {
            int filledGauges = 0;
            foreach (var kvp in _gaugeContainer)
            {
                if (kvp.Value.IsFull)
                {
                    ++filledGauges;
                }
            }
            Logger.Log("[EventRuleManager] result: " + filledGauges);
            return filledGauges;
        }
    }
}
