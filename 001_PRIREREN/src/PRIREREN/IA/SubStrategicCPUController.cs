using System;
using System.Collections.Generic;

namespace PRIREREN.IA
{
	/// <summary>
    /// Class describing a strategic sub CPU controller object
    /// </summary>
    public class SubStrategicCPUController : SubCPUController 
    {	
    	#region informationMapDatas
    	/// <summary>
    	/// Represents datas of an information map exceptionnaly using the Enums.CivilizationType as a key (for staking the information values).
    	/// We can notice that there are two different kinds of values : influenceValue and influatingUnitsNumber.
    	/// influenceValue: value determining the gains or losses in points of influence linked to the arrival of this unit in this region.
    	/// influatingUnitsNumber: Integer representing the number of units having an influence on the region. Influence means for influenceValue to be different from 0.
    	/// </summary>
    	public class influenceDatas
		{
			private float _influenceValue;
			private int _influatingUnitsNumber;
			
			public influenceDatas(float influenceValue, int influatingUnitsNumber)
			{
				_influenceValue = influenceValue;
				_influatingUnitsNumber = influatingUnitsNumber;
			}
			
			public float InfluenceValue
			{
				get { return _influenceValue; }
				set { _influenceValue = value; }
			}
			
			public int InfluatingUnitsNumber
			{
				get { return _influatingUnitsNumber; }
				set { _influatingUnitsNumber = value; }
			}
		}
		#endregion
		/// <summary>
		/// Integer representing the maximum distance (in regions number) of influence of a unit around it.
		/// Allow us to easily manage interpolation throughout that distance (the influence is computed with the help of the unit movement point of the unit
		/// and the distance between the unit and the computed region).
		/// Set to 1 by default
		/// </summary>
    	private const int _INFLUENCE_MAP_RANGE_SCALE_FACTOR = 1;
    	
    	/// <summary>
    	/// Bool giving the authorization of agents to erase sub agents to create a high priority one.
    	/// Set to true by default
    	/// </summary>
    	private const bool _AGENT_SUPERPOSITION_AUTHORIZATION = true;
		
		/// <summary>
		/// My unique instance of sub CPU controller
		/// </summary>
        private static SubStrategicCPUController _instance;
		
		/// <summary>
    	/// Current extended strategic influence map dictionnary consisting of :
    	/// CivilizationType enums as a key
    	/// Informations datas as the value
    	/// </summary>
		private Dictionary<Enums.CivilizationType, List<influenceDatas>> _extendedStrategicInfluenceMap;
		
		#region initialisation
		/// <summary>
		/// Constructor, the shared instance is reached through Instance
		/// </summary>
		public SubStrategicCPUController()
		{
			 _extendedStrategicInfluenceMap = new Dictionary<Enums.CivilizationType, List<influenceDatas>>();
			_subAgentsList = new List<KeyValuePair<int, AIAgent>>();
		}
		
		/// <summary>
		/// Public accessor
		/// </summary>
		public static SubStrategicCPUController Instance
		{
			get
			{
				// The instance is created on first access. The public constructor can still build
				// separate instances that Instance never returns.
				_instance = _instance == null ? new SubStrategicCPUController() : _instance;
				return _instance;
			}
		}
		
		/// <summary>
		/// Method used to clear the sub agent list and the influence map in case of a reinitialisation
		/// </summary>
		public void Reset()
		{
			// This drops the agents and every civilization table. The next InfluenceMapCalculation
			// rebuilds the tables.
			_extendedStrategicInfluenceMap.Clear();
			_subAgentsList.Clear();
		}
		#endregion
		
