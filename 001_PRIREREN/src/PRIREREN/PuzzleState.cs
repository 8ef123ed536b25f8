/*
 * Keeps a rectangular grid of tokens as a row-major array of indices into a token-type table,
 * where cell (i, j) sits at i * columns + j. A move either swaps two neighbouring cells or turns a
 * 2x2 block, and DoMove then repeats rounds until the grid is stable: find every vertical or
 * horizontal run of three or more equal tokens, report it, blank those cells, let the tokens above
 * fall and refill the top at random. Each round becomes one PlayResult with a rising hit number.
 * WipesComputed needs a handler before Initialize, since shuffling tests swaps and raises it.
 */
using UnityEngine;
using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;

namespace PRIREREN
{
	/// <summary>
	/// Deep-copies a serializable value by writing it to an in-memory stream with BinaryFormatter
	/// and reading it back, so the copy shares no references with the source.
	/// </summary>
	public static class ObjectCopier
	{
		/// <summary>
		/// Perform a deep Copy of the object.
		/// </summary>
		/// <typeparam name="T">The type of object being copied.</typeparam>
		/// <param name="source">The object instance to copy.</param>
		/// <returns>The copied object.</returns>
		public static T Clone<T>(T source)
		{
			// A type passes when it is marked serializable or when the runtime value implements
			// ISerializable; anything else is rejected before the formatter is touched.
			if (!typeof(T).IsSerializable && !(source is ISerializable))
			{
				throw new System.ArgumentException("The type must be serializable.", "source");
			}
					
			// Don't serialize a null object, simply return the default for that object
			if (System.Object.ReferenceEquals(source, null))
			{
				return default(T);
			}
					
			IFormatter formatter = new BinaryFormatter();
			Stream stream = new MemoryStream();
			using (stream)
			{
				formatter.Serialize(stream, source);
				// Rewind before reading, because after writing the stream position sits at the
				// end.
				stream.Seek(0, SeekOrigin.Begin);
				return (T)formatter.Deserialize(stream);
			}
		}	
	}
	
    /// <summary>
    /// This class holds the state of the puzzle grid (lines and columns of tokens),
    /// applies moves to it and computes the resulting wipes.
    /// </summary>
    [Serializable]
    public partial class PuzzleState
    {
        public struct StrikeMove : Move
        {
            public IList<KeyValuePair<Type, IList<KeyValuePair<SubUnit, float>>>> Strikes;
        }
        
        /// <summary>
        /// Swap of the cell at index with one neighbour: N is the row above, S the row below, W the
        /// column to the left, E the column to the right.
        /// </summary>
        public struct SwapMove : Move
        {
            public enum Direction
            { 
                N, S, E, W
            }
            /// <summary>
            /// Row-major index of the moving cell, i * columns + j.
            /// </summary>
            public int index;
            public SwapMove.Direction direction;
        }
        
        /// <summary>
        /// Turn of a 2x2 block; index is its top-right cell, so the block covers index - 1, index
        /// and the same two cells one row below.
        /// </summary>
        public struct RotateMove : Move
        {
            public int index;
        }
        
        public struct MoveUsingCoords
        {
            public int I0;
            public int J0;
            public int I1;
            public int J1;
        }
    
	    /// <summary>
	    /// Raised by getWipesForMove for every swap it tests, including the trial swaps made by
	    /// GetAllSwapMoves and therefore by Shuffle; the list holds the cells that would be wiped
	    /// and may be empty.
	    /// </summary>
	    public delegate void WipesComputedHandler(PuzzleState state, PuzzleState.Move move, IList<int> allWipes);
        [field: NonSerialized]
        public event WipesComputedHandler WipesComputed;

        /// <summary>
        /// Raised once per cascade round with that round's wipes grouped by token type and the
        /// 1-based hit number, before the cells are cleared.
        /// </summary>
        public delegate void ResultComputedHandler(PuzzleState state, IDictionary<TokenType, IList<int>> wipesForTokens, int hitCount);
        [field: NonSerialized]
        public event ResultComputedHandler ResultComputed;

