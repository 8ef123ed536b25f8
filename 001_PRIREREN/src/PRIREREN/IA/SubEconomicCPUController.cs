using System.Collections.Generic;

namespace PRIREREN.IA
{
	/// <summary>
    /// Class used to control all economical AI Agents
    /// </summary>
    public class SubEconomicCPUController : SubCPUController
    {
		/// <summary>
		/// My unique instance of sub CPU controller
		/// </summary>
        private static SubEconomicCPUController _instance;

		/// <summary>
		/// A dictionnary containing a city as a key and its region ID as a value
		/// </summary>
        private Dictionary<City, int> _availableCities;
    	
    	#region initialisation
		/// <summary>
		/// Constructor, the shared instance is reached through Instance
		/// </summary>
		public SubEconomicCPUController()
		{
			_availableCities = new Dictionary<City, int>();
			_subAgentsList = new List<KeyValuePair<int, AIAgent>>();
		}
		
		/// <summary>
		/// Public accessor
		/// </summary>
		public static SubEconomicCPUController Instance
		{
			get
			{
				// Created on first read; every later read returns that same object.
				_instance = _instance == null ? new SubEconomicCPUController() : _instance;
				return _instance;
			}
		}
		
		/// <summary>
		/// Method used to clear the sub agent list and the available city list in case of a reinitialisation
		/// </summary>
		public void Reset()
		{
			_availableCities.Clear();
			_subAgentsList.Clear();
		}
		#endregion
	
		#region protected methods
		/// <summary>
		/// List getter in case of necessity of use of said list
		/// </summary>
		/// <returns>List of city/RegionID</returns>
		public Dictionary<City, int> getAvailableCitiesList(BoardState boardState, bool get0LevelCities)
		{
			// The same dictionary is cleared and returned on every call, so a caller's earlier
			// result is overwritten by the next call.
			_availableCities.Clear();
			
			for(int i = 1; i <= MapInfo.Instance.RegionCount; i++)
			{
				if(boardState.OwnerForRegion(i) == boardState.CurrentPlayer && MapInfo.Instance.IsCitySite(i))
				{
					// && binds tighter than ||, so cities above level 0 are always listed and
					// level 0 cities only when get0LevelCities is true. Add throws if the same
					// City is returned for two regions.
					if(get0LevelCities && boardState.CityForRegion(i).Level == 0 || boardState.CityForRegion(i).Level > 0)
					{
						_availableCities.Add(boardState.CityForRegion(i), i);
					}
				}
			}
			
			return _availableCities;
		}
		#endregion
	
		#region IAControllerBehaviour
		/// <summary>
		/// Proceed the main idea launch process following these instructions :
		/// -> current available cities assessment
		/// -> if the city has recruitable units then launch a recruit idea process
		/// -> constructible buildings assessment
		/// </summary>
		/// <param name="boardRulesManager">BoardRulesManager object allowing us to acces current board state infos</param>
		public void Proceed(BoardRulesManager boardRulesManager)
		{
			Player currentPlayer = boardRulesManager.BoardState.CurrentPlayer;
			
            // The return value is not needed here; the call refills _availableCities, which the
            // loop below reads.
            getAvailableCitiesList(boardRulesManager.BoardState, true);
			
			// clearing current IA Agent list
			_subAgentsList.Clear();
			
			// each city have an AI Agent which have to apply these instructions : 
			for(int i = 1; i <= MapInfo.Instance.RegionCount; i++)
			{
				if(MapInfo.Instance.IsCitySite(i) && _availableCities.ContainsKey(boardRulesManager.GetCityForRegion(i)))
				{
					City currentCity = boardRulesManager.GetCityForRegion(i);
					
					// instructions :
					// -> if the city has recruitable units then launch a recruit idea process according to the player tendance
					if(currentCity.GetRecruitableUnits().Count > 0)
					{
						// When defense beats fighting, the larger of expansion and defense is
						// used, otherwise fighting. For example, defense 5, fighting 3 and
						// expansion 7 give 7, while defense 2 and fighting 3 give 3.
						addIAAgent(i, new AIRecruitAgent(i, i, false, currentPlayer, 
							currentPlayer.IA_Defense_Tendance > currentPlayer.IA_Fighting_Tendance ? 
								currentPlayer.IA_Expansion_Tendance > currentPlayer.IA_Defense_Tendance ?
									currentPlayer.IA_Expansion_Tendance : currentPlayer.IA_Defense_Tendance
								: currentPlayer.IA_Fighting_Tendance));
					}
					
					// -> if the city is of ship type, it launches a "recruit ship" idea process according to the player tendance
					if(currentCity.CanRecruitShip())
					{
						addIAAgent(i, new AIRecruitAgent(i, i, true, currentPlayer, 
							currentPlayer.IA_Defense_Tendance > currentPlayer.IA_Fighting_Tendance ? 
								currentPlayer.IA_Expansion_Tendance > currentPlayer.IA_Defense_Tendance ?
									currentPlayer.IA_Expansion_Tendance : currentPlayer.IA_Defense_Tendance
								: currentPlayer.IA_Fighting_Tendance));
					}
					
					// -> if the city is a level 0 city, it will start to build a level one city
					if(currentCity.Level == 0)
					{
						addIAAgent(i, new AICityBuilderAgent(i, currentPlayer, currentPlayer.IA_Expansion_Tendance));
					}
					// -> otherwise it launches uprgrade ideas and defense ones
					else
					{
						// Uses the larger of defense and fighting; a tie gives fighting.
						addIAAgent(i,new AICityUpgradeAgent(i, currentPlayer, 
							currentPlayer.IA_Defense_Tendance > currentPlayer.IA_Fighting_Tendance ?
								currentPlayer.IA_Defense_Tendance : currentPlayer.IA_Fighting_Tendance));
						
						addIAAgent(i,new AICityDefenseBuilderAgent(i, currentPlayer, currentPlayer.IA_Defense_Tendance));
					}
				}
				else if(MapInfo.Instance.GetVDLMRegionForCivilization(currentPlayer.Civilization) == i
					&& boardRulesManager.BoardState.OwnerForRegion(i) == currentPlayer)
				{
					// A region that is not an available city but is this civilization's own VDLM
					// region gets a general recruit agent.
					addIAAgent(MapInfo.Instance.GetVDLMRegionForCivilization(currentPlayer.Civilization),
						new AIGeneralRecruitAgent(MapInfo.Instance.GetVDLMRegionForCivilization(currentPlayer.Civilization), currentPlayer, currentPlayer.IA_Fighting_Tendance));
				}
			}
			
			// launch IA process
			List<KeyValuePair<int, AIAgent>> toDestroy = new List<KeyValuePair<int, AIAgent>>();
			
			// Agents run in region order, and within a region in the order they were added.
			// Removal waits for toDestroy because changing the list inside foreach would throw.
			foreach(KeyValuePair<int, AIAgent> agent in _subAgentsList)
			{
				// LaunchProcess runs only for the current player's agents. Agents returning false
				// stay listed until the next Proceed clears the list.
				if(boardRulesManager.BoardState.CurrentPlayer == agent.Value.AllegedPlayer
					&& agent.Value.LaunchProcess(boardRulesManager))
				{
					toDestroy.Add(new KeyValuePair<int, AIAgent>(agent.Key, agent.Value));
				}
			}
			
			// destroying treated sub agents
			foreach(KeyValuePair<int, AIAgent> destroyer in toDestroy)
			{
				_subAgentsList.Remove(destroyer);
			}
			toDestroy.Clear();
		}
		#endregion
    }
}