		#region IAControllerBehaviour
		/// <summary>
		/// Method used to report to the sub controller such calculation needed by it :
		/// -> influence map and player tendance assessment
		/// -> launching <<determine battlefronts>> idea
		/// -> city defense assessment with availables military units togo
		/// </summary>
		/// <param name="boardRulesManager">BoardRulesManager object allowing us to acces current board state infos</param>
		public void Rapport(BoardRulesManager boardRulesManager)
		{
			// The influence map must be rebuilt first, because the two steps after it read it. The
			// tendencies are updated before the agents are created because each agent is given a
			// tendency value when it is built.
			InfluenceMapCalculation(boardRulesManager, true);
			
			playerTendanceVariations(boardRulesManager);
			
			// global strategic assessment and window adjustment to ensure that the player must expand its structures or units regarding to risks
			determineBattlefronts(boardRulesManager);
			
			// This must run after determineBattlefronts, which clears the agent list and would
			// otherwise remove these city defense agents.
			cityMilitariesSupplies(boardRulesManager);
		}
		
		/// <summary>
		/// Launches the sub idea agents prepared during the report, then clears them
		/// </summary>
		/// <param name="boardRulesManager">BoardRulesManager object allowing us to acces current board state infos</param>
		public void Proceed(BoardRulesManager boardRulesManager)
		{			
			// launch IA process
			List<KeyValuePair<int, AIAgent>> toDestroy = new List<KeyValuePair<int, AIAgent>>();
			
			// Only agents of the player now playing are launched. The whole list is emptied
			// afterwards whether the launch succeeded or not, so the next Rapport starts from
			// nothing.
			foreach(KeyValuePair<int, AIAgent> agent in _subAgentsList)
			{
				// The && stops evaluation early, so LaunchProcess is never called on an agent that
				// belongs to another player.
				if(boardRulesManager.BoardState.CurrentPlayer == agent.Value.AllegedPlayer
					&& agent.Value.LaunchProcess(boardRulesManager))
				{
					toDestroy.Add(new KeyValuePair<int, AIAgent>(agent.Key, agent.Value));
				}
			}

			_subAgentsList.Clear();
		}
		
