/*
 * Holds the live state of a match: which unit stands in which region, who owns each land region,
 * cities created on demand for city sites, one VDLM per VDLM region, visited search locations, a
 * fixed player order with an enabled flag per player, and a lost-fight flag per civilization.
 * Units enter, move and leave through AddUnit, MoveUnitToRegion and RemoveUnit, which update
 * region ownership through UpdateOwner and raise the board events for listeners. NextTurn moves to
 * the next enabled player and counts full turns, and CurrentDay is derived from that count. The
 * events are not serialized, so a loaded board has no subscribers until listeners attach again.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN
{
	// Main class, represents the board during a game
	[Serializable]
	public class BoardState
	{
		//Current day arithmetic
		private const int MAX_DAYS = 17;
		/// <summary>
		/// Starts at 1 and grows only when NextTurn wraps around the player order, or through
		/// DebugAddTurn.
		/// </summary>
		private int _currentTurn = 1;
		/// <summary>
		/// Index into _players of the player whose turn it is; NextTurn and EjectPlayer keep it on
		/// an enabled entry.
		/// </summary>
		private int _currentPlayerListPosition;
		/// <summary>
		/// Random offset in 0..16, drawn once when the board is created and saved with it, so games
		/// start on different days of the 17-day cycle.
		/// </summary>
		private int _initialDay = RandomGenerator.Instance.Next(MAX_DAYS);
		
		private bool _specialLocationsEnabled;
		
        public delegate void UnitRemovedHandler(Unit unit);
        public delegate void UnitAddedHandler(Unit unit, int regionID);
        public delegate void SpecialLocationDiscoveredHandler(Unit unit);
		public delegate void SubUnitRemovedHandler(Unit unit);
		

        /// <summary>
        /// NonSerialized on the backing fields keeps subscribers out of a saved board; after
        /// deserialization each of these events is null until something subscribes again.
        /// </summary>
        [field: NonSerialized]
        public event UnitRemovedHandler UnitRemoved;
        [field: NonSerialized]
        public event UnitAddedHandler UnitAdded;
        [field: NonSerialized]
        public event SpecialLocationDiscoveredHandler SpecialLocationDiscovered;
		[field: NonSerialized]
		public event SubUnitRemovedHandler SubUnitRemoved;
		public delegate void RegionOwnerUpdatedHandler(int regionID, Player previousOwner, Player newOwner);
		[field: NonSerialized]
		public event RegionOwnerUpdatedHandler RegionOwnerUpdated;
		
		
        /// <summary>
        /// For a search region "empty" means already visited. For a monster region it means no unit
        /// of the Monster civilization stands there, found by scanning every unit. Any other region
        /// reports false.
        /// </summary>
        public bool IsSpecialLocationEmpty(int regionID)
        {
            if (MapInfo.Instance.IsSearchRegion(regionID))
            {
                return _visitedSearchRegions.Contains(regionID);
            }
            else if (MapInfo.Instance.IsMonsterRegion(regionID))
            {
                foreach (KeyValuePair<Unit, int> pair in _regionForUnits)
                {
                    if (pair.Value == regionID && pair.Key.Civilization == CivilizationType.Monster)
                        return false;
                }
            
                return true;
            }
	    	else {
				return false;
			}
        }
	
	
	
		#region camera distance field
		
        // Camera position when resuming a PartyShell
        public float CameraLookAtX;
        public float CameraLookAtY;
        public float CameraLookAtZ;
        public float CameraDistance;
		
		#endregion
		
		#region fields/properties

		// Currently present units and their positions
        private IDictionary<Unit, int> _regionForUnits = new Dictionary<Unit, int>();
		
		/// <summary>
		/// Live view of the dictionary keys, so it follows later AddUnit and RemoveUnit calls;
		/// changing the units while enumerating it makes the enumerator throw.
		/// </summary>
		public ICollection<Unit> Units
        {
            get { return _regionForUnits.Keys; }
        }
		
		// The ownership of the regions
		private IDictionary<int, Player> _ownerForRegions = new Dictionary<int, Player>();
		
		// The civilization, level and defense bonus of cities
		private IDictionary<int, City> _cityForRegions = new Dictionary<int, City>();
		
		/// <summary>
		/// Filled once in the constructor from MapInfo.VDLMRegions; unlike cities, no entry is
		/// created on demand.
		/// </summary>
		private IDictionary<int, VDLM> _VDLMForRegions = new Dictionary<int, VDLM>();
		
		/// <summary>
		/// VisitSearchLocation appends without a duplicate check, and RearmSearchLocation removes
		/// only the first occurrence.
		/// </summary>
		private IList<int> _visitedSearchRegions = new List<int>();
		
		/// <summary>
		/// Builds a new list on every call, holding only enabled players in turn order; changing
		/// that list does not change the board.
		/// </summary>
		public List<Player> Players
		{
			get
			{
				List<Player> activePlayers = new List<Player>();
				foreach (var player in _players){
					if(player.Value){
						activePlayers.Add(player.Key);
					}
				}
				return activePlayers;
			}
		}
	
		private List<KeyValuePair<Player,bool>> _players = new List<KeyValuePair<Player, bool>>();
		// we want to keep the player list constant to being able to control the turn sequence
		// Nevertheless, we enable or disable the participation of the player in the game
		// note that these "disabled" players should be cpu driven
		
		public Player CurrentPlayer
		{
			get
			{
				return _players[_currentPlayerListPosition].Key;
			}
		}
		
		// number of full turns
		public int CurrentTurn
		{
			get
			{
				return _currentTurn;
			}
		}
		
		public void DebugAddTurn()
		{
			_currentTurn += 1;
		}
		
		public bool SpecialLocationsEnabled
		{ 
			get
			{ 
				return _specialLocationsEnabled; 
			} 
			set
			{ 
				_specialLocationsEnabled = value; 
			} 
		}
		
		/// <summary>
		/// Day within the 17-day cycle, in 0..16: with _initialDay 5, turn 1 gives (0 + 5) % 17 = 5
		/// and turn 13 gives (12 + 5) % 17 = 0.
		/// </summary>
		public int CurrentDay
		{
			get
			{
				return (CurrentTurn - 1 + _initialDay) % MAX_DAYS;
			}
		}
		
		public int CurrentMoney
		{
			get
			{
				return CurrentPlayer.CurrentMoney;
			}
		}
		
		// list of hero Refs, hero cannot be suppressed, and there is a maximum of 1 hero per civilization,
		// so we need a quick access when a unit is added or removed
		private Dictionary<CivilizationType, Hero> _heroesRefList = new Dictionary<CivilizationType, Hero>();
		
		public IDictionary<CivilizationType, Hero> HeroesRefList
		{
			get
			{
				return _heroesRefList;
			}
		}
		
		#endregion
		
		#region constructor
		
		/// <summary>
		/// Every CivilizationType value gets a lost-fight flag here, so HasLostFightInPreviousTurn
		/// and MarkCivilizationAsLooser throw only for a value outside the enum.
		/// </summary>
		public BoardState()
		{
 			foreach (var pair in MapInfo.Instance.VDLMRegions)
				_VDLMForRegions[pair.Key] = new VDLM(pair.Value);
			
			foreach(CivilizationType civ in Enum.GetValues(typeof(CivilizationType))){
				// we need to add all civilizations no matter of the number of players
				// in order to anticipate an eventual ejection
				_hasLostFightInPreviousTurn.Add(civ, false);
			}
		}
		
		#endregion
		
		public CivilizationType CurrentCivilization
		{
			get
			{
				return CurrentPlayer.Civilization; 
			}
		}
		
		public void AddPlayer(Player newPlayer)
		{
			_players.Add(new KeyValuePair<Player, bool>(newPlayer, true));
		}
		
		/// <summary>
		/// Steps in order: reject a unit already registered or a region already occupied, register
		/// the unit, record its heroes, claim the region, raise UnitAdded, subscribe to its
		/// sub-unit removals, then test for a special location. Ownership is set before UnitAdded,
		/// so listeners already see the new owner.
		/// </summary>
		public void AddUnit(Unit unit, int regionID)
		{
		    if (_regionForUnits.ContainsKey(unit))
				throw new SystemException("[BoardState] Unit already exists - cannot be added");
				
		    if (UnitForRegion(regionID) != null)
				throw new SystemException("[BoardState] Trying to add an Unit on the non-empty region " + regionID.ToString());
		        
		   	_regionForUnits[unit] = regionID;           
			
			// Heroes already in the list are skipped, so placing a unit again after removing it
			// does not record its hero twice.
			foreach(SubUnit subUnit in unit.SubUnits)
				if(subUnit is Hero && !_heroesRefList.ContainsValue(subUnit as Hero))
			   		_heroesRefList.Add(subUnit.Civilization, subUnit as Hero);
			
			UpdateOwner(regionID, unit.Civilization);	
		    
			UnitAdded(unit, regionID);
			
			// Unsubscribed again in RemoveUnit, so a unit taken off the board no longer relays its
			// sub-unit removals.
			unit.SubUnitRemoved += new Unit.SubUnitRemovedHandler(onSubUnitRemoved);
			
            testSpecialLocationDiscovery(unit, regionID);
		}
		
		/// <summary>
		/// Stores null instead of deleting the key, so the region keeps an entry and
		/// RegionCountForPlayer(null) counts it. The event fires only when the region had an owner.
		/// </summary>
		public void RemoveOwner(int regionID)
		{
			Player previousOwner = OwnerForRegion(regionID);
			_ownerForRegions[regionID] = null;
			
			if(previousOwner != null)
				RegionOwnerUpdated(regionID, previousOwner, null);
		}
		
		/// <summary>
		/// Sea regions are never owned. Monster and Barbare units clear ownership instead of
		/// claiming it. Any other civilization claims the region for its enabled player; when that
		/// player is disabled or absent, PlayerForCivilization gives null and the owner becomes
		/// null. The event fires only when the owner changes, with the old and new owners.
		/// </summary>
		public void UpdateOwner(int regionID, CivilizationType civilization)
		{
			if(MapInfo.Instance.IsSea(regionID))
				return;
		
			if (civilization == CivilizationType.Monster || civilization == CivilizationType.Barbare)
			{
				RemoveOwner(regionID);
				return;
			}
			
			Player previousOwner = (_ownerForRegions.ContainsKey(regionID)) ?  _ownerForRegions[regionID] : null;
			
			_ownerForRegions[regionID] = PlayerForCivilization(civilization);
			
			if(previousOwner != _ownerForRegions[regionID])
				RegionOwnerUpdated(regionID, previousOwner, _ownerForRegions[regionID]);
		}
		
        /// <summary>
        /// Derives the owner of each occupied region from its occupant; regions with no unit keep
        /// whatever owner they had.
        /// </summary>
        public void UpdateAllOwners()
        {
            foreach (KeyValuePair<Unit, int> pair in _regionForUnits)
            {
                UpdateOwner(pair.Value, pair.Key.Civilization);
            }

        }
		
		public Player OwnerForRegion(int regionID)
		{
			Player owner = null;
			_ownerForRegions.TryGetValue(regionID, out owner);
			return owner;
		}
		
		/// <summary>
		/// Only enabled players match, so an ejected player's civilization gives null here, and
		/// IsPlayingCivilization reports false for it.
		/// </summary>
		public Player PlayerForCivilization(CivilizationType civilization)
		{
			foreach (KeyValuePair<Player,bool> _player in _players)
			{
				Player playerKey = _player.Key;
				bool enabled = _player.Value;
				
				if (playerKey.Civilization == civilization && enabled)
				{
					return playerKey;
				}
			}
			
			return null;
		}
		
		/// <summary>
		/// Passes a unit's own SubUnitRemoved on to board listeners, so they subscribe once to the
		/// board instead of to every unit.
		/// </summary>
		private void onSubUnitRemoved(Unit unit)
		{
			if(SubUnitRemoved != null)
				SubUnitRemoved(unit);
		}

		// Get the regions owned by a player
		public int RegionCountForPlayer(Player owner)
		{
			int num = 0;
			
			foreach (KeyValuePair<int, Player> pair in _ownerForRegions)
			{
				if (pair.Value == owner)
				{
					num++;
				}
			}
			
			return num;
		}
		
		// Get the regions owned by a civilization
		public int RegionCountForCivilization(CivilizationType civilization)
		{
			// Cleared regions hold null and are skipped before Civilization is read.
			int num = 0;
			
			foreach (KeyValuePair<int, Player> pair in _ownerForRegions)
			{
				if (pair.Value != null)
				{
					if (pair.Value.Civilization == civilization)
					{            
						num++;
					}
				}
			}
			
			return num;
		}
		
        /// <summary>
        /// Level 0 means nothing is built yet, so the first call builds and later calls upgrade;
        /// both raise the level by one, and no maximum is checked here.
        /// </summary>
        public City UpgradeCityInRegion(int regionID)
        {
			City city = CityForRegion(regionID);
			
            if (city.Level == 0)
                city.Build();
			else
				city.Upgrade();
            return city;
        }

        /// <summary>
        /// The first request for a city site creates a level-0 City and stores it, so a valid site
        /// always yields an object; a region that is not a city site throws. After RemoveCity, the
        /// next request creates a fresh level-0 city.
        /// </summary>
        public City CityForRegion(int regionID)
        {
            if (!MapInfo.Instance.IsCitySite(regionID))
                throw new Exception("[boardState] trying to get a city on a no-city site");

            City city = null;
            if (_cityForRegions.TryGetValue(regionID, out city))
            {
                return city;
            }
            else
            {
                city = new City();
                _cityForRegions[regionID] = city;
                return city;
            }
        }
		
        /// <summary>
        /// Region ownership is left as it was, so the region stays owned after its unit leaves the
        /// board.
        /// </summary>
        public void RemoveUnit(Unit unit)
        {
            if (!_regionForUnits.ContainsKey(unit))
                throw new SystemException("[BoardState] Unit " + unit.Label + " not registered - cannot be removed");

            _regionForUnits.Remove(unit);
			
			unit.SubUnitRemoved -= onSubUnitRemoved;
			
			UnitRemoved(unit);
        }
		
        public void RemoveCity(int regionID)
        {
            if (!_cityForRegions.ContainsKey(regionID))
                return;
         
            _cityForRegions.Remove(regionID);
        }

        // The region of the unit
        public int RegionForUnit(Unit unit)
        {
            if (_regionForUnits.ContainsKey(unit))
                return _regionForUnits[unit];
            else
                throw new SystemException("[BoardState] Trying to return the region number of a non-referenced unit, name:" + unit.Label);
        }
		
		public bool IsReferencedUnit(Unit unit)
		{
			if(_regionForUnits.ContainsKey(unit))
			    return true;
			else return false;
		}

        // The unit of the region
        public Unit UnitForRegion(int regionID)
        {
            // Linear scan returning the first match; AddUnit refuses occupied regions, so a region
            // normally holds at most one unit.
            foreach (KeyValuePair<Unit, int> pair in _regionForUnits)
            {
                if (pair.Value == regionID)
                    return pair.Key;
            }

			// Not an exception, unit may be in rupture or in trading actions
			return null;
        }

        /// <summary>
        /// The new region is recorded first, so both the discovery test and the ownership update
        /// see the unit where it now stands.
        /// </summary>
        public void MoveUnitToRegion(Unit unit, int regionID)
        {
            if (!_regionForUnits.ContainsKey(unit))
                throw new SystemException("[BoardState] Unit " + unit.Label + " not registered - cannot be moved");

            _regionForUnits[unit] = regionID;
			
            testSpecialLocationDiscovery(unit, regionID);
			
			UpdateOwner(regionID, unit.Civilization);
        }
        
        /// <summary>
        /// Does nothing while special locations are disabled. A monster region triggers only if a
        /// Monster-civilization unit is still there and the entering unit is not a MonsterUnit; a
        /// search region triggers only while it has not been visited. The event receives the
        /// entering unit.
        /// </summary>
        private void testSpecialLocationDiscovery(Unit unit, int regionID)
        {
            if (_specialLocationsEnabled)
            {
                if (MapInfo.Instance.IsMonsterRegion(regionID)
                    && !IsSpecialLocationEmpty(regionID) 
                    && !(unit is MonsterUnit))
                {
                    SpecialLocationDiscovered(unit);
                } 
                else if (MapInfo.Instance.IsSearchRegion(regionID)
                    && !IsSpecialLocationEmpty(regionID))
                {
                    SpecialLocationDiscovered(unit);
                }
            }
        }

        public void VisitSearchLocation(int regionID)
        {
            _visitedSearchRegions.Add(regionID);
        }

        public void RearmSearchLocation(int regionID)
        {
            if(_visitedSearchRegions.Contains(regionID))
                _visitedSearchRegions.Remove(regionID);
        }    

        /// <summary>
        /// Every unit gets OnNextTurn first, then the position steps forward, skipping disabled
        /// entries. The turn count rises when the new position is not after the old one, meaning
        /// the order wrapped: with three enabled players, going from 2 to 0 starts turn n+1, and
        /// with only one enabled player every call starts a new turn.
        /// </summary>
        public void NextTurn()
        {
            // We have to decay all the units in the board
            foreach (KeyValuePair<Unit, int> pair in _regionForUnits)
            {
                pair.Key.OnNextTurn();
            }
			
			int previousPlayerListPosition = _currentPlayerListPosition;
			
			
			do {
				_currentPlayerListPosition = (1 + _currentPlayerListPosition) % _players.Count;
			} while (! _players[_currentPlayerListPosition].Value);
			
			// we are starting a new turn
			if(	previousPlayerListPosition >= _currentPlayerListPosition)
			{
				_currentTurn++;
			}
		}
		
		
		/// <summary>
		/// Matches by label and civilization, not by the Player object.
		/// </summary>
		public bool FindPlayerUnitByName(string name, Player owner)
		{
			foreach(Unit unit in Units)
			{
				if (unit.Label == name && unit.Civilization == owner.Civilization)
				{
					return true;
				}
			}
			return false;
		}
		/// <summary>
		/// Compares City references and gives 0 when the city is not stored.
		/// </summary>
		public int RegionForCity(City city)
		{
			foreach(KeyValuePair<int, City> cityRegion in _cityForRegions){
				if (cityRegion.Value == city)
				{
					return cityRegion.Key;
				}
			}
			return 0;
		}
		
		/// <summary>
		/// Gives null for a region without a VDLM.
		/// </summary>
		public VDLM GetVDLMFromRegion(int regionID)
		{
			VDLM vdlm = null;
			_VDLMForRegions.TryGetValue(regionID, out vdlm);
			return vdlm;
		}
		
		/// <summary>
		/// Looks up by civilization in MapInfo, not in the stored objects, and returns the first
		/// region whose civilization matches; throws when none does.
		/// </summary>
		public int GetRegionForVDLM(VDLM vdlm)
		{
			foreach(KeyValuePair<int, CivilizationType> pair in MapInfo.Instance.VDLMRegions){
				if(pair.Value == vdlm.Civilization){
					return pair.Key;
				}
			}
			throw new SystemException("[BoardState] tried to get a non-referenced vdlm region");
		}
		
		/// <summary>
		/// Number of sub-units the current player may move into the region. Their own unit there
		/// leaves its free slots: with 2 sub-units that is MAX_SUBUNITS - 2. Empty land, or an
		/// enemy army to attack, allows MAX_SUBUNITS. An enemy ship or empty sea allows 0.
		/// </summary>
		public int canMoveSubUnitsSetToRegion(int regionID)
		{
			Unit regionUnit = UnitForRegion(regionID);
			
			if(regionUnit != null){
				if(regionUnit is Ship){
					if(regionUnit.Civilization == CurrentPlayer.Civilization)
						return Unit.MAX_SUBUNITS - regionUnit.SubUnits.Count;
					else 
						return 0;
					// no merge between fleet and ship
				}
				else{
					if(regionUnit.Civilization == CurrentPlayer.Civilization)
						return Unit.MAX_SUBUNITS - regionUnit.SubUnits.Count;
					else 
						return Unit.MAX_SUBUNITS;
					// opponent can be attacked
				}
			}
			else{
				if(MapInfo.Instance.IsSea(regionID))
					return 0;
					// not possible to create an isolated fleet
				else 
					return Unit.MAX_SUBUNITS;
				
			}
		}
		
		/// <summary>
		/// Same cases as above for one personnage: a friendly unit must have a free slot and no
		/// personnage already, an enemy army may be attacked, and an enemy ship or empty sea
		/// refuses it.
		/// </summary>
		public bool canMovePersonnageToRegion(int regionID)
		{
			Unit regionUnit = UnitForRegion(regionID);
			
			if(regionUnit != null){
				if(regionUnit is Ship){
					if(regionUnit.Civilization == CurrentPlayer.Civilization){
					  	if(regionUnit.SubUnits.Count >= Unit.MAX_SUBUNITS)
							return false;
						if(regionUnit.ContainsPersonnage())
							return false;
						return true;
					}
					else
						return false;
					// no merge between fleet and ship
				}
				else{
					if(regionUnit.Civilization == CurrentPlayer.Civilization){
					  	if(regionUnit.SubUnits.Count >= Unit.MAX_SUBUNITS)
							return false;
						if(regionUnit.ContainsPersonnage())
							return false;
						return true;
					}
					else 
						return true;
					// opponent can be attacked
				}
			}
			else{
				if(MapInfo.Instance.IsSea(regionID))
					return false;
					// not possible to create an isolated fleet
				else {
					return true;
				}
			}
		}
		
		/// <summary>
		/// The new army's label gets an apostrophe, so "Legio" becomes "Legio'", and the army is
		/// not placed on the board here. Looping over the given list, not the unit's own sub-units,
		/// keeps RemoveSubUnit from changing the collection being enumerated.
		/// </summary>
		public Army UnitSplitter(Unit UnitToSplit, List<SubUnit> SUToSeparate){
			Army newArmy = new Army(UnitToSplit.Label+"'", UnitToSplit.Civilization);
			foreach(SubUnit SU in SUToSeparate){
				newArmy.AddSubUnit(SU);
				UnitToSplit.RemoveSubUnit(SU);
			}
			return newArmy;
		}
		
		/// <summary>
		/// Sub-units are added to the receiver but are not removed from the merged unit. The merged
		/// unit then leaves the board if it is registered; otherwise only a log entry is written.
		/// </summary>
		public void MergeUnits(Unit UnitToMerge, Unit receiver){
			foreach(SubUnit SU in UnitToMerge.SubUnits){
				receiver.AddSubUnit(SU);
			}
			if(Units.Contains(UnitToMerge))
				RemoveUnit(UnitToMerge);
			else
				Logger.Log("[BoardState] merging a non-registered unit");
		}
		
		/// <summary>
		/// Monster and Barbare always count as CPU driven. Any other civilization needs an enabled
		/// player, so asking about an ejected or absent civilization throws.
		/// </summary>
		public bool IsCPUDrivenCivilization(CivilizationType civilization)
		{
			if(civilization == CivilizationType.Monster || civilization == CivilizationType.Barbare)
				return true;
			Player civilPlayer = PlayerForCivilization(civilization);
			if(civilPlayer != null)
				return civilPlayer.CPUDriven;
			else
				throw new Exception("[boardState] trying to get the CPUDriven attribute of an inexistent civilization");
		}
		
		public bool IsPlayingCivilization(CivilizationType civilization)
		{
			return !(null == PlayerForCivilization(civilization));
		}
		
		// ============================
		//  Previous turn attack result
		// ============================
		
		// the civilizations that lost the previous turn combat(s)
		private Dictionary<CivilizationType, bool> _hasLostFightInPreviousTurn = new Dictionary<CivilizationType, bool>();
		
		public bool HasLostFightInPreviousTurn(CivilizationType loserCiv)
		{
			if (! _hasLostFightInPreviousTurn.ContainsKey(loserCiv))
				throw new Exception("[BoardState] can't return the fight loosing status for an unknow civilization");
			
			return _hasLostFightInPreviousTurn[loserCiv];
		}
		
		public void MarkCivilizationAsLooser(CivilizationType loserCiv)
		{
			if (! _hasLostFightInPreviousTurn.ContainsKey(loserCiv))
				throw new Exception("[BoardState] can't return the fight loosing status for an unknow civilization");
			
			_hasLostFightInPreviousTurn[loserCiv] = true;
			
			Logger.Log(loserCiv + "is marked as loser during this turn");
		}

		/// <summary>
		/// Plain indexer assignment, so unlike the two methods above there is no unknown-key check.
		/// </summary>
		public void ResetPreviousTurnLostFightFlags(CivilizationType loserCiv)
		{
			_hasLostFightInPreviousTurn[loserCiv] = false;
		}
		
		
		// ============================
		//  Barbarian army generation
		// ============================
		
		public void CreateBarbarianArmyAtRegion(int region)
		{
			// Each attempt makes an army of 1 to 3 sub-units. It is rebuilt until
			// ContainsAttackingUnits is true, then placed with AddUnit, which throws if the region
			// is occupied.
			Army newBarbarianArmy;
			
			do{
				newBarbarianArmy = new Army("barbarian " + region, CivilizationType.Barbare);
				

				int subUnitNumber = 1 + RandomGenerator.Instance.Next(3);
				for(int i=0; i<subUnitNumber; i++){
		
					// A draw of 0..9 picks infantry for 0-2, priest for 3-5, artillery for 6-8 and
					// cavalry for 9, giving 30/30/30/10 percent.
					int randgen = RandomGenerator.Instance.Next(10);
					if( randgen >= 0 && randgen < 3 )
						newBarbarianArmy.AddSubUnit(new Infanterie(CivilizationType.Barbare));
					if( randgen >= 3 && randgen < 6 )
						newBarbarianArmy.AddSubUnit(new Pretre(CivilizationType.Barbare));
					if( randgen >= 6 && randgen < 9 )
						newBarbarianArmy.AddSubUnit(new Artillerie(CivilizationType.Barbare));
					if( randgen >= 9 && randgen < 10 )
						newBarbarianArmy.AddSubUnit(new Cavalerie(CivilizationType.Barbare));
				}
			
			}
			while(!newBarbarianArmy.ContainsAttackingUnits());
			// we want this army to have some offensive power
			AddUnit(newBarbarianArmy, region);
		}
		
		// =========
		// EndGame
		// ========
		
		// This method will remove all the player's ownership and make its turn shortened.
		// Also, it will remove its bonus hero given at the begining of the game, and remove it from the heroesrefList
		public void EjectPlayer(Player player)
		{
			// Read before the player is disabled, because CurrentPlayer goes through the list
			// position that may be recomputed below.
			Player currentPlayer = CurrentPlayer;
			
			// Dictionary.Remove returns false for a missing key instead of throwing.
			_heroesRefList.Remove(player.Civilization); //always valid because we always add some heros at the game beginning
			
			// Only the enabled flag is cleared, so no entry moves and the indices used as turn
			// positions stay valid.
			for (int i = 0; i < _players.Count; i++){
				if(_players[i].Key == player)
					_players[i] = new KeyValuePair<Player, bool>(_players[i].Key, false); //disable the player
			}
			
			// doesn't change turn if he ejects himself
			if(player == currentPlayer)
				return;
			
			// reset player list position in case of a expansion of 
			// this method incompatibility of  with external contexts
			_currentPlayerListPosition = 0;
			// Searches from the start for the saved current player; entries never move, so this
			// finds its index again.
			while(_players[_currentPlayerListPosition].Key != currentPlayer)
				_currentPlayerListPosition++;
		}
		
		
		
		/// <summary>
		/// One character per region 1..RegionCount: the owner's initial for the five listed
		/// civilizations, a space for unowned sea, x for an unowned city site, and a dot otherwise.
		/// An owner from any other civilization adds nothing. A newline follows every tenth region:
		/// for i = 10, (10 - 1) % 10 = 9.
		/// </summary>
		public string GetBoardVisualForTerminal()
		{
			string str = "";
			
			str += "player: " + CurrentCivilization + ", turn: " + CurrentTurn + "\n";
			for(int i = 1; i <= MapInfo.Instance.RegionCount; i++){
				Player owner = OwnerForRegion(i);
				if(owner != null){
					switch(owner.Civilization){
					case CivilizationType.Rome:  str += "R"; break;
					case CivilizationType.Grece: str += "G"; break;
					case CivilizationType.Perse: str += "P"; break;
					case CivilizationType.Egypte: str += "E"; break;
					case CivilizationType.Carthage: str += "C"; break;
					}
				}
				else if(MapInfo.Instance.IsSea(i)){
					str += " ";
				}
				else if(MapInfo.Instance.IsCitySite(i)) {
					str += "x";
				}
				else{
					str += ".";
				}
				
				if((i - 1) % 10 == 9){
					str += "\n";
				}
			}
			
			return str;
		}
		
	}
}