        /// <summary>
        /// Raised after a round's cells are cleared and refilled, only when DoMove is called with
        /// notify set.
        /// </summary>
        public delegate void ResultAppliedHandler(PuzzleState state, PlayResult result);
        [field: NonSerialized]
        public event ResultAppliedHandler ResultApplied;

        /// <summary>
        /// Factory called once per cascade round; the returned result's WipesForToken must already
        /// hold a list for every token type, because cells are added through an indexer lookup.
        /// </summary>
        [NonSerialized]
	    public NewPlayResultRequestedHandler NewPlayResultRequested;
	    public delegate PlayResult NewPlayResultRequestedHandler(TokenType[] allTypes);

        public int Lines
        {
            get
            {
                return _lines;
            }
        }
	
	    public int Columns
        {
            get
            {
                return _columns;
            }
        }
	
	    /// <summary>
	    /// Number of leading entries of TokenTypes that random refills draw from; types at or past
	    /// this position only enter the grid through SetToken.
	    /// </summary>
	    public int ToShuffle
        {
            get
            {
                return _toShuffle;
            }
        }
	
	    public TokenType[] TokenTypes
        {
            get
            {
                return _tokenTypes;
            }
        }
	
	    public bool Initialized
	    {
		    get
		    {
			    return _initialized;
		    }
	    }

        // Variables ----------------
        int _lines;
        int _columns;
        int _toShuffle;

        TokenType[] _tokenTypes;
        /// <summary>
        /// Source of every random refill; Clone deep-copies it.
        /// </summary>
        System.Random _random;

        /// <summary>
        /// A cell holds -1 only inside doWipes, between blanking and refilling.
        /// </summary>
        int[] _tokenIndices;

        bool _initialized = false;
    
	    // Methods ------------------
	
	    // Initialization methods
	
	    public PuzzleState(int lines, int columns, TokenType[] tokenTypes, int toShuffle)
	    {
		    _lines = lines;
		    _columns = columns;
		    _toShuffle = toShuffle;
		    // Every cell starts at index 0, the first token type, until Initialize shuffles the
		    // grid.
		    _tokenIndices = new int[_lines * _columns];
		    // The types are copied so later changes to the caller's array don't reach this state.
		    _tokenTypes = new TokenType[tokenTypes.Length];
		    tokenTypes.CopyTo(_tokenTypes, 0);
		
            _random = RandomGenerator.Instance.GetRandom<PuzzleState>();
	    }
	    
	    /// <summary>
	    /// Copies each cell through GetToken and SetToken, which maps a type back to its first
	    /// matching position in TokenTypes, shares the token-type array with the source, and
	    /// attaches the same handlers so the copy reports to the same listeners.
	    /// </summary>
	    PuzzleState(PuzzleState state, System.Random random)
	    {
	        _lines = state.Lines;
		    _columns = state.Columns;
		    _toShuffle = state.ToShuffle;
		    _tokenTypes = state.TokenTypes;
		    _initialized = state.Initialized;
		    
		    _tokenIndices = new int[_lines * _columns];
		    for (int i = 0; i < _tokenIndices.Length; ++i)
		    {
		        SetToken(i, state.GetToken(i));
		    }
		    
		    this.WipesComputed += state.WipesComputed;
		    this.ResultComputed += state.ResultComputed;
		    this.ResultApplied += state.ResultApplied;
		    this.NewPlayResultRequested += state.NewPlayResultRequested;
		    
		    // The copy of the generator draws the same refill sequence the source would from this
		    // point, without advancing the source's generator.
		    _random = ObjectCopier.Clone<System.Random>(random);
	    }


	    /// <summary>
	    /// Only the first call shuffles; later calls do nothing.
	    /// </summary>
	    public void Initialize()
	    {
		    if (_initialized == false)
		    {
			    _initialized = true;
			    Shuffle();
		    }
	    }