		/// <summary>
		/// Private method in charge of determining the battlefronts
		/// </summary>
		/// <param name="boardRulesManager"> Current RulesManager </param>
		private void determineBattlefronts(BoardRulesManager boardRulesManager)
		{
			// clearing current IA Agent list
			_subAgentsList.Clear();
			
			Player currentPlayer = boardRulesManager.BoardState.CurrentPlayer;
			
			// Region IDs run from 1 to RegionCount inclusive, matching the 1-based influence
			// tables.
			for(int i = 1; i <= MapInfo.Instance.RegionCount; i++)
			{
				Player ownerOfCurrentRegion = boardRulesManager.BoardState.OwnerForRegion(i);
				
				// A result of exactly 0, including a region that no civilization influences at
				// all, is handled as the current player's side.
				if(GetCurrentPlayerInfluenceValueForRegion(i, boardRulesManager) >= 0) // if the player has more influence than everyone else then we assume the region as theirs
				{
					if(ownerOfCurrentRegion == null) // no player have taken control of the region
					{
						if(boardRulesManager.BoardState.UnitForRegion(i) != null && boardRulesManager.BoardState.UnitForRegion(i).Civilization != currentPlayer.Civilization)
						{
							if(MapInfo.Instance.IsSea(i))
							{
								addIAAgent(i, new AISeaAssaultAgent(i, currentPlayer, currentPlayer.IA_Fighting_Tendance));
							}
							else
							{
								addIAAgent(i, new AIAssaultAgent(i, currentPlayer, currentPlayer.IA_Fighting_Tendance));
							}
						}
						else if(boardRulesManager.BoardState.UnitForRegion(i) == null && !MapInfo.Instance.IsSea(i))
						{
							addIAAgent(i, new AITerritoryExtentionAgent(i, currentPlayer, currentPlayer.IA_Expansion_Tendance));
						}
						
					}
					else if(ownerOfCurrentRegion != null && ownerOfCurrentRegion != currentPlayer)
					{
						if(boardRulesManager.BoardState.UnitForRegion(i) != null)
						{
							// the priority is to napalm the enemies living
							addIAAgent(i, new AIAssaultAgent(i, currentPlayer, currentPlayer.IA_Fighting_Tendance));
						}
						else
						{
							// then we initialize an extention idea
							addIAAgent(i, new AITerritoryExtentionAgent(i, currentPlayer, currentPlayer.IA_Expansion_Tendance));
						}
					}
				}
				
				else
				// someone else have more influence than the current player
				{
					if(ownerOfCurrentRegion == currentPlayer)
					{
						// The false flag separates this region defense from the city defense
						// agents built in cityMilitariesSupplies, which pass true.
						addIAAgent(i, new AIDefenseAgent(i, false, currentPlayer, currentPlayer.IA_Defense_Tendance));
					}
					
					else if(ownerOfCurrentRegion == null)
					{
						if(!MapInfo.Instance.IsSea(i))
						{
							if(boardRulesManager.BoardState.UnitForRegion(i) != null)
							{
								// the priority is to napalm the enemies living
								addIAAgent(i, new AIAssaultAgent(i, currentPlayer, currentPlayer.IA_Expansion_Tendance));
							}
							else
							{
								// then we initialize an extention idea
								addIAAgent(i, new AITerritoryExtentionAgent(i, currentPlayer, currentPlayer.IA_Expansion_Tendance));
							}
						}
						else
						{
							// An unowned sea region with no unit in it gets no agent from this
							// branch.
							if(boardRulesManager.BoardState.UnitForRegion(i) != null)
							{
								addIAAgent(i, new AISeaAssaultAgent(i, currentPlayer, currentPlayer.IA_Fighting_Tendance));
							}
						}
					}
					
					else if(ownerOfCurrentRegion != currentPlayer)
					{
						if(boardRulesManager.BoardState.UnitForRegion(i) != null)
						{
							// the priority is to napalm the enemies living
							addIAAgent(i, new AIAssaultAgent(i, currentPlayer, currentPlayer.IA_Fighting_Tendance));
						}
						else
						{
							// then we initialize an extention idea
							addIAAgent(i, new AITerritoryExtentionAgent(i, currentPlayer, currentPlayer.IA_Expansion_Tendance));
						}
					}
				}
				
				// This test runs for every region whatever the influence result was. So every sea
				// region that touches land also gets a ship reuse agent, weighted by the larger of
				// the two tendencies.
				if(MapInfo.Instance.IsSea(i))
				{
					if(MapInfo.Instance.GetNeighbours(i).Exists(region => !MapInfo.Instance.IsSea(region)))
					{
						addIAAgent(i, new AIShipsReuseAgent(i, currentPlayer, Math.Max(currentPlayer.IA_Expansion_Tendance, currentPlayer.IA_Fighting_Tendance)));
					}
				}
			}
		}
		#endregion
		
		#region influence map methods
		/// <summary>
		/// Builds the list of regions reachable by a unit from a given region, recursively through the neighbours it can move to
		/// </summary>
		/// <param name="boardRulesManager">BoardRulesManager object allowing us to acces current board state infos</param>
		/// <param name="currentlyTreatedUnit">Unit whose moves are checked</param>
		/// <param name="recursivityLevel">Remaining depth of the recursion</param>
		/// <param name="regionID">Starting region</param>
		/// <returns>List of the reached regions, the starting region included</returns>
		private List<int> getNeighboursInfluenceRecursiveExtensionList(BoardRulesManager boardRulesManager, Unit currentlyTreatedUnit, int recursivityLevel, int regionID)
		{
			// There is no visited set. A region reached by several paths appears once per path, so
			// the list can hold duplicates and grows with the neighbour count raised to
			// recursivityLevel.
			List<int> regionExtension = new List<int>();
			
			regionExtension.Add(regionID);

			if(recursivityLevel > 0)
			{
				List<int> neighbours = MapInfo.Instance.GetNeighbours(regionID);
				
				foreach(int neighbour in neighbours)
				{
					// Each move is tested from the unit's region on the board, not from the
					// regionID the recursion has reached.
					if(boardRulesManager.CanMoveUnitToRegion(currentlyTreatedUnit, boardRulesManager.GetRegionForUnit(currentlyTreatedUnit), neighbour))
					{
						regionExtension.AddRange(getNeighboursInfluenceRecursiveExtensionList(boardRulesManager, currentlyTreatedUnit, recursivityLevel - 1, neighbour));
					}
				}
			}
			
			return regionExtension;
		}
		
