using System;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN
{
	[Serializable]
	public abstract class PuzzleRuleManager
	{
	    /// <summary>
	    /// Subscribers are not serialized with the manager. After deserialization every event is
	    /// null until it is subscribed again.
	    /// </summary>
	    [field: NonSerialized]
	    public event PuzzleFinishedHandler PuzzleFinished ;
	    [field: NonSerialized]
	    public event MoveDoneHandler MoveDone ;
	    [field: NonSerialized]
	    public event ResultDoneHandler ResultDone ;
	    [field: NonSerialized]
	    public event HintMoveComputedHandler HintMoveComputed ;
	    [field: NonSerialized]
	    public event TurnEndedHandler TurnEnded ;

		// It is the current state of the puzzle
		protected PuzzleState _state;
		public PuzzleState State { get { return _state; } }

		public abstract void NextTurn ();

		private Difficulty _difficulty = Difficulty.Medium;
		public Difficulty Difficulty { get { return _difficulty; } }
		protected PuzzleResult _result;
		public PuzzleResult Result { get { return _result; } }
		
		protected PuzzleRuleManager (PuzzleState state, Difficulty difficulty)
		{
			_state = state;
			_difficulty = difficulty;
		}

		/// <summary>
		/// No null check here. Raising this event without a subscriber throws
		/// NullReferenceException, and the same holds for MoveDone, ResultDone and TurnEnded. Only
		/// HintMoveComputed may be left without a handler.
		/// </summary>
		protected void notifyPuzzleFinished()
		{
			PuzzleFinished();
		}

		protected void notifyMove(PuzzleState.Move move)
		{
			MoveDone(move);
		}

		protected void notifyResult(PuzzleState state, PlayResult result)
		{		
			ResultDone(state, result);
		}

		protected void notifyHintMoveComputed(PuzzleState.Move hintMove)
		{
			// User can be AI playing AI!
			if(HintMoveComputed != null)
				HintMoveComputed(hintMove);
		}

		protected void notifyTurnEnded()
		{
			TurnEnded();
		}

		/// <summary>
		/// _result must be set by the subclass before this is called. Example: wipes of 3 and 4
		/// tokens give 3*10 + 2*4*10 = 110. With hitCount 3 this halves twice to 27.5. Five tokens
		/// triple, six or more fall back to single. A hitCount of 0 or 1 does not divide.
		/// </summary>
		protected void computeAndAddScore(IDictionary<TokenType, IList<int>> wipesForTokens, int hitCount)
		{
			float score = 0;

			// The number of tokens of the same TokenType that have been wiped, tells the number of
			// points gained: Each wiped token wills produce 10 points. If four tokens
			// are wiped in the same move, the reward is twice with a total of 80 points.
			// With a hit, the total of pointsx the power trigger is then discounted!
			foreach(KeyValuePair<TokenType, IList<int>> wipesForToken in wipesForTokens)
			{
				int comboIndex = 1;
				if(wipesForToken.Value.Count == 4)
					comboIndex = 2;
				
				if(wipesForToken.Value.Count == 5)
					comboIndex = 3;

				score += (comboIndex * wipesForToken.Value.Count) * 10;
			}

			for(int i = 0; i < (hitCount - 1); i++)
				score /= 2;
			
			// The cast truncates, so 27.5 adds 27.
			_result.Score += (int)score;
		}
		
		// Callback to call asynchronously the next turn
		public delegate void PuzzleFinishedHandler();
		public delegate void MoveDoneHandler(PuzzleState.Move move);
		public delegate void ResultDoneHandler(PuzzleState state, PlayResult result);
		public delegate void HintMoveComputedHandler(PuzzleState.Move hintMove);
		public delegate void TurnEndedHandler();

		[Serializable]
		public abstract class PuzzleResult
		{
			protected int _score = 0;
			public int Score { get { return _score; } set { _score = value; } }
		}
	}
}