	    /// <summary>
	    /// Cell (i, j) gets (i + j) mod (types - 1), a diagonal stripe; with three or more types
	    /// consecutive cells along any row or column differ, e.g. with 4 types row 0 reads
	    /// 0,1,2,0,1,... With two types every cell becomes 0, and with one the modulus is zero and
	    /// throws.
	    /// </summary>
	    public void SetImpossible()
	    {
		    for (int i = 0; i < _tokenIndices.Length; ++i)
		    {
			    // Assume that there's no combo that can be achieved by strictly ascending or descending orders
			    _tokenIndices[i] = (i / _columns + i % _columns) % (_tokenTypes.Length - 1);
		    }
	    }
	    
#region Move machinery	    
	    /// <summary>
	    /// See the private constructor for what is copied and what is shared.
	    /// </summary>
	    public PuzzleState Clone()
        {
            return new PuzzleState(this, _random);
        }

	    /// <summary>
	    /// Only the flat array bounds apply, so a j past the last column reads from the next row
	    /// instead of failing.
	    /// </summary>
	    public TokenType GetToken(int i, int j)
	    {
		    return GetToken(i * _columns + j);
	    }
	
	    public TokenType GetToken(int index)
	    {
		    return _tokenTypes[_tokenIndices[index]];
	    }

        /// <summary>
        /// Fills every cell at random, clears runs through doWipes until none remain, and starts
        /// over whenever no swap can make a run, so the finished grid has no standing run and at
        /// least one playable swap.
        /// </summary>
        public void Shuffle()
        {
            // Start with no wipes
            do {
                for (int i = 0; i < _tokenIndices.Length; ++i)
                {
                    _tokenIndices[i] = getRandomTokenIndex();
                }

                IList<int> wipes;
                do
                {
                    wipes = getWipes();
                    IDictionary<TokenType, IList<int>> wipesForToken = new Dictionary<TokenType, IList<int>>();
                    // doWipes only reads the indices, so the whole list can sit under a single
                    // key.
                    wipesForToken[TokenType.CorpsACorps] = wipes;
                    doWipes(wipesForToken);
                } while (wipes.Count > 0);

                // Checks that at least one move is viable
            } while (GetAllSwapMoves().Count == 0);
        }
        
        /// <summary>
        /// Walks up and down column j0 from (i0, j0) over cells with the same token index; when the
        /// run spans three or more rows, every cell of it is added to wipes without duplicates.
        /// Returns the run length either way: e.g. equal rows 2 to 4, started from row 3, give
        /// start 2 and end 4, add three cells and return 3, while an isolated cell returns 1.
        /// </summary>
        int populateWipesForLines(int i0, int j0, IList<int> wipes)
        {
            int tokenIndex = _tokenIndices[i0 * _columns + j0];
            
            // Find how many going upward (and including iY=i0)
            int start = i0;
            while (start > 0 && _tokenIndices[(start-1) * _columns + j0] == tokenIndex)
            {
                --start;
            }
            
            // Find how many going downward (and including iY=i0)
            int end = i0;
            while (end < _lines-1 && _tokenIndices[(end+1) * _columns + j0] == tokenIndex)
            {
                ++end;
            }
            
            if (end - start >= 2)
            {
                for (int i = end; i >= start; --i)
                {
                    int index = i * _columns + j0;
                    if (!wipes.Contains(index))
                    {
                        wipes.Add(index);
                    }
                }
            }
            
            return 1 + end - start;
        }
        
        /// <summary>
        /// Mirrors populateWipesForLines along row i0, walking left and right from column j0.
        /// </summary>
        int populateWipesForColumns(int i0, int j0, IList<int> wipes)
        {
            int tokenIndex = _tokenIndices[i0 * _columns + j0];
            
            // Find how many going left (and including jX=j0)
            int start = j0 ;
            while (start > 0 && _tokenIndices[i0 * _columns + start-1] == tokenIndex)
            {
                --start;
            }
            
            // Find how many going right (and including jX=j0)
            int end = j0;
            while (end < _columns-1 && _tokenIndices[i0 * _columns + end+1] == tokenIndex)
            {
                ++end;
            }
            
            if (end - start >= 2)
            {
                for (int j = start; j <= end; ++j)
                {
                    int index = i0 * _columns + j;
                    if (!wipes.Contains(index))
                    {
                        wipes.Add(index);
                    }
                }
            }
            
            return 1 + end - start;
        }