		/// <summary>
		/// Setter function for the map of influence of the AI from each civilization perspective
		/// </summary>
		/// <param name="boardRulesManager">BoardRulesManager object allowing us to acces current board state infos</param>
		/// <param name="usePathfindingInsteadOfDistance">If true, the reach of a unit is computed by pathfinding, otherwise by distance</param>
		public void InfluenceMapCalculation(BoardRulesManager boardRulesManager, bool usePathfindingInsteadOfDistance)
		{
			// The map is rebuilt from nothing on every call. Values from the previous call never
			// carry over.
			_extendedStrategicInfluenceMap.Clear();
			
			List<Enums.CivilizationType> civilizationsList = new List<Enums.CivilizationType>();
			// Barbare and Monster always get a table, even when no player plays them.
			civilizationsList.Add(Enums.CivilizationType.Barbare);
			civilizationsList.Add(Enums.CivilizationType.Monster);
			
			foreach(Player player in boardRulesManager.BoardState.Players)
			{
				if(boardRulesManager.BoardState.IsPlayingCivilization(player.Civilization))
				{
					civilizationsList.Add(player.Civilization);
				}
			}
			
			foreach(Enums.CivilizationType civilizationType in civilizationsList)
			{
				// This guard keeps a civilization that appears twice in civilizationsList from
				// being added twice, which would make Dictionary.Add throw.
				if(!_extendedStrategicInfluenceMap.ContainsKey(civilizationType))
				{
					_extendedStrategicInfluenceMap.Add(civilizationType, new List<influenceDatas>());
					
					// Index 0 is a placeholder, so region IDs can index the list directly.
					_extendedStrategicInfluenceMap[civilizationType].Add(new influenceDatas(0.0f, 0)); // adding a index to the dictionnary's values has it is desireable to have a 1 index structure
					
					for(int i = 1; i <= (MapInfo.Instance.RegionCount); i++)
					{
						_extendedStrategicInfluenceMap[civilizationType].Add(new influenceDatas(0.0f, 0));
					}

					// One placeholder plus RegionCount entries must total 81. Any map whose
					// RegionCount is not 80 throws here.
					if(_extendedStrategicInfluenceMap[civilizationType].Count != 81)
					{
						throw new Exception("[SubStrategicCPUController] unknown error during influence map calculation");
					}
				}
			}
			
			// for each unit
			foreach(Unit unit in boardRulesManager.BoardState.Units)
			{
				// A ship's reach starts at its own points. Each subunit aboard adds the ship's
				// points to its own: a ship with 3 points carrying a subunit with 2 reaches 5.
				int maxSubUnitsMovementPts = (unit is Ship) ? (unit as Ship).MovementPoints : 0;
				
				foreach(SubUnit subUnit in unit.SubUnits)
				{
					// (unit as Ship is Ship) is true exactly when unit is a Ship.
					int newMaxSubUnitsMovementPts = ((unit as Ship is Ship) ? subUnit.MovementPoints + (unit as Ship).MovementPoints : subUnit.MovementPoints);
					
					maxSubUnitsMovementPts = maxSubUnitsMovementPts > newMaxSubUnitsMovementPts ? maxSubUnitsMovementPts : newMaxSubUnitsMovementPts;
				}

				for(int j = 1; j <= (MapInfo.Instance.RegionCount); j++)
				{
					// Each unit writes only into the table of its own civilization. Every unit's
					// civilization must therefore be Barbare, Monster or a playing civilization,
					// or the indexing below throws KeyNotFoundException.
					int distanceFromUnitToRegion = MapInfo.Instance.GetDistanceFromRegionToRegion(boardRulesManager.BoardState.RegionForUnit(unit), j);
					/* we ignore regions too far for calculation bench save */
					if(distanceFromUnitToRegion <= (maxSubUnitsMovementPts * _INFLUENCE_MAP_RANGE_SCALE_FACTOR))
					{
						// for each subunit
						foreach(SubUnit subUnit in unit.SubUnits)
						{
							// On a ship, each subunit is tested with its own points plus 1, not
							// plus the ship's full points as in the reach bound above.
							int testedMovementPoints = ((unit as Ship is Ship) ? subUnit.MovementPoints + 1 /* ship count for a size 2 unit because of the boarding process */ : subUnit.MovementPoints);
							
							float regionInterpolatedInfluenceValue = 0.0f;
							
							/* if the region is the region where the unit is : max influence, this because the influence map strongly depends from the current player position's */
							if(distanceFromUnitToRegion == 0)
							{
								// A unit's own region always gets 1.0, whatever its movement
								// points.
								regionInterpolatedInfluenceValue = 1.0f;
							}
							else
							{
								/* if the unit has no movement point */
								if(testedMovementPoints <= 0)
								{
									regionInterpolatedInfluenceValue = 0.0f;
								}
								else
								{
									if(!usePathfindingInsteadOfDistance)
									{
										/* using distance for map calculation */
										if(distanceFromUnitToRegion <= (testedMovementPoints * _INFLUENCE_MAP_RANGE_SCALE_FACTOR))
										{
											// With 2 movement points, distance 1 gives 2/3 and
											// distance 2 gives 1/3.
											regionInterpolatedInfluenceValue = getInfluenceLinearInterpolation(distanceFromUnitToRegion, testedMovementPoints);
										}
										else
										{
											regionInterpolatedInfluenceValue = 0.0f;
										}	
									}
									else
									{
										// The pathfinder is asked with growing ranges, starting at
										// 0. A result of 0 means no path at that range, and the
										// first range that succeeds is used as the distance.
										int curentMaxRange = testedMovementPoints * _INFLUENCE_MAP_RANGE_SCALE_FACTOR;
										int currentRange = 0;
										int checker = 0;
										
										Unit tmpUnit = null;
										
										if(unit is Ship)
										{
											// The temporary unit holds only this subunit, so the
											// path is judged on that subunit's movement alone.
											tmpUnit = new Ship(unit.Label, unit.Civilization);
										}
										else
										{
											tmpUnit = new Army(unit.Label, unit.Civilization);
										}

										tmpUnit.AddSubUnit(subUnit);
										
										do
										{
											checker = UnitPathfinder.Instance.GetNextRegion(tmpUnit, boardRulesManager.BoardState, boardRulesManager.GetRegionForUnit(unit), j, currentRange);
											
											if(checker == 0)
											{
												currentRange++;
											}
										}while(checker == 0 && currentRange <= curentMaxRange);
										
										if(checker != 0)
										{
											regionInterpolatedInfluenceValue = getInfluenceLinearInterpolation(currentRange, testedMovementPoints);
										}
										else
										{
											regionInterpolatedInfluenceValue = 0.0f;
										}
									}
								}
							}
							
							// only save the max influence value as we do not need precision here
							if(regionInterpolatedInfluenceValue > _extendedStrategicInfluenceMap[unit.Civilization][j].InfluenceValue)
							{
								_extendedStrategicInfluenceMap[unit.Civilization][j].InfluenceValue = regionInterpolatedInfluenceValue;
							}
						}
						
						// if the unit is a ship, we handle it with more option : boarding a ground unit or using the ship to get to more regions
						if(unit is Ship)
						{
							// The ship is also tested empty, with the movement points of a newly
							// built ship.
							Ship tmpShip = new Ship(unit.Label, unit.Civilization);
							
							float regionInterpolatedInfluenceValue = 0.0f;
							
							/* if the region is the region where the ship is : max influence, this because the influence map strongly depends from the current player position's */
							if(distanceFromUnitToRegion == 0)
							{
								regionInterpolatedInfluenceValue = 1.0f;
							}
							else
							{
								int testedMovementPoints = tmpShip.MovementPoints * _INFLUENCE_MAP_RANGE_SCALE_FACTOR;
								
								/* if the unit has no movement point */
								if(testedMovementPoints <= 0)
								{
									regionInterpolatedInfluenceValue = 0.0f;
								}
								else
								{
									if(!usePathfindingInsteadOfDistance)
									{
										/* using distance for map calculation */
										regionInterpolatedInfluenceValue = getInfluenceLinearInterpolation(distanceFromUnitToRegion, tmpShip.MovementPoints);
									}
									else
									{
										int curentMaxRange = tmpShip.MovementPoints * _INFLUENCE_MAP_RANGE_SCALE_FACTOR;
										int currentRange = 0;
										int checker = 0;
										
										do
										{
											checker = UnitPathfinder.Instance.GetNextRegion(tmpShip, boardRulesManager.BoardState, boardRulesManager.GetRegionForUnit(unit), j, currentRange);
											
											if(checker == 0)
											{
												currentRange++;
											}
										}while(checker == 0 && currentRange <= curentMaxRange);
										
										if(checker != 0)
										{
											regionInterpolatedInfluenceValue = getInfluenceLinearInterpolation(currentRange, tmpShip.MovementPoints);
										}
										else
										{
											regionInterpolatedInfluenceValue = 0.0f;
										}
									}
								}
							}
							
							// only save the max influence value as we do not need precision here
							if(regionInterpolatedInfluenceValue > _extendedStrategicInfluenceMap[unit.Civilization][j].InfluenceValue)
							{
								_extendedStrategicInfluenceMap[unit.Civilization][j].InfluenceValue = regionInterpolatedInfluenceValue;
							}
						}
						
						// increment the informed influenced units number
						if(_extendedStrategicInfluenceMap[unit.Civilization][j].InfluenceValue > 0.0f)
						{
							_extendedStrategicInfluenceMap[unit.Civilization][j].InfluatingUnitsNumber += 1; 
						}
					}
				}
			}
		}

