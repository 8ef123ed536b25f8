/*
 * Tracks one city's level, its defense level and which of five buildings exist. Build and Upgrade
 * raise the level; Downgrade and Destroy lower it and strip buildings or defense. Each of these,
 * like UpgradeDefense, raises CityUpgraded or CityDowngraded. The level and building flags
 * together decide which sub-unit types can be recruited, and the defense level maps to a damage
 * reduction fraction.
 */
using System;
using System.Collections.Generic;
using PRIREREN.Enums;

namespace PRIREREN
{
	[Serializable]
    public class City
    {
		// We define Levels to define a progression of buildings
		public const int MAX_LEVEL = 4;
		// once this level is reached (another end of the progression), cities can be infinitly upgraded
		// just for the city defense
		private int _level;
		
		public delegate void CityUpgradedHandler(City city);
		public delegate void CityDowngradedHandler(City city);
		[field: NonSerialized]
		public event CityUpgradedHandler CityUpgraded;
		[field: NonSerialized]
		public event CityDowngradedHandler CityDowngraded;

        // Start with a tower with 10% damage reduction
        private int _defenseLevel = 0;
		
		public int Level{
			get { return _level; }
		}
		
		public int DefenseLevel{
			get { return _defenseLevel; }
			// Negative values become 0, so -2 stores 0; there is no upper limit in this setter.
			set { _defenseLevel = Math.Max(0, value); }
		}

		// No buildings at start
		
		private Dictionary<BuildingType, bool> _buildings = new Dictionary<BuildingType, bool>();        
        public const int MAX_DEFENSE_LEVEL = 6;
		
		/// <summary>
		/// All five building keys exist from construction, so indexing _buildings for these types
		/// never misses.
		/// </summary>
		public City()
		{
			_defenseLevel = 0;
			_buildings.Add(BuildingType.Caserne, false);
			_buildings.Add(BuildingType.Ecurie, false);
			_buildings.Add(BuildingType.Fort, false);
			_buildings.Add(BuildingType.Temple, false);
			_buildings.Add(BuildingType.Tir, false);
		}
		
		#region build and upgrade
		
        public void Build()
        {
            _level++;
			CityUpgraded(this);
        }
		
		public void Upgrade()
		{
			_level++;
			CityUpgraded(this);
		}
        
		/// <summary>
		/// Trace: going from 3 to 2 clears every building (2 &lt; 3); going from 2 to 1 also resets
		/// defense; at 0 the level drops to -1, is raised back to 0, and the event still fires.
		/// </summary>
		public void Downgrade()
		{
			Logger.Log("[City] downgrade");
			
			_level--;
			
			if(_level < MAX_LEVEL-1){
				_buildings[BuildingType.Caserne] = false;
				_buildings[BuildingType.Ecurie] = false;
				_buildings[BuildingType.Fort] = false;
				_buildings[BuildingType.Temple] = false;
				_buildings[BuildingType.Tir] = false;
			}
			if(Level < 2){
				_defenseLevel = 0;
			}
			if(_level <= 0){
				_level = 0;
			}
			CityDowngraded(this);
		}
		
		public void Destroy()
		{
			_level = 0;
			_defenseLevel = 0;
			// Keys are copied first, because writing to a Dictionary while enumerating it can make
			// its enumerator throw.
			List<BuildingType> bl = new List<BuildingType>();
			foreach(KeyValuePair<BuildingType, bool> pair in _buildings){
				bl.Add(pair.Key);
			}
			foreach(BuildingType buildingType in bl){
				_buildings[buildingType] = false;
			}
			CityDowngraded(this);
		}
		
		#endregion
		
		#region recruit
		
