/*
 * Runs a search puzzle through the puzzle state's events. DoMove plays a rotate move, turns each
 * returned result into keys and countdown changes, then finishes at nine keys or ends the turn.
 * The countdown lives elsewhere: this class only raises CountdownStarted each turn and
 * CountdownBonus with a signed delta. Finishing, by keys or by EndPuzzle, happens at most once.
 */
using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;

namespace PRIREREN.RuleManagers
{
    /// <summary>
    /// Class managing the search single-player game: keys are found by wiping Key tokens
    /// before the countdown ends, monsters cost time and cascades give time.
    /// </summary>
    [Serializable]
    public class SearchRuleManager : PuzzleRuleManager
    {
        [Serializable]
        public class SearchPuzzleResult : PuzzleResult
        {
            public int EarnedKeys;
            public int RegionID;

            public SearchPuzzleResult(int regionID) : base()
            {
                EarnedKeys = 0;
                RegionID = regionID;
            }

            // Same key steps as BoardRulesManager.AddSearchRewardToPlayer: 3, 6 and 9 keys
            public string Text
            {
                get
                {
                    // The key suffix is the number of full groups of three keys, capped at 3: 7
                    // keys gives 7 / 3 = 2, so "Search/Result/2" with "7" as argument.
                    return LocalizationManager.Instance.GetString("Search/Result/" + Math.Min(EarnedKeys / 3, 3), EarnedKeys.ToString());
                }
            }
        }

        private const int MAX_KEYS = 9;
        private const int KEY_TOKENS_PER_KEY = 3;
        private const float CASCADE_BONUS = 2f;

        // PROPERTIES
        #region accessors
        public Unit SearchingUnit
        {
            get
            {
                return _searchingUnit;
            }
        }
        #endregion

        // FIELDS
        #region private fields
        private Unit _searchingUnit;
        private bool _finished = false;
        /// <summary>
        /// Countdown penalty for a result that wipes any monster, indexed by Difficulty cast to
        /// int, so that value must be 0, 1 or 2.
        /// </summary>
        private float[] _monsterPenalties = new float[] { 2f, 3f, 5f };
        #endregion

        // CONSTRUCTORS
        public SearchRuleManager(
            PuzzleState state,
            Difficulty difficulty,
            Unit searchingUnit,
            int regionID) : base(state, difficulty)
        {
            _result = new SearchPuzzleResult(regionID);
            _searchingUnit = searchingUnit;

            // WipesComputed and ResultComputed are attached before Initialize so they see anything
            // it raises; the other two handlers are attached after it.
            state.WipesComputed += onWipesComputed;
            state.ResultComputed += onResultComputed;
            state.Initialize();
            state.ResultApplied += notifyResult;
            state.NewPlayResultRequested += onNewPlayResultRequested;
        }


        // EVENTS

        public delegate void CountdownStartedHandler();
        public delegate void CountdownBonusHandler(float delta);

        [field: NonSerialized]
        public event CountdownStartedHandler CountdownStarted;

        [field: NonSerialized]
        public event CountdownBonusHandler CountdownBonus;


        // DELEGATES
        private PlayResult onNewPlayResultRequested(TokenType[] allTypes)
        {
            // DoMove's results are cast to SearchPlayResult in applyResultsToSearch, which depends
            // on this handler building them.
            return new SearchPlayResult(allTypes);
        }

        // OVERRIDES
        public override void NextTurn()
        {
            if (CountdownStarted != null)
            {
                CountdownStarted();
            }
        }

        public void DoMove(PuzzleState.Move move)
        {
            IList<PlayResult> results = _state.DoMove((PuzzleState.RotateMove)move, true);

            applyResultsToSearch(results);
            notifyMove(move);

            // Keys are capped in applyResultsToSearch, so EarnedKeys reaches at most MAX_KEYS, and
            // reaching it ends the puzzle instead of the turn.
            if ((_result as SearchPuzzleResult).EarnedKeys >= MAX_KEYS)
            {
                finish();
            }
            else
            {
                notifyTurnEnded();
            }
        }

        void applyResultsToSearch(IList<PlayResult> results)
        {
            SearchPuzzleResult searchResult = _result as SearchPuzzleResult;
            // The first result earns no bonus and each later one adds CASCADE_BONUS: three results
            // give +2 twice.
            int hitNumber = 1;
            foreach (PlayResult result in results)
            {
                SearchPlayResult searchPlayResult = result as SearchPlayResult;
                // Three Key wipes make one key, leftovers dropped, total capped: 8 wipes with 7
                // keys earned gives min(8 / 3, 9 - 7) = 2.
                searchPlayResult.KeysFound = Math.Min(result.WipesForToken[TokenType.Key].Count / KEY_TOKENS_PER_KEY, MAX_KEYS - searchResult.EarnedKeys);
                searchResult.EarnedKeys += searchPlayResult.KeysFound;

                if (result.WipesForToken[TokenType.Monster].Count > 0)
                {
                    // One penalty per result wiping any monster, however many monsters were wiped.
                    notifyCountdownBonus(-_monsterPenalties[(int)Difficulty]);
                }
                if (hitNumber > 1)
                {
                    notifyCountdownBonus(CASCADE_BONUS);
                }
                ++hitNumber;
            }
        }

        void notifyCountdownBonus(float delta)
        {
            if (CountdownBonus != null)
            {
                CountdownBonus(delta);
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
            finish();
        }

        void finish()
        {
            // Stops EndPuzzle after a nine-key finish, or a repeated call, from logging and
            // notifying twice.
            if (_finished)
            {
                return;
            }
            _finished = true;
            Logger.Log("[SearchRuleManager] result: " + (_result as SearchPuzzleResult).EarnedKeys + " keys");
            notifyPuzzleFinished();
        }
    }
}