		/// <summary>
		/// Machematical operation allowing us to dertermine the quantity of influence of that a given unit (having the movement poiunts given as a parameter)
		/// must have on a certain distance
		/// </summary>
		/// <param name="currentDistanceFromUnitToRegion">Parameter giving and computing maximal influence given we are at 0 distance from the unit</param>
		/// <param name="testedMovementPoints">Parameter giving the movement point of the unit</param>
		/// <returns>Result of formula : 1/(1 + testedMovementPoints * RANGE_SCALE_FACTOR) * (1 + testedMovementPoints * RANGE_SCALE_FACTOR - (0 + currentDistanceFromUnitToRegion)) </returns>
		private float getInfluenceLinearInterpolation(int currentDistanceFromUnitToRegion, int testedMovementPoints)
		{
			// The formula is (1 + m - d) / (1 + m): distance 0 gives 1, and with m = 3 distance 2
			// gives 0.5. It falls below 0 when d exceeds m + 1.
			return ((1.0f/(1.0f+(float)testedMovementPoints*_INFLUENCE_MAP_RANGE_SCALE_FACTOR))*((float)(1+testedMovementPoints*_INFLUENCE_MAP_RANGE_SCALE_FACTOR) - (float)(0+currentDistanceFromUnitToRegion)));
		}
		