        IList<int> getWipes()
        {
            int _;
            return getWipes(out _);
        }
		/// <summary>
		/// Both directions are checked at every cell, so each run is met once per cell it contains
		/// and the duplicate checks keep each index once. maxAlignment is the longest run seen
		/// anywhere, including runs shorter than three, so it is at least 1 on a non-empty grid.
		/// </summary>
		IList<int> getWipes(out int maxAlignment)
		{
			IList<int> wipes = new List<int>();
			maxAlignment = 0;
			
			for (int i = 0; i < _lines; ++i)
			{
				for (int j = 0; j < _columns; ++j)
				{
					maxAlignment = Math.Max(
									maxAlignment,
									populateWipesForLines(i, j, wipes)
								);
					maxAlignment = Math.Max(
									maxAlignment,						
									populateWipesForColumns(i, j, wipes)
								);
				}
			}
			
			return wipes;
		}
		
        /// <summary>
        /// The anchor is the top-right cell of a 2x2 block, so it needs a row below (i &lt; lines -
        /// 1) and a column to its left (j &gt; 0).
        /// </summary>
        public bool IsValidRotateMove(int i, int j)
        {
            return
                i < _lines - 1 &&
                j > 0;
        }
        public Move CreateRotateMove(int i, int j)
        {
            if (!IsValidRotateMove(i, j))
            {
                throw new SystemException("Invalid move");
            }
		
            RotateMove move;
            move.index = (i * _columns + j);
            return move;
	    }

        /// <summary>
        /// Both cells must be inside the grid and exactly one step apart horizontally or
        /// vertically, so diagonal pairs and a cell paired with itself fail.
        /// </summary>
        public bool IsValidSwapMove(int i0, int j0, int i1, int j1)
        {
            return i0 >= 0 && j0 >= 0 && i0 < _lines && j0 < _columns &&
                    i1 >= 0 && j1 >= 0 && i1 < _lines && j1 < _columns &&
                    Math.Abs(i0 - i1) + Math.Abs(j0 - j1) == 1;
        }
        public Move CreateSwapMove(int i0, int j0, int i1, int j1)
        {
            if (!IsValidSwapMove(i0, j0, i1, j1))
            {
                throw new SystemException("Invalid move");
            }
		
            SwapMove move;
            move.index = (i0 * _columns + j0);
            // The direction comes from the destination relative to the source: a row change of -1
            // is N, +1 is S, a column change of -1 is W and any other case E, the validity check
            // having ruled out everything but +1.
            move.direction =
                  i1 - i0 == -1 ? SwapMove.Direction.N
                : i1 - i0 == 1 ? SwapMove.Direction.S
                : j1 - j0 == -1 ? SwapMove.Direction.W
                : SwapMove.Direction.E;

            return move;
        }
        /// <summary>
        /// Splits index into row and column, steps one cell in the direction and throws when that
        /// lands outside the grid, e.g. W from column 0 gives j1 = -1.
        /// </summary>
        public void MoveToIJ(SwapMove move, out int i0, out int j0, out int i1, out int j1)
        {
            i0 = move.index / _columns;
            j0 = move.index % _columns;

            i1 = move.direction == SwapMove.Direction.N ? i0 - 1
                : move.direction == SwapMove.Direction.S ? i0 + 1 : i0;
            j1 = move.direction == SwapMove.Direction.W ? j0 - 1
                : move.direction == SwapMove.Direction.E ? j0 + 1 : j0;
            
            if (!IsValidSwapMove(i0, j0, i1, j1))
            {
                throw new SystemException("Invalid move");
            }
        }


