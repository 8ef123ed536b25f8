/*
 * Runs a two-sided fight as a match-three puzzle between an attacker and a defender unit,
 * alternating turns between them. Swaps on the shared PuzzleState are resolved through state
 * events: hooked handlers add bomb blast areas, turn straight five-token lines into bombs, and
 * produce FightingPlayResult objects. Those results charge the required-token power of subunits
 * and items, and four-token groups earn replays. After every move, readyForNextTurn removes
 * casualties, ends the fight when a side is dead, and otherwise either hands control to the AI or
 * ends the turn. The AI is getBestMove, a search over cloned states and units, while Retreat and
 * expAttributions close the fight and award experience.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Effects;
using PRIREREN.Enums;
using PRIREREN.Items;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;

namespace PRIREREN.RuleManagers
{
    [Serializable]
    public class FightingRuleManager : PuzzleRuleManager
    {
        /// <summary>
        /// Collects the outcome of the fight: subunits lost by each side, which includes units
        /// removed by a retreat, plus the single deserter when a retreat loses only one subunit.
        /// </summary>
        [Serializable]
        public class FightingPuzzleResult : PuzzleRuleManager.PuzzleResult
        {
            #region Vars
            
            /// <summary>
            /// Filled by manageCasualties, autokillUnit, Retreat and the ship-sinking branch of
            /// readyForNextTurn; expAttributions reads it so that fallen subunits still count
            /// toward the experience weight.
            /// </summary>
            private List<SubUnit> _attackerCasualties = new List<SubUnit>();
            private List<SubUnit> _defenderCasualties = new List<SubUnit>();
            
            /// <summary>
            /// Set only by Retreat when the retreating unit keeps its other subunits.
            /// </summary>
            public SubUnit Deserter = null;
            
            #endregion
			
            public FightingPuzzleResult () : base()
            {
            }
			
			#region Accessors
			
			public List<SubUnit> AttackerCasualties
			{
				get { return _attackerCasualties; }
			}
			
			public List<SubUnit> DefenderCasualties
			{
				get { return _defenderCasualties; }
			}
			
			#endregion
        }
		
		#region Delegates
		
		/// <summary>
		/// Raised with the board index and new token type when a five-token line is turned into a
		/// bomb on the live state.
		/// </summary>
		public delegate void TokenMorphedHandler(int index, TokenType token);
		public delegate void RetreatAmorcedHandler();
        public delegate void PuzzleShuffledHandler();
		public delegate void UsedItemsTransmittedHandler(List<int> itemsIndex, bool usedByEnnemy);
		
		#endregion
		
		#region Events
		
		/// <summary>
		/// The event fields are marked NonSerialized so that serializing the manager does not try
		/// to serialize its subscribers.
		/// </summary>
		[field:NonSerialized]
		public event TokenMorphedHandler TokenMorphed;
		
		[field:NonSerialized]
		public event RetreatAmorcedHandler RetreatAmorced;
		
        [field:NonSerialized]
		public event PuzzleShuffledHandler PuzzleShuffled;
		
		[field:NonSerialized]
		public event UsedItemsTransmittedHandler UsedItemsTransmitted;
		
		#endregion
		
		#region Vars

        /// <summary>
        /// Sentinel value in _powerPointsAttributionsForRequiredToken meaning "fill to the
        /// subunit's or item's MaxPowerPoints".
        /// </summary>
        private const int MAX_SUBUNIT_POWER = -1;
		private const int _MAX_UNITS_REPERCUSSION_NUMBER_FOR_TOKEN_COMBO = 2; // max units that repercutes token combo
		public const bool _ENABLE_RETARDED_4XTOKEN_BONUS = true;
		/// <summary>
		/// Compared with _currentSwapsNumber, which grows once each time a side runs out of moves,
		/// so this counts turn ends rather than single swaps.
		/// </summary>
		private const int _SWAP_NUMBER_BEFORE_AUTO_RETREAT = 300;
		private readonly Unit _attacker;
		private readonly Unit _defender;
		
		private bool _attackerIsCPU = false;
		private bool _defenderIsCPU = false;
		/// <summary>
		/// Rows are the cascade number (1 to 4, with later cascades clamped to 4), and columns are
		/// the size of the wiped group (1 to 6, with larger groups clamped to 6).
		/// </summary>
		private int[,] _powerPointsAttributionsForRequiredToken = new int[,]{ 	{  5 , 10 , 20 , 30 , 50 , 80 },
																				{ 10 , 15 , 30 , 50 , 80 , 120 },
																				{ 15 , 20 , 50 , 80 , 120, MAX_SUBUNIT_POWER },
																				{ 20 , 25 , 80 , 120, MAX_SUBUNIT_POWER, MAX_SUBUNIT_POWER }
																			};
		/// <summary>
		/// Same row layout, but the columns start at a group of 3 tokens: column 0 is 3 tokens and
		/// column 3 is 6 or more.
		/// </summary>
		private int[,] _powerPointsAttributionsForAll = new int[,]{ 	{  5 , 10 , 15 , 20 },
																		{ 10 , 15 , 20 , 25 },
																		{ 15 , 20 , 25 , 30 },
																		{ 20 , 25 , 30 , 30 }
																	};
		private readonly float _defenseBonus;
		private Unit _playingUnit;
		private int _attackerRegion = 0;
		private int _defenderRegion = 0;
		private bool _firstStrikeDoneForAttacker = false;
		private bool _firstStrikeDoneForDefender = false;
		private int _currentSwapsNumber = 0;
		
		#endregion
		
		/// <summary>
		/// When this is the playing unit, the live board's score is updated even if that side is
		/// CPU-controlled.
		/// </summary>
		public Unit UnitToScore;
		
		#region Accessors
		
		public Unit Attacker { get { return _attacker; } }
		
		public Unit Defender { get { return _defender; } }
		
		public bool AttackerIsCPU
		{
			get { return _attackerIsCPU; }
			set { _attackerIsCPU = value; }
		}
		
		public bool DefenderIsCPU
		{
			get { return _defenderIsCPU; }
			set { _defenderIsCPU = value; }
		}
		
		public float DefenseBonus { get { return _defenseBonus; } }
		
		public Unit PlayingUnit { get { return _playingUnit; } }
		
		public int AttackerRegion { get { return _attackerRegion; } }
		
		public int DefenderRegion { get { return _defenderRegion; } }
		
		/// <summary>
		/// True only once both sides have done their opening strike; until then NextTurn routes
		/// each side to doFirstStrike.
		/// </summary>
		public bool FirstStrikeDone { get { return _firstStrikeDoneForAttacker && _firstStrikeDoneForDefender; } }
		
		#endregion
		
        public FightingRuleManager(PuzzleState puzzleState, Difficulty difficulty, Unit attacker, bool attackerIsCPU, Unit defender, bool defenderIsCPU, float defenseBonus, int attackerRegion, int defenderRegion) : base(puzzleState, difficulty)
        {
			_result = new FightingPuzzleResult();
			_attacker = attacker;
			_attackerIsCPU = attackerIsCPU;
			_defender = defender;
			_defenderIsCPU = defenderIsCPU;
			_attackerRegion = attackerRegion;
			_defenderRegion = defenderRegion;
			_defenseBonus = defenseBonus;
			
			// For example, a defenseBonus of 0.25 gives each defender subunit a multiplicator of
			// 0.75; a negative bonus leaves the multiplicators untouched.
			if(defenseBonus >= 0)
			{
				foreach (SubUnit subu in defender.SubUnits)
				{
					subu.CityDefenseMultiplicator = 1.0f - defenseBonus;
				}
			}
			
			
            // WipesComputed and ResultComputed are attached before Initialize and the other two
            // handlers after it, so only the first two can observe anything Initialize raises.
            puzzleState.WipesComputed += onWipesComputed;
			puzzleState.ResultComputed += onResultComputed;
			puzzleState.Initialize();
			
			puzzleState.ResultApplied += onResultApplied;
            puzzleState.NewPlayResultRequested += onNewPlayResultRequested;
			
			Logger.Log("[PuzzleRuleManager] attacker: "+_attacker.PrintUnit()+", defender: "+_defender.PrintUnit());
			_attacker.OnBeginFight();
			_defender.OnBeginFight();
        }
		
		/// <summary>
		/// Extends the set of wiped cells when either swapped cell holds a bomb; the two cells are
		/// checked independently, so two bombs add two blast areas.
		/// </summary>
		private void onWipesComputed(PuzzleState state, PuzzleState.Move move, IList<int> allWipes)
		{
            int i0;
            int j0;
            int i1;
            int j1;
            state.MoveToIJ((PuzzleState.SwapMove)move, out i0, out j0, out i1, out j1);
			if (state.GetToken(i0, j0) == TokenType.Bomb)
			{
				populateForBomb(state, i0, j0, allWipes);
			}
			if (state.GetToken(i1, j1) == TokenType.Bomb)
			{
				populateForBomb(state, i1, j1, allWipes);
			}
		}
		
		/// <summary>
		/// Adds every cell within squared distance 4 of the bomb, which is a 13-cell diamond
		/// clipped at the board edges; cells are indexed row-major as i * Columns + j, and
		/// duplicates are skipped.
		/// </summary>
		private void populateForBomb(PuzzleState state, int i0, int j0, IList<int> allWipes)
		{
			for (int i = Math.Max(i0 - 2, 0); i < Math.Min(i0 + 3, state.Lines); i++)
			{
				for (int j = Math.Max(j0 - 2, 0); j < Math.Min(j0 + 3, state.Columns); j++)
				{
					if((i - i0) * (i - i0) + (j - j0) * (j - j0) <= 4)
					{
						int index = i * state.Columns + j;
						if(!allWipes.Contains(index))
						{
							allWipes.Add(index);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// isSimulation is true for the cloned states used by getBestMove, so logging, scoring and
		/// TokenMorphed only happen on the live board.
		/// </summary>
		private void onResultComputed(PuzzleState state, IDictionary<TokenType, IList<int>> wipesForTokens, int hitCount)
		{
			bool isSimulation = (state!=_state);
			if(!isSimulation)
			{
				if(_playingUnit == UnitToScore || (_playingUnit == _attacker && !_attackerIsCPU) || (_playingUnit == _defender && !_defenderIsCPU)) //update score for AI only if unit is AI
				{
					computeAndAddScore(wipesForTokens, hitCount);
				}
			}
			// Bomb creation only applies to the first cascade of a move (hitCount 1), not to chain
			// reactions.
			if (hitCount != 1)
			{
				return;
			}
			foreach (KeyValuePair<TokenType, IList<int>> entry in wipesForTokens)
			{
				if(entry.Value.Count == 5)
				{
					// Despite their names, line1 and line2 hold the column of the topmost and
					// bottommost cell, and colum1 and colum2 hold the row of the leftmost and
					// rightmost cell.
					int colum1 = 0, colum2 = 0, line1 = 0, line2 = 0;
					int minLine = state.Lines, maxLine = -1, minColumn = state.Columns, maxColumn = -1;
					
					foreach(int index in wipesForTokens[entry.Key])
					{
						int s=index / state.Columns;
						int c=index % state.Columns;

						if(s < minLine)
						{
							minLine = s;
							line1 = c;
						}
						if(s > maxLine)
						{
							maxLine = s;
							line2 = c;
						}
						if(c < minColumn)
						{
							minColumn = c;
							colum1 = s;
						}
						if(c > maxColumn)
						{
							maxColumn = c;
							colum2 = s;
						}
					}
					// A span of 4 rows with the same column at both ends marks a vertical
					// five-line. For example, rows 2 to 6 in column 3 on an 8-column board give
					// newIndex 4 * 8 + 3 = 35.
					if(maxLine - minLine == 4 && line1 == line2) // Vertical colinearity!
					{
						if(!isSimulation)
						{
							Logger.Log("*** Bomb in column "+line1+"=="+line2);
						}
						int newIndex = ((minLine + maxLine) / 2) * state.Columns + line1;
						// Taking the middle cell out of the wipe list keeps it on the board, so it
						// can hold the new bomb.
						wipesForTokens[entry.Key].Remove(newIndex);
						state.SetToken(newIndex, TokenType.Bomb);
						if(!isSimulation && TokenMorphed != null)
						{
							TokenMorphed(newIndex, state.GetToken(newIndex));
						}
					}
					else if(maxColumn - minColumn == 4 && colum1 == colum2) // horizontal colinearity!
					{
						if(!isSimulation)
						{
							Logger.Log("*** Bomb in line "+colum1+"=="+colum2);
						}
						// The horizontal case mirrors this, placing the bomb in the middle column
						// of the row.
						int newIndex = colum1 * state.Columns + (minColumn + maxColumn) / 2;
						wipesForTokens[entry.Key].Remove(newIndex);
						state.SetToken(newIndex, TokenType.Bomb);
						if(!isSimulation && TokenMorphed != null)
						{
							TokenMorphed(newIndex, state.GetToken(newIndex));
						}
					}
				}
			}
		}
		
		private void onResultApplied(PuzzleState state, PlayResult result)
		{
			Logger.Log("onResultApplied - maxAlignment is "+result.MaxAlignment);
			
			notifyResult(state, result);
		}
		
        /// <summary>
        /// Supplies the state with fight-specific results, which applyResultsToUnit casts to
        /// FightingPlayResult to record per-subunit and per-item power.
        /// </summary>
        private PlayResult onNewPlayResultRequested(TokenType[] allTypes)
        {
            return new FightingPlayResult(allTypes);
        }
		
		/// <summary>
		/// Plays one move for the current side. A swap that produces no results returns before any
		/// move is consumed, while a strike is delegated to doStrike.
		/// </summary>
		public void DoMove(PuzzleState.Move move)
		{
			Logger.Log("DoMove");
			
			if(_playingUnit.AvailableMovesForPuzzle < 1)
			{
				throw new SystemException("DoMove - no available move");
			}
			
			if(move is PuzzleState.SwapMove)
			{
				int i0, j0, i1, j1;
				_state.MoveToIJ((PuzzleState.SwapMove)move, out i0, out j0, out i1, out j1);
				
				// The token is read before the swap, because DoMove changes the board.
				TokenType token = _state.GetToken(i0, j0);
				IList<PlayResult> playResults = _state.DoMove((PuzzleState.SwapMove)move, true);
                if (playResults.Count == 0) return;
				if (ScenariiManager.Instance.Scenario != null)
					ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new TokenMovingEvent(token, false, _playingUnit.Civilization));
				
				Logger.Log("[FRM] DoMove called with "+token);
				
                notifyMove(move);
				
				// Each four-token group returned by applyResultsToUnit grants a replay, except
				// when the results include a boat wipe.
				if(applyResultsToUnit(playResults, _playingUnit, waitingUnit(), true) > 0)
				{
					_playingUnit.AddReplayForPuzzle();
				}
				
				readyForNextTurn();
			}
			else if(move is PuzzleState.StrikeMove)
			{
				doStrike();
			}
			else
			{
				throw new SystemException("Unknown move");
			}
		}
		
		/// <summary>
		/// For a CPU side a strike uses up one extra move here on top of the move used in
		/// readyForNextTurn.
		/// </summary>
		private void doStrike()
		{
			Logger.Log("doStrike");
			if(_playingUnit.AvailableMovesForPuzzle < 1)
			{
				throw new SystemException("DoStrike - no available move");
			}
			int unitUsingItem = 0;
			
			Personnage pers = _playingUnit.GetPersonnage();
			if(pers != null && !(_playingUnit is MonsterUnit))
			{
				List<int> itemsUsedByAI = new List<int>();
				
				// Items that are usable in fight and fully charged are reported through
				// UsedItemsTransmitted, together with the CPU flag of the playing side.
				for (int m = 0; m < pers.ItemInventory.Length; m++)
				{
					if(pers.ItemInventory[m] != null && pers.ItemInventory[m].UsableInFight && pers.ItemInventory[m].CurrentPowerPoints >= pers.ItemInventory[m].MaxPowerPoints)
					{
						itemsUsedByAI.Add(pers.ItemInventory[m].ItemID);
					}
				}
				if(itemsUsedByAI.Count > 0)
				{
					UsedItemsTransmitted(itemsUsedByAI, _playingUnit == _attacker ? _attackerIsCPU : _defenderIsCPU);
				}
			}
			
			notifyMove(_playingUnit.PerformStrike(waitingUnit()));
			
			int bonusPoints = getPowerPointsBonusFromNbUnitsActivated(unitUsingItem);
			foreach (SubUnit subU in _attacker.SubUnits)
			{
				subU.AddPowerPoints(bonusPoints);
			}
			
			if((_playingUnit == _defender && _defenderIsCPU) || (_playingUnit == _attacker && _attackerIsCPU))
			{
				_playingUnit.UseAvailableMoveForPuzzle();
			}
	
			readyForNextTurn();
		}
		
		/// <summary>
		/// Performs the opening strike for the current side, reporting items whose begin-fight
		/// effects include ForceToStrikeEffect. It notifies only when the strike has at least one
		/// hit, marks that side's first strike as done, and then continues like any other move.
		/// </summary>
		private void doFirstStrike()
		{
			
			Personnage pers = _playingUnit.GetPersonnage();
			if(pers != null && !(_playingUnit is MonsterUnit))
			{
				List<int> itemsUsedByAI = new List<int>();
				
				for (int i = 0; i < pers.ItemInventory.Length; i++)
				{
					if(pers.ItemInventory[i] != null)
					{
						if(pers.ItemInventory[i].BeginFightEffects.Exists(delegate(Effect effect) { return effect is ForceToStrikeEffect; }))
						{
							itemsUsedByAI.Add(pers.ItemInventory[i].ItemID);
						}
					}
				}
				if(itemsUsedByAI.Count > 0)
				{
					UsedItemsTransmitted(itemsUsedByAI, _playingUnit == _attacker ? _attackerIsCPU : _defenderIsCPU);
				}
			}
            PuzzleState.StrikeMove strikeMove = _playingUnit.FirstStrike(waitingUnit());
			if(strikeMove.Strikes.Count > 0)
			{
		    	notifyMove(strikeMove);
			}
			if (PlayingUnit == Attacker)
			{
				_firstStrikeDoneForAttacker = true;
			}
			else if (PlayingUnit == Defender)
			{
				_firstStrikeDoneForDefender = true;
			}
			else
			{
				throw new Exception("[FightingRuleManager] playingUnit is not equal to attacker nor defender, LOL! happy friday night!");
			}
			Logger.Log("[FightingRuleManager] "+PlayingUnit.Civilization+" has done first strike");
			
			readyForNextTurn();
		}

		/// <summary>
		/// Applies a move's cascades to the playing unit and returns the count of four-token
		/// groups, which the caller uses as replays; notify is not read in the shown body.
		/// </summary>
		private int applyResultsToUnit(IList<PlayResult> results, Unit playingUnit, Unit otherUnit, bool notify)
		{
			// unitCount is the cascade number, starting at 1 and increased once per result; it
			// selects the row of the power table.
			int unitCount = 1; //it's not because we calculate unitCount in this loop we apply it (because of boats bonus)
			int unitScore = 0;
            
			bool boatBonusInHand = false;
			foreach (PlayResult result in results)
			{
				foreach (KeyValuePair<TokenType, IList<int>> entry in result.WipesForToken)
				{
					// If any cascade wiped boat tokens, four-token groups in this move earn no
					// replay at all.
					boatBonusInHand |= result.WipesForToken.ContainsKey(TokenType.Bateau) && result.WipesForToken[TokenType.Bateau].Count > 0;
				}
			}
			
			foreach (PlayResult result in results)
			{	
				Ship targetBoat = otherUnit as Ship;
				// Each cascade that wipes 3 or more boat tokens against a ship costs it 1 +
				// MaxHitPoints / 4 hit points, so a ship with 20 maximum takes 6.
				if(targetBoat != null && result.WipesForToken[TokenType.Bateau].Count >= 3)
				{
					targetBoat.HitPoints -= (1 + targetBoat.MaxHitPoints / 4);
				}
				
                foreach (KeyValuePair<TokenType, IList<int>> entry in result.WipesForToken)
				{
					int points = 0;
					
					if(entry.Value.Count == 4)
					{
						if(!boatBonusInHand)
						{
							unitScore++;
						}
					}
					
					// Every subunit has its current power written into SubUnitPower, even when it
					// received 0 points.
					foreach (SubUnit subUnit in playingUnit.SubUnits)
					{
                        points = 0;
                        if(subUnit.RequiredToken == entry.Key)
                        {
                            points = getPowerPointFromTokenCombosAsRequiredToken(unitCount, entry.Value.Count, subUnit.MaxPowerPoints);
						}
						
                        subUnit.AddPowerPoints(points);
						(result as FightingPlayResult).SubUnitPower[subUnit] = subUnit.CurrentPowerPoints;
					}

					Item[] it = playingUnit.GetUnitsItemList();
					if(it.Length > 0)
					{
						// Only the first third of the item list is considered, and an item's power
						// is recorded only when it actually gained points.
						for (int i = 0; i < it.Length / 3; i++)
						{
							Item item = it[i];
							if(item != null)
							{
								points = 0;
								if(item.RequiredToken == entry.Key)
								{
									points = getPowerPointFromTokenCombosAsRequiredToken(unitCount, entry.Value.Count, item.MaxPowerPoints);
								}
						
								if(points != 0)
								{
									item.AddPowerPoints(points);
									(result as FightingPlayResult).ItemPower[item] = item.CurrentPowerPoints;
								}
							}
						}
					}
				}
				
				unitCount++;
			}
			
			return unitScore;
		}
		
		/// <summary>
		/// Called after every move or strike. It removes dead subunits from both sides, and a dead
		/// ship loses all its remaining subunits as casualties. The attacker is always passed true
		/// to OnEndFight and the defender false.
		/// </summary>
		private void readyForNextTurn()
		{
			manageCasualties(_attacker);
			bool isAttackerDeadUnit = _attacker.IsDeadUnit;
			if(_attacker is Ship && isAttackerDeadUnit)
			{
				foreach(SubUnit su in _attacker.SubUnits)
				{
					(_result as FightingPuzzleResult).AttackerCasualties.Add(su);
				}
				while(_attacker.SubUnits.Count > 0)
				{
					_attacker.RemoveSubUnit(_attacker.SubUnits[0]);
				}
			}
			manageCasualties(_defender);
			bool isDefenderDeadUnit = _defender.IsDeadUnit;
			if(_defender is Ship && isDefenderDeadUnit)
			{
				foreach(SubUnit su in _defender.SubUnits)
				{
					(_result as FightingPuzzleResult).DefenderCasualties.Add(su);
				}
				while(_defender.SubUnits.Count > 0)
				{
					_defender.RemoveSubUnit(_defender.SubUnits[0]);
				}
			}
			
			if(isAttackerDeadUnit || isDefenderDeadUnit)
			{
				Logger.Log("PuzzleGame is finished as regular end");
				
				expAttributions();
				_attacker.OnEndFight(true);
				_defender.OnEndFight(false);
				
				
				notifyPuzzleFinished();
			}
			else
			{
				
				// The move is consumed here; a turn ends only when no moves remain.
				_playingUnit.UseAvailableMoveForPuzzle();
				if(_playingUnit.AvailableMovesForPuzzle <= 0)
				{
				    _currentSwapsNumber ++;
					// Only in CPU-versus-CPU fights: after more than 300 turn ends, at the end of
					// an attacker turn the defender is wiped out so that the fight stops.
					if(_currentSwapsNumber > _SWAP_NUMBER_BEFORE_AUTO_RETREAT && AttackerIsCPU && DefenderIsCPU && _playingUnit == _attacker)
					{
					    autokillUnit(_defender);
					    expAttributions();
					    _attacker.OnEndFight(true);
					    _defender.OnEndFight(false);
					    notifyPuzzleFinished();
					}
					else
					{
					    notifyTurnEnded();
					}		
				}
				else
				{
                    // A CPU side with moves left plays immediately, so doAIMove and
                    // readyForNextTurn call each other until the turn ends or the fight finishes.
                    if((_playingUnit == _attacker && _attackerIsCPU) || (_playingUnit == _defender && _defenderIsCPU))
    				{
    					doAIMove();
    				}
				}
			}
		}
		
        /// <summary>
        /// The first call starts with the attacker; later calls refill the finishing side's moves
        /// and switch to the other side. A human side receives a hint computed at Hard difficulty.
        /// </summary>
        public override void NextTurn()
		{
			if (_playingUnit != null)
			{
				_playingUnit.ResetAvailableMovesForPuzzle();
            	_playingUnit=waitingUnit();
			}
			else
			{
            	_playingUnit=_attacker;
			}
        	
            if(!FirstStrikeDone)
			{
				doFirstStrike();
			}
			else if((_playingUnit == _attacker && _attackerIsCPU) || (_playingUnit == _defender && _defenderIsCPU))
			{
				doAIMove();
			}
			else
			{
				notifyHintMoveComputed(GetBestMove(Difficulty.Hard));
			}
        }

		/// <summary>
		/// For example, a second-cascade group of 5 reads row 1, column 4, which is 80. A fourth
		/// cascade of 5 reads the sentinel, so it returns maxPowerPoints. A hit number or token
		/// count of 0 or less returns 0.
		/// </summary>
		private int getPowerPointFromTokenCombosAsRequiredToken(int hitNumber, int tokenNumber, int maxPowerPoints)
		{
			hitNumber = (4 < hitNumber ? 4 : hitNumber) - 1;
			tokenNumber = (6 < tokenNumber ? 6 : tokenNumber) - 1;
			int p = 0;
			p = (hitNumber >= 0 ? (tokenNumber >= 0 ? _powerPointsAttributionsForRequiredToken[hitNumber, tokenNumber] : 0) : 0);
			p = (p == MAX_SUBUNIT_POWER ? maxPowerPoints : p);
			
			return p;
		}
		
		/// <summary>
		/// Groups of fewer than 3 tokens return 0; for example, a first-cascade group of 4 reads
		/// row 0, column 1, which is 10.
		/// </summary>
		private int getDefaultPowerPointFromTokenCombos(int hitNumber, int tokenNumber, int maxPowerPoints)
		{
			hitNumber = (4 < hitNumber ? 4 : hitNumber) - 1;
			tokenNumber = (6 < tokenNumber ? 6 : tokenNumber) - 3;
			int p = 0;
			p = (hitNumber >= 0 ? (tokenNumber >= 0 ? _powerPointsAttributionsForAll[hitNumber, tokenNumber] : 0) : 0);
			
			return p;
		}
		
		/// <summary>
		/// Maps 1 or fewer to 0, 2 to 10, 3 to 15, 4 to 25, and anything higher to 40.
		/// </summary>
		private int getPowerPointsBonusFromNbUnitsActivated(int nbUnitsActivated)
		{
			if(nbUnitsActivated <= 1)
			{
				return 0;
			}
			else if(nbUnitsActivated <= 2)
			{
				return 10;
			}
			else if(nbUnitsActivated <= 3)
			{
				return 15;
			}
			else if(nbUnitsActivated <= 4)
			{
				return 25;
			}
			return 40;
		}
		
		/// <summary>
		/// Moves every subunit that the unit reports as dead into the matching casualty list; a
		/// unit that is neither fighter throws.
		/// </summary>
		private void manageCasualties(Unit unit)
		{
			foreach(SubUnit su in unit.RemoveDeadSubUnits())
			{
				if(unit == _attacker)
				{
					(_result as FightingPuzzleResult).AttackerCasualties.Add(su);
				}
				else if(unit == _defender)
				{
					(_result as FightingPuzzleResult).DefenderCasualties.Add(su);
				}
				else
				{
					throw new SystemException("Inconsistent result");
				}
			}
		}
		/// <summary>
		/// Sets every subunit, and a ship's hull, to 0 hit points, then collects them as casualties
		/// in the same way as manageCasualties.
		/// </summary>
		private void autokillUnit(Unit unit)
		{
		     
		    foreach(SubUnit su in unit.SubUnits)
		    {
		        su.HitPoints = 0;
		        su.KillThisSubUnit();
		    }
		    if(unit is Ship)
		    {
		        ((Ship)unit).HitPoints = 0;
		    }
		    foreach(SubUnit su in unit.RemoveDeadSubUnits())
			{
			    if(unit == _attacker)
				{
					(_result as FightingPuzzleResult).AttackerCasualties.Add(su);
				}
				else if(unit == _defender)
				{
					(_result as FightingPuzzleResult).DefenderCasualties.Add(su);
				}
				else
				{
					throw new SystemException("Inconsistent result");
				}
			}
		}
		
		/// <summary>
		/// In a nonzero region, the retreating side loses only the subunit with the highest
		/// Desertion, with the first one winning ties, and that subunit is recorded as Deserter. In
		/// region 0 it loses all its subunits. An empty army sinks a ship and throws for any other
		/// unit.
		/// </summary>
		public void Retreat(bool retreatForAttacker)
		{
			Unit unitRetreating = retreatForAttacker ? _attacker : _defender;
			int retreatingUnitZone = retreatForAttacker ? _attackerRegion : _defenderRegion;
			List<SubUnit> retreatingUnitCasualties = retreatForAttacker ? (_result as FightingPuzzleResult).AttackerCasualties : (_result as FightingPuzzleResult).DefenderCasualties;
			if(retreatingUnitZone != 0)
			{
				if(unitRetreating.SubUnits.Count > 0)
				{
					SubUnit deserter = unitRetreating.SubUnits[0];
					foreach(SubUnit su in unitRetreating.SubUnits)
					{
						if(su.Desertion > deserter.Desertion)
						{
							deserter = su;
						}
					}
					
					unitRetreating.OnMove();
					retreatingUnitCasualties.Add(deserter);
					(_result as FightingPuzzleResult).Deserter = deserter;
					unitRetreating.RemoveSubUnit(deserter);
				}
				else
				{
					if(unitRetreating is Ship)
					{
						((Ship)unitRetreating).HitPoints = 0;
					}
					else
					{
						throw new Exception("[FightingRuleManager] retreat started with an empty army");
					}
				}
			}
			else
			{
				while(unitRetreating.SubUnits.Count > 0)
				{
					retreatingUnitCasualties.Add(unitRetreating.SubUnits[0]);
					unitRetreating.RemoveSubUnit(unitRetreating.SubUnits[0]);	
				}
			}
			expAttributions();
			_attacker.OnEndFight(true);
			_defender.OnEndFight(false);
			Logger.Log("[FightingRuleManager] puzzle is finished as retreat");
			
			RetreatAmorced();
		}


		/// <summary>
		/// The AI plays at the manager's own Difficulty, and a strike is sent straight to doStrike.
		/// </summary>
		private void doAIMove()
		{
			PuzzleState.Move move=GetBestMove(Difficulty);
			if (move is PuzzleState.StrikeMove)
			{
				doStrike();
				return;
			}
			DoMove(move);
		}

		/// <summary>
		/// Used inside simulations: it strikes whenever possible, and otherwise picks a random
		/// swap. When no swap exists it shuffles and tries again, announcing the shuffle only for
		/// the live state.
		/// </summary>
		private PuzzleState.Move getRandomMove(PuzzleState state, Unit playingUnit)
		{
			if(playingUnit.CanStrike())
			{
				return new PuzzleState.StrikeMove();
			}
			IList<PuzzleState.SwapMove> swapMoves = state.GetAllSwapMoves();
			
			if(swapMoves.Count == 0)
			{
			    state.Shuffle(); // there may be a problem with replays!
			    
				if(PuzzleShuffled != null && state == _state)
				{
					PuzzleShuffled();
				}
				
				return getRandomMove(state, playingUnit);
			}
            
			return swapMoves[RandomGenerator.Instance.Next<FightingRuleManager>(swapMoves.Count)];
		}

		/// <summary>
		/// Returns the side that is not playing; it throws if the playing unit matches neither
		/// fighter or matches both.
		/// </summary>
		private Unit waitingUnit()
		{
			Unit waitingUnit = null;
			
			if (_playingUnit == _attacker)
			{
				waitingUnit = _defender;
			}
			if(_playingUnit == _defender)
			{
				if(waitingUnit != null)
				{
					throw new SystemException("Inconsitent playing / waiting: attacker==defender ???");
				}
				waitingUnit = _attacker;
			}
			if(waitingUnit == null)
			{
				throw new SystemException("Inconsitent playing / waiting: no waiting");
			}
			return waitingUnit;
		}

		/// <summary>
		/// Searches with depth and maxDepth both 0, so only one move of the playing side is looked
		/// ahead.
		/// </summary>
		public PuzzleState.Move GetBestMove(Difficulty difficulty)
		{
			return getBestMove(difficulty, _state, _playingUnit, waitingUnit(), 0, 0).Key;
		}

		/// <summary>
		/// Scores moves from the playing side's view, negamax style: deeper levels swap the roles
		/// and negate the value. Against a ship, the first swap that moves a boat token wins
		/// outright with +infinity.
		/// </summary>
		private KeyValuePair<PuzzleState.Move, float> getBestMove(Difficulty difficulty, PuzzleState state, Unit playingUnit, Unit waitingUnit, int depth, int maxDepth)
		{
			PuzzleState.Move chosenMove = new PuzzleState.SwapMove();
			IList<PuzzleState.SwapMove> swapMoves = state.GetAllSwapMoves();
			if (swapMoves.Count == 0)
			{
                state.Shuffle(); // there may be a problem with replays!
                
				if(PuzzleShuffled != null && state == _state)
				{
					PuzzleShuffled();
				}
                swapMoves = state.GetAllSwapMoves();
			}
			if(waitingUnit is Ship)
			{
				foreach (PuzzleState.SwapMove move in swapMoves)
				{
					if(state.GetToken(move.index) == TokenType.Bateau)
					{
						return new KeyValuePair<PuzzleState.Move, float>(move, float.PositiveInfinity);
					}
				}
			}
			float value = float.NegativeInfinity;
			// A possible strike is scored on cloned units and becomes the baseline that every swap
			// must beat; without one the baseline is -infinity.
			if(playingUnit.CanStrike())
			{
				Unit clonePlaying = playingUnit.Clone();
				Unit cloneWaiting = waitingUnit.Clone();
				clonePlaying.PerformStrike(cloneWaiting);
				chosenMove = new PuzzleState.StrikeMove();
				value = evaluate(clonePlaying, cloneWaiting);
				if(depth % 2 != 0) // reverse is raising from opponents
				{
					value =- value;
				}
			}
			// Easy, and Medium half of the time, skip the search. When the baseline is below the
			// current position, they pick a random swap that moves a token wanted by a subunit or
			// active item. A move that matches several of them is listed several times, so it is
			// more likely to be picked.
			if(difficulty == PRIREREN.Enums.Difficulty.Easy || (difficulty == Difficulty.Medium && RandomGenerator.Instance.Next(2) == 0))
			{
				Logger.Log("Playing easy");
				float initialPerf = evaluate(playingUnit, waitingUnit);
				Logger.Log("initial: "+initialPerf+" - best: "+value);
				if(value < initialPerf)
				{
					IList<PuzzleState.SwapMove> matchingMoves = new List<PuzzleState.SwapMove>();
					foreach (PuzzleState.SwapMove move in swapMoves)
					{
						TokenType token = state.GetToken(move.index);
						foreach (SubUnit subUnit in playingUnit.SubUnits)
						{
                            Personnage pers = subUnit as Personnage;
							if(pers != null)
							{
                                for (int i = 0; i < pers.ItemInventory.Length / 3; i++) // exclude joker (we only need active items)
                                {
                                    if(pers.ItemInventory[i] != null && pers.ItemInventory[i].RequiredToken == token)
                                    {
                                        matchingMoves.Add(move);
                                    }
									
                                }
							}
							if(subUnit is Monster == false && subUnit.RequiredToken == token)
							{
								matchingMoves.Add(move);
							}
                            
						}
					}
					if(matchingMoves.Count != 0)
					{
						chosenMove = matchingMoves[RandomGenerator.Instance.Next(matchingMoves.Count)];
						Logger.Log("matching move: "+chosenMove);
					}
					else
					{
						chosenMove = swapMoves[RandomGenerator.Instance.Next(swapMoves.Count)];
						Logger.Log("random move: "+chosenMove);
					}
				}
				return new KeyValuePair<PuzzleState.Move, float>(chosenMove, 0);
			}
			Logger.Log("Playing hard");
			// Hard simulates every swap on clones. The replays earned are then spent on random
			// moves, and each random swap that earns replays extends the loop.
			foreach (PuzzleState.SwapMove move in swapMoves)
			{
				PuzzleState clone = state.Clone();
				Unit clonePlaying = playingUnit.Clone();
				Unit cloneWaiting = waitingUnit.Clone();
				for (int i = applyResultsToUnit(clone.DoMove(move, false), clonePlaying, cloneWaiting, false), j = 0; j < i; j++)
				{
					PuzzleState.Move random = getRandomMove(clone, clonePlaying);
					if(random is PuzzleState.StrikeMove)
					{
						clonePlaying.PerformStrike(cloneWaiting);
					}
					else if(random is PuzzleState.SwapMove && applyResultsToUnit(clone.DoMove((PuzzleState.SwapMove)random, false), clonePlaying, cloneWaiting, false) > 0)
					{
						i++;
					}
				}
				float evaluator;
				if(depth == maxDepth)
				{
					evaluator = evaluate(clonePlaying, cloneWaiting);
				}
				else
				{
					evaluator = -getBestMove(difficulty, clone, cloneWaiting, playingUnit, depth + 1, maxDepth).Value;
				}
				if(evaluator > value)
				{
					value = evaluator;
					chosenMove = move;
				}
			}
			return new KeyValuePair<PuzzleState.Move, float>(chosenMove, value);
		}
		
		/// <summary>
		/// Adds the playing side's power ratios and its hit-point ratios weighted by (1 + Cost) /
		/// 2, plus the charge of usable active items. It then subtracts the opponent's hit-point
		/// ratios weighted by (1 + Cost).
		/// </summary>
		private float evaluate(Unit playingUnit, Unit waitingUnit)
		{
			float val = 0;
			foreach (SubUnit subUnit in playingUnit.SubUnits)
			{
				val += subUnit.CurrentPowerPoints / subUnit.MaxPowerPoints;
			    val += (1+subUnit.Cost) / 2 * (subUnit.HitPoints / subUnit.MaxHitPoints);
			}
			
			Item[] it = playingUnit.GetUnitsItemList();
			if(it.Length > 0)
			{
				for (int i = 0; i < it.Length / 3; i++)
				{
					if(it[i] != null && it[i].UsableInFight)
					{
						val += it[i].CurrentPowerPoints / it[i].MaxPowerPoints;
					}
				}
			}
			
			foreach (SubUnit subUnit in waitingUnit.SubUnits)
			{
				val -= (1+subUnit.Cost) * (subUnit.HitPoints / subUnit.MaxHitPoints);
			}
			return val;
		}
        
		/// <summary>
		/// Each side's weight counts its surviving subunits and its casualties. If the defender is
		/// dead, the attacker's survivors gain experience; otherwise the defender's survivors do.
		/// </summary>
		private void expAttributions()
		{
			int attackerExp = 0;
			foreach(SubUnit subu in _attacker.SubUnits)
			{
				attackerExp += subu.GetSubUnitExperienceWeight();
			}
			foreach(SubUnit subu in (_result as FightingPuzzleResult).AttackerCasualties)
			{
				attackerExp += subu.GetSubUnitExperienceWeight();
			}
			Logger.Log("[FightingRuleManager] attackerExp: "+attackerExp);
			
			int defenderExp = 0;
			foreach(SubUnit subu in _defender.SubUnits)
			{
				defenderExp += subu.GetSubUnitExperienceWeight();
			}
			foreach(SubUnit subu in (_result as FightingPuzzleResult).DefenderCasualties)
			{
				defenderExp += subu.GetSubUnitExperienceWeight();
			}
			Logger.Log("[FightingRuleManager] defenderExp: "+defenderExp);
			
			if(_defender.IsDeadUnit)
			{
				// For example, a bonus of 1 with defenderExp 30 and attackerExp 60 gives 500. A
				// subunit with FightUseTimes 1 then gains 500 * 2 * 0.5 = 500, and one with 0 uses
				// gains 250.
				int defenderExpForWinner = attackerExp > 0 ? Convert.ToInt32(_attacker.ExpEarningBonus * defenderExp * 1000f / attackerExp) : 0;
				Logger.Log("[FightingRuleManager] 'group' XP value for attacker side: "+defenderExpForWinner+", multiplier: "+_attacker.ExpEarningBonus);
				foreach(SubUnit subu in _attacker.SubUnits)
				{
					subu.AddExp(Convert.ToInt32(defenderExpForWinner * (subu.FightUseTimes+1) * 0.5f));
				}
			}
			else
			{
				int attackerExpForWinner = defenderExp > 0 ? Convert.ToInt32(_defender.ExpEarningBonus * attackerExp * 1000f / defenderExp) : 0;
				Logger.Log("[FightingRuleManager] 'group' XP value for defender side: "+attackerExpForWinner+", multiplier: "+_defender.ExpEarningBonus);
				foreach(SubUnit subu in _defender.SubUnits)
				{
					subu.AddExp(Convert.ToInt32(attackerExpForWinner * (subu.FightUseTimes+1) * 0.5f));
				}
			}
		}
    }
}