		/// <summary>
		/// Get the influence value for the current player (from influence map concept)
		/// </summary>
		/// <param name="regionID">Target region</param>
		/// <param name="boardRulesManager">BoardState object allowing us to acces current board state infos</param>
		/// <returns>
		/// Float representing current player civilization's influence and the other civs influence calculated
		/// </returns>
		/// <remarks>
		/// return is exctly 0.0f if not battlefront, 
		/// return > 0.0f if the player have more influence point than anyone else (so it can have this region as owned),
		/// return < 0.0f if someone else benifit more influence points than the player
		/// </remarks>
		public float GetCurrentPlayerInfluenceValueForRegion(int regionID, BoardRulesManager boardRulesManager)
		{
			// The current civilization's value is added and every other table is subtracted. Own
			// 0.5 against Barbare 0.3 and Monster 0.4 gives -0.2. A current civilization with no
			// table can only get 0 or less.
			float currentCivilizationInfluence = 0.0f;
			
			foreach(KeyValuePair<Enums.CivilizationType, List<influenceDatas>> kvp in _extendedStrategicInfluenceMap)
			{
				if(kvp.Key == boardRulesManager.GetCurrentPlayer().Civilization)
				{
					// regionID must be between 1 and RegionCount, the range the tables cover.
					// Index 0 is the placeholder.
					currentCivilizationInfluence += kvp.Value[regionID].InfluenceValue;
				}
				else
				{
					currentCivilizationInfluence -= kvp.Value[regionID].InfluenceValue;
				}
			}
			
			return currentCivilizationInfluence;
		}
		