        void swapTokens(int i0, int j0, int i1, int j1)
        {
            int tmp = _tokenIndices[i0 * _columns + j0];
            _tokenIndices[i0 * _columns + j0] = _tokenIndices[i1 * _columns + j1];
            _tokenIndices[i1 * _columns + j1] = tmp;
        }

        /// <summary>
        /// Turns the block whose top-right cell is topRightIndex clockwise: top-left moves right,
        /// top-right down, bottom-right left, bottom-left up, so [a b / c d] becomes [c a / d b].
        /// </summary>
        void rotateTokens(int topRightIndex)
        {
            int tmp = _tokenIndices[topRightIndex];
            _tokenIndices[topRightIndex] = _tokenIndices[topRightIndex - 1];
            _tokenIndices[topRightIndex - 1] = _tokenIndices[topRightIndex - 1 + _columns];
            _tokenIndices[topRightIndex - 1 + _columns] = _tokenIndices[topRightIndex + _columns];
            _tokenIndices[topRightIndex + _columns] = tmp;
        }
        
        /// <summary>
        /// Turns the other way: [c a / d b] returns to [a b / c d].
        /// </summary>
        void antiRotateTokens(int topRightIndex)
        {
            int tmp = _tokenIndices[topRightIndex];
            _tokenIndices[topRightIndex] = _tokenIndices[topRightIndex + _columns];
            _tokenIndices[topRightIndex + _columns] = _tokenIndices[topRightIndex - 1 + _columns];
            _tokenIndices[topRightIndex - 1 + _columns] = _tokenIndices[topRightIndex - 1];
            _tokenIndices[topRightIndex - 1] = tmp;
        }

        /// <summary>
        /// The turn is kept even when nothing matches, and the returned list is then empty. The
        /// first round checks only the rows and columns through the four moved cells; every later
        /// round rescans the whole grid after the fall. MaxAlignment is not set on these results.
        /// </summary>
        public IList<PlayResult> DoMove(RotateMove move, bool notify)
        {
            IList<PlayResult> results = new List<PlayResult>();
            
		    rotateTokens(move.index);
            
            int i0 = move.index / _columns;
            int j0 = move.index % _columns;

            // Look for wipes around the four rotated tokens
            IList<int> wipes = new List<int>();
            // (i0, j0) is the top-right cell and (i0, j0 - 1) the top-left; the i0 + 1 calls cover
            // the bottom pair.
            populateWipesForLines  (i0    , j0    , wipes);
            populateWipesForColumns(i0    , j0    , wipes);
            populateWipesForLines  (i0 + 1, j0    , wipes);
            populateWipesForColumns(i0 + 1, j0    , wipes);
            populateWipesForLines  (i0    , j0 - 1, wipes);
            populateWipesForColumns(i0    , j0 - 1, wipes);
            populateWipesForLines  (i0 + 1, j0 - 1, wipes);
            populateWipesForColumns(i0 + 1, j0 - 1, wipes);
            
            int hitNumber = 1;
            while (wipes.Count > 0)
            {
                PlayResult result = NewPlayResultRequested(_tokenTypes);
                
                foreach (int index in wipes)
                {
                    result.WipesForToken[GetToken(index)].Add(index);
                }
                
                // Listeners see the grid with this round's tokens still in place, since doWipes
                // runs afterwards.
                ResultComputed(this, result.WipesForToken, hitNumber++);
                
                doWipes(result.WipesForToken);     
                
                results.Add(result);
                if (notify)
                {
                    ResultApplied(this, result);
                }
                
                wipes = getWipes();
            }
            
            return results;
        }