		// givent the cities present building, the unit type that can be recruited in it
		public IList<Type> GetRecruitableUnits ()
		{
			// Level 3 unlocks a first tier for Caserne, Tir, Ecurie and Temple. Level 4 keeps that
			// tier and adds a second tier, where Fort also counts. For example, level 4 with only
			// Caserne yields Infanterie and Assassin.
			IList<Type> unitTypes = new List<Type>();
			
			if(Level>=MAX_LEVEL-1){
				if(_buildings[BuildingType.Caserne]) // level 3 + caserne => infantry
	                unitTypes.Add(typeof(PRIREREN.SubUnits.Infanterie));
				if(_buildings[BuildingType.Tir]) // level 3 + tir => ranged units
	                unitTypes.Add(typeof(PRIREREN.SubUnits.Tir));
				if(_buildings[BuildingType.Ecurie]) // level 3 + ecurie => explorer
	                unitTypes.Add(typeof(PRIREREN.SubUnits.Eclaireur));
				if(_buildings[BuildingType.Temple]) // level 3 + temple => priests
	                unitTypes.Add(typeof(PRIREREN.SubUnits.Pretre));
			}
			if(Level == MAX_LEVEL) {
				if(_buildings[BuildingType.Caserne]) // level 4 + caserne => assassins
	                unitTypes.Add(typeof(PRIREREN.SubUnits.Assassin));
				if(_buildings[BuildingType.Tir]) // level 4 + tir => artillery
	                unitTypes.Add(typeof(PRIREREN.SubUnits.Artillerie));
				if(_buildings[BuildingType.Fort]) // level 4 + fort => special
	                unitTypes.Add(typeof(PRIREREN.SubUnits.Special));
				if(_buildings[BuildingType.Ecurie]) // level 4 + ecurie => cavalerie
	                unitTypes.Add(typeof(PRIREREN.SubUnits.Cavalerie));
				if(_buildings[BuildingType.Temple]) // level 4 + temple => myth
	                unitTypes.Add(typeof(PRIREREN.SubUnits.Mythique));
			}
			return unitTypes;
		}
		
		/// <summary>
		/// True at level 3 or higher when any building exists, Fort included.
		/// </summary>
		public bool CanRecruitSomething ()
		{
			if(Level < MAX_LEVEL-1)
				return false;
			foreach(bool building in _buildings.Values){
				if(building)
					return true;
			}
			return false;
		}
		
		public bool CanRecruitShip()
		{
			return _buildings[BuildingType.Fort];	
		}
		
		#endregion
		
		#region damage reduction
		
		/// <summary>
		/// A base 0.1 plus 0.1 per level: defense level 0 gives 0.1, and level 6 gives 0.7.
		/// </summary>
		public static float GetDamageReductionForDefenseLevel (int defenseLevel)
		{
			return 0.1f * (1 + defenseLevel);
		}
		public float GetDamageReduction ()
		{
			return GetDamageReductionForDefenseLevel(_defenseLevel);
		}
		
		#endregion
		
		#region buildings
		
		public int GetBuildingsNumber ()
		{
			int nb = 0;
			foreach(bool building in _buildings.Values){
				if(building)
					nb++;
			}
			return nb;
		}
		
		public bool GetBuildingPresence(BuildingType building)
		{
			return _buildings[building];
		}
		
		public void SetBuildingPresence (BuildingType building, bool isBuilded)
		{
			_buildings[building] = isBuilded;
		}
		
		
		#endregion

		public void UpgradeDefense (int additionnalDefenseLevels)
		{	
			// The check uses the level before the addition and throws SystemException once the
			// level is at 6 or above.
			if(DefenseLevel < MAX_DEFENSE_LEVEL){
				_defenseLevel += additionnalDefenseLevels;
				CityUpgraded(this);
			}
			else throw new SystemException("[city] tried to upgrade a defense which was already at its max defense level");

		}
		
		public List<BuildingType> GetNoBuildedBuildings ()
		{
			List<BuildingType> bl = new List<BuildingType>();
			foreach(KeyValuePair<BuildingType, bool> pair in _buildings){
				if(false == pair.Value)
					bl.Add(pair.Key);
			}
			return bl;
		}
		
		public List<BuildingType> GetBuildedBuildings ()
		{
			List<BuildingType> bl = new List<BuildingType>();
			foreach(KeyValuePair<BuildingType, bool> pair in _buildings){
				if(pair.Value)
					bl.Add(pair.Key);
			}
			return bl;
		}
    }
}