		/// <summary>
		/// Give first datas for battlefront determination : a dictionnary containing all the informed influence percivilizations
		/// </summary>
		/// <param name="regionID">Target region</param>
		/// <param name="boardRulesManager">BoardState object allowing us to acces current board state infos</param>
		/// <returns>
		/// Returns a dictionnary describing the influence for each civilization as the key of the value KeyValuePair<float, int>  
		/// being respectively the influence value and the influant Units Number of the civilization
		/// </returns>
		public Dictionary<Enums.CivilizationType, KeyValuePair<float, int>> GetInfluenceValueForCivilizations(int regionID, BoardRulesManager boardRulesManager)
		{
			// Every civilization in the map is included, even those whose value is 0.
			Dictionary<Enums.CivilizationType, KeyValuePair<float, int>> NonNullInfluencingCivilization = new Dictionary<Enums.CivilizationType, KeyValuePair<float, int>>();
			
			foreach(KeyValuePair<Enums.CivilizationType, List<influenceDatas>> kvp in _extendedStrategicInfluenceMap)
			{
				NonNullInfluencingCivilization.Add(kvp.Key, new KeyValuePair<float, int>(kvp.Value[regionID].InfluenceValue, kvp.Value[regionID].InfluatingUnitsNumber));
			}

			return NonNullInfluencingCivilization;
		}
		
		/// <summary>
		/// Getter for the total enemy influencing units in a given region
		/// </summary>
		/// <param name="regionID">Target region</param>
		/// <param name="boardRulesManager">BoardState object allowing us to acces current board state infos</param>
		/// <returns>
		/// Integer representing the total number of enemies influencing units.
		/// </returns>
		public int GetThreateningUnitsNumberForRegion(int regionID, BoardRulesManager boardRulesManager)
		{
			int enemyUnitsNumber = 0;
			
			foreach(KeyValuePair<Enums.CivilizationType, List<influenceDatas>> kvp in _extendedStrategicInfluenceMap)
			{
				// This counts units of every other table, Barbare and Monster included, so one
				// unit can count in several regions.
				if(kvp.Key != boardRulesManager.GetCurrentPlayer().Civilization)
				{
					enemyUnitsNumber += kvp.Value[regionID].InfluatingUnitsNumber;
				}
			}
			
			return enemyUnitsNumber;
		}
		#endregion
		
		#region extra methods
		/// <summary>
		/// Kind of supply method : launches a defense idea for every city of level 1 or more owned by the current player
		/// </summary>
		/// <param name="boardRulesManager">BoardState object allowing us to acces current board state infos</param>
		private void cityMilitariesSupplies(BoardRulesManager boardRulesManager)
		{
			// The Value of each pair is used as the region ID and as the agent key.
			Dictionary<City, int> citiesList = SubEconomicCPUController.Instance.getAvailableCitiesList(boardRulesManager.BoardState, false);
			
			foreach(KeyValuePair<City, int> KVPCities in citiesList)
			{
				addIAAgent(KVPCities.Value, new AIDefenseAgent(KVPCities.Value, true, boardRulesManager.BoardState.CurrentPlayer, boardRulesManager.BoardState.CurrentPlayer.IA_Defense_Tendance));
			}
		}