        /// <summary>
        /// The swap is first tested by getWipesForMove, which restores the grid, and is only
        /// performed when it creates a run, so a non-matching swap leaves the grid unchanged and
        /// returns an empty list. The first result's MaxAlignment is the longest run through the
        /// two swapped cells; each later one comes from the full rescan after the previous fall.
        /// </summary>
        public IList<PlayResult> DoMove(SwapMove move, bool notify)
        {
            IList<PlayResult> results = new List<PlayResult>();
            
            bool sourceHasWiped;
            int maxAlignment = 0;
            IList<int> wipes = getWipesForMove(move, out sourceHasWiped, out maxAlignment);
            if (wipes.Count > 0)
            {
                int i0, j0, i1, j1;
                MoveToIJ(move, out i0, out j0, out i1, out j1);
                swapTokens(i0, j0, i1, j1);
                
                int hitNumber = 1;
                while (wipes.Count > 0)
                {
                    PlayResult result = NewPlayResultRequested(_tokenTypes);
                    
                    result.MaxAlignment = maxAlignment;

                    foreach (int index in wipes)
                    {
                        result.WipesForToken[GetToken(index)].Add(index);
                    }
                    
                    ResultComputed(this, result.WipesForToken, hitNumber++);
                    
                    doWipes(result.WipesForToken);     
                    
                    results.Add(result);
                    if (notify)
                    {
                        ResultApplied(this, result);
                    }
                    
                    wipes = getWipes(out maxAlignment);
                }
            }
            
            return results;
        }
        
        public void SetToken(int i, int j, TokenType token)
        {
            SetToken(i * Columns + j, token);
        }
        /// <summary>
        /// Stores the position of the first TokenTypes entry equal to token under ==, and throws
        /// SystemException when none matches.
        /// </summary>
        public void SetToken(int index, TokenType token)
        {
            int tokenIndex = 0;
            foreach (TokenType tt in _tokenTypes)
            {
                if (tt == token)
                {
                    _tokenIndices[index] = tokenIndex;
                    return;
                }
                ++tokenIndex;
            }
            throw new SystemException("No such token type: " + token.GetType().Name);
        }
        
        /// <summary>
        /// Swaps the two cells, collects runs through the destination cell and then through the
        /// source cell, raises WipesComputed with the combined list and swaps back, so the grid is
        /// unchanged on return. sourceHasWiped tells whether the token that moved into the
        /// destination sits in a run there. The direction is not checked against the grid edges, so
        /// the move must point to a cell inside the grid.
        /// </summary>
        IList<int> getWipesForMove(SwapMove move, out bool sourceHasWiped, out int maxAlignment)
        {
	        // Swap tokens and get wipes
            int i0 = move.index / _columns;
            int j0 = move.index % _columns;

            int i1 = move.direction == SwapMove.Direction.N ? i0 - 1
                : move.direction == SwapMove.Direction.S ? i0 + 1 : i0;
            int j1 = move.direction == SwapMove.Direction.W ? j0 - 1
                : move.direction == SwapMove.Direction.E ? j0 + 1 : j0;
            
            swapTokens(i0, j0, i1, j1);

            IList<int> wipes = new List<int>();

            // First we look on the former destination token
            maxAlignment = 0;
            maxAlignment = Math.Max(
                            maxAlignment,
                            populateWipesForLines(i1, j1, wipes)
                        );
            maxAlignment = Math.Max(
                            maxAlignment,
                            populateWipesForColumns(i1, j1, wipes)
                        );

            // Then we look on the source token
            sourceHasWiped = wipes.Count > 0;
            maxAlignment = Math.Max(
                            maxAlignment,
                            populateWipesForLines(i0, j0, wipes)
                        );
            maxAlignment = Math.Max(
                            maxAlignment,
                            populateWipesForColumns(i0, j0, wipes)
                        );

            WipesComputed(this, move, wipes);
			
	        // Restore initial state
	        swapTokens(i0, j0, i1, j1);

            return wipes;
	    }
        
        public IList<RotateMove> GetAllRotateMoves()
        {
            IList<RotateMove> moves = new List<RotateMove>();
            return moves;
        }

        /// <summary>
        /// Tests each neighbouring pair once, rightwards and downwards from every cell, and records
        /// the pair when the swap makes a run. When only the token arriving at the starting cell
        /// matches, the move is re-expressed from the neighbour, so the recorded index is always a
        /// cell whose own token lands in a run: e.g. testing (2, 3) E where only the token from (2,
        /// 4) matches records (2, 4) with W.
        /// </summary>
        public IList<SwapMove> GetAllSwapMoves()
        {
            int maxAlignment;
            IList<SwapMove> moves = new List<SwapMove>();
            
            SwapMove testMove = new SwapMove();

            for (int i = 0; i < _lines; ++i)
            {
                for (int j = 0; j < _columns; ++j)
                {
                    if (j < _columns - 1)
                    {
                        testMove.index = (i * _columns + j);
                        testMove.direction = SwapMove.Direction.E;

                        bool sourceHasWiped;
                        if (getWipesForMove(testMove, out sourceHasWiped, out maxAlignment).Count > 0)
                        {
                            if (!sourceHasWiped)
                            {
                                ++testMove.index;
                                testMove.direction = SwapMove.Direction.W;
                            }
                            // testMove is a struct, so Add stores a copy and later edits to
                            // testMove leave recorded moves unchanged.
                            moves.Add(testMove);
                        }
                    }
                    
                    if (i < _lines - 1)
                    {
                        testMove.index = (i * _columns + j);
                        testMove.direction = SwapMove.Direction.S;
                        
                        bool sourceHasWiped;
                        if (getWipesForMove(testMove, out sourceHasWiped, out maxAlignment).Count > 0)
                        {
                            if (!sourceHasWiped)
                            {
                                testMove.index += Columns;
                                testMove.direction = SwapMove.Direction.N;
                            }
                            moves.Add(testMove);
                        }
                    }
                }
            }
            
            return moves;
        }

        /// <summary>
        /// Blanks every listed cell with -1, then scans rows from top to bottom; for each blank,
        /// the cells above it in that column shift down one and a random token goes on top.
        /// Example: blanks at rows 3 and 4 take two shifts, the old rows 0 to 2 end in rows 2 to 4
        /// and rows 0 and 1 get new tokens.
        /// </summary>
        void doWipes(IDictionary<TokenType, IList<int>> wipesForToken)
        {
            // Replace wiped tokens with none
            foreach (KeyValuePair<TokenType, IList<int>> wipesByType in wipesForToken)
            {
                foreach (int index in wipesByType.Value)
                {
                    _tokenIndices[index] = -1;
                }
            }
            
            for (int i = 0; i < _lines; ++i)
            {
                for (int j = 0; j < _columns; ++j)
                {
                    // Replace non-existing token with one from above
                    while (_tokenIndices[i * _columns + j] == -1)
                    {
                        dropColumn(i, j);
                    }
                }
            }
        }

        /// <summary>
        /// Row 0 of column j sits at flat index j, which is where the new token goes.
        /// </summary>
        void dropColumn(int i, int j)
        {
            // Drop down
            for (; i > 0; --i)
            {
                _tokenIndices[i * _columns + j] = _tokenIndices[(i - 1) * _columns + j];
            }
            // Add a random token at the top
            _tokenIndices[j] = getRandomTokenIndex();
        }
        
        /// <summary>
        /// Next returns 0 to ToShuffle - 1, so ToShuffle must not exceed TokenTypes.Length for
        /// GetToken to work.
        /// </summary>
        int getRandomTokenIndex()
        {
            return _random.Next(_toShuffle);
        }
#endregion
#region Debug
        /// <summary>
        /// Writes one hexadecimal value per cell, with rows separated by newlines, and logs the
        /// partial string after every cell; a -1 cell would print as FFFFFFFF.
        /// </summary>
        public string TerminalDisplay()
        {
            string result = string.Empty;
            
            for (int i = 0; i < _lines; ++i)
            {
                for (int j = 0; j < _columns; ++j)
                {
                    result += _tokenIndices[i * _columns + j].ToString("X");
                    Logger.Log(result);
                }
                result += "\n";
            }
            
            return result;
        }
#endregion
    }
}