		/// <summary>
		/// Method computing a ratio of vulnerability for cities and regions to ajust cpu behaviour
		/// </summary>
		/// <param name="boardRulesManager">BoardRulesManager object allowing us to acces current board state infos</param>
		private void playerTendanceVariations(BoardRulesManager boardRulesManager)
		{
			int battlefrontSites = 0;
			int currentRegionsNumber = 0;
			int cities = 0;
			bool currentCapital = false;
			
			List<int> currentPlayerRegions = boardRulesManager.GetCurrentOwnedRegions();
			
			foreach(int regionToCheck in currentPlayerRegions)
			{
				// CityForRegion is only queried on city sites, because && stops evaluation early.
				if(MapInfo.Instance.IsCitySite(regionToCheck) && boardRulesManager.BoardState.CityForRegion(regionToCheck).Level > 0)
				{
					cities++;
					
					bool someoneElseInfluated = false;
					
					foreach(KeyValuePair<Enums.CivilizationType, KeyValuePair<float, int>> kvp in GetInfluenceValueForCivilizations(regionToCheck, boardRulesManager))
					{
						if(kvp.Value.Key != 0.0f && kvp.Key != boardRulesManager.GetCurrentPlayer().Civilization)
						{
							someoneElseInfluated = true;
							
							// Any outside influence on the current player's own capital forces the
							// defense tendency to 1.0 below.
							if(boardRulesManager.GetCapitalForCivilization(boardRulesManager.GetCurrentPlayer().Civilization) == regionToCheck)
							{
								currentCapital = true;
							}
						}
					}
					
					if(someoneElseInfluated)
					{
						battlefrontSites++;
					}
				}
				else
				{
					bool someoneElseInfluated = false;
					
					foreach(KeyValuePair<Enums.CivilizationType, KeyValuePair<float, int>> kvp in GetInfluenceValueForCivilizations(regionToCheck, boardRulesManager))
					{
						if(kvp.Value.Key != 0.0f && kvp.Key != boardRulesManager.GetCurrentPlayer().Civilization)
						{
							someoneElseInfluated = true;
						}
					}
					
					if(someoneElseInfluated)
					{
						currentRegionsNumber++;
					}
				}
			}
			
			// A divisor of 1 when the count is 0 avoids division by zero; the ratio is then 0.
			float regionsCount = currentPlayerRegions.Count > 0 ? Convert.ToSingle(currentPlayerRegions.Count) : 1.0f;
			float citiesCount = cities > 0 ? Convert.ToSingle(cities) : 1.0f;
			
			if(!currentCapital)
			{
				// The region ratio divides threatened non-city regions by all owned regions,
				// cities included. With 10 regions of which 3 non-city ones are threatened, and 1
				// of 2 cities threatened, the result is (0.3 + 0.5) / 2 = 0.4.
				boardRulesManager.GetCurrentPlayer().IA_Defense_Tendance = 
					((Convert.ToSingle(currentRegionsNumber)/regionsCount + Convert.ToSingle(battlefrontSites)/citiesCount) / 2.0f);
			}
			else
			{
				boardRulesManager.GetCurrentPlayer().IA_Defense_Tendance = 1.0f;
			}
			
			int playerUnits = 0;
			
			foreach(int regionToCheck in currentPlayerRegions)
			{
				// Only the current player's units standing in its own regions are counted.
				if(boardRulesManager.GetUnitForRegion(regionToCheck) != null && boardRulesManager.GetUnitForRegion(regionToCheck).Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
				{
					playerUnits += boardRulesManager.GetUnitForRegion(regionToCheck).SubUnits.Count;
				}
			}
			
			// Expansion shrinks as defense grows. It becomes 0 when the defense tendency is 1.0.
			boardRulesManager.GetCurrentPlayer().IA_Expansion_Tendance = (1.0f - boardRulesManager.GetCurrentPlayer().IA_Defense_Tendance) * 
				(Convert.ToSingle(playerUnits)/regionsCount/Convert.ToSingle(Unit.MAX_SUBUNITS));
		}
		#endregion
    }
}
