using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Reflection;

using PRIREREN.Enums;
using PRIREREN.Items;
using PRIREREN.Scenarii;
using PRIREREN.SubUnits;

namespace PRIREREN
{
	/// <summary>
	/// Written by GetObjectData and read back by the (SerializationInfo, StreamingContext)
	/// constructor, and both must use the same keys. The puzzle move count and SubUnitRemoved
	/// handlers are not saved.
	/// </summary>
	[Serializable]
    public abstract class Unit
    {
		//----------------------------------------
		// CONSTANTS
		//----------------------------------------
		#region Constants
		
		public const int MAX_SUBUNITS = 5;

        #endregion Constants
		
		//----------------------------------------
		// DELEGATES AND EVENTS
		//----------------------------------------
		#region Delegates

        public delegate void SubUnitRemovedHandler(Unit unit);

		#endregion Delegates
		
        #region Events
		
        [field:NonSerialized]
        public event SubUnitRemovedHandler SubUnitRemoved;

        #endregion Events
		
		//----------------------------------------
		// NON-STATIC MEMBERS
		//----------------------------------------
		#region Non-Static members
		
		#region Variables Declaration

        protected CivilizationType _civilization;
        /// <summary>
        /// the list of the SubUnits of the unit
        /// </summary>
        protected List<SubUnit> _subUnits = new List<SubUnit>();
        private string _label;
		
        /// <summary>
		/// specific value for the puzzle resolving. Represents the number of times the unit can move.
		/// after a move, the count decrement, if it's null, the unit can't move either.
		/// </summary>
        [NonSerialized]
        private int _availableMovesForPuzzle;

		#endregion Variables Declaration

		#region Construction/Destruction

		/// <summary>
		/// Creates a new Unit instance.
		/// </summary>
		/// <param name="label"></param>
		/// <param name="civilization"></param>
		public Unit(string label, CivilizationType civilization)
        {
            _label = label;
            _civilization = civilization;
        }

		/// <summary>
		/// Creates a serialized instance of Unit.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="ctxt"></param>
		public Unit(SerializationInfo info, StreamingContext ctxt)
		{
			Logger.Log("[Unit] loading data from disk...");
			// The civilization is read back as stored by AddValue and cast through int to
			// CivilizationType.
			this._civilization = (CivilizationType) (int) info.GetValue("Civilization", typeof(CivilizationType));
			this._label = (String) info.GetValue("Label", typeof(String));
			// The saved list keeps its stored order, which is the BattleRank order the unit
			// maintains.
			this._subUnits = (List<SubUnit>) info.GetValue("SubUnits", typeof(List<SubUnit>));
		}

		#endregion Construction/Destruction
		
		#region General Properties

		/// <summary>
		/// List of the subUnits in the Unit
		/// </summary>
		/// <returns></returns>
		public List<SubUnit> SubUnits { get { return _subUnits; } }

		/// <summary>
		/// label of the unit, usefull for the player to identify his troop
		/// </summary>
		/// <returns></returns>
        public string Label { get { return _label; } set { _label = value; } }

        public CivilizationType Civilization { get { return _civilization; } }
        
        public int AvailableMovesForPuzzle { get { return _availableMovesForPuzzle; } }
        
        abstract public int MovementPoints { get; }
        
        #endregion General Properties
		
		#region Evaluation Information

        /// <summary>
        /// it's used to evaluate the units for the fight
        /// </summary>
        public float UnitStrengthEvaluation(bool isDefenseStrengthEvaluation)
        {
            float score = 0;
            float healingScore = 0;
            float hp = 0;

            foreach (SubUnit subUnit in SubUnits)
            {
                // can't use subUnit if it didn't move,
                // except when evaluating for defending: everyone is here to defend
                if (subUnit.MovementPoints > 0 && !isDefenseStrengthEvaluation || isDefenseStrengthEvaluation)
                {
                    // Abs lets strength values of either sign add up. For example, -3 and 2 give
                    // 5.
                    score += Math.Abs(subUnit.GetStrengthEvaluation());
                    hp += subUnit.HitPoints;
                    healingScore += subUnit.GetHealingEvaluation();
                }
            }

            // Healing is added only when some strength was counted. For example, strength 5,
            // healing 1 and hp 18 give (18 + 6) / 2 = 12. With zero strength the result is 18 / 2
            // = 9.
            if (score != 0)
            {
                score += healingScore;
            }
            return (hp + score) / 2;
        }

        /// <summary>
        /// used in case of Ship and Army and by the scenario
        /// </summary>
        public bool IsDeadUnit
        {
            get
            {
                // Armies and monster units die by losing all sub-units, and ships by their own hit
                // points. Any other Unit subtype throws here.
                if (this is Army || this is MonsterUnit)
                {
                    return SubUnits.Count == 0;
                }
                else
                {
                     if (this is Ship)
                     {
                         return (this as Ship).HitPoints <= 0;
                     }
                     else
                     {
                         throw new Exception("[Unit] unknow unit type for getting dead state");
                     }
                }

            }
        }

        public float ExpEarningBonus
        {
            get
            {
                Personnage p = GetPersonnage();
                if (p != null)
                {
                    float ExpEarningBonus = 1f;


                    // Only the first third of the inventory slots is read. For example, with 9
                    // slots only slots 0..2 count. Bonuses multiply, so 1.2 and 1.5 give 1.8, and
                    // empty slots leave the value unchanged.
                    for (int i = 0; i < p.ItemInventory.Length / 3; i++)
                    {
                        if (p.ItemInventory[i] != null)
                        {
                            ExpEarningBonus = p.ItemInventory[i].ExpBonus * ExpEarningBonus;
                        }
                    }

                    return ExpEarningBonus;
                }
                else
                {
                    // Without a personnage, experience is earned at the plain rate of 1.
                    return 1f;
                }
            }
        }

        public string PrintUnit()
        {
            string myarmy;
            myarmy = Civilization.ToString() + " " + (GetType().Name) + ", called " + Label + ", subUnits:\n";

            if (SubUnits.Count == 0)
            {
                myarmy += "no subUnits";
            }
            else
            {
                for (int i = 0; i < SubUnits.Count; i++)
                {
                    myarmy += SubUnits[i].PrintSubUnitCapabilities(false);
                }
            }
            return myarmy;
        }

		#endregion Evaluation Information

		#region General Methods

		/// <summary>
		/// Key names must stay in step with the serialization constructor, or loading fails to find
		/// them.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("Civilization", this._civilization);
			info.AddValue("Label", this._label);
			info.AddValue("SubUnits", this._subUnits);
		}

		#endregion General Methods

		#region Attack methods

		/// <summary>
		/// does the armee contains at least one subunit that attacks
		/// used during the puzzle resolving.
		/// </summary>
		public bool ContainsAttackingUnits()
        {
            foreach (SubUnit su in SubUnits)
            {
                KeyValuePair<float, int> damageStat = su.GetDamagesStats();
                // A negative first value from GetDamagesStats is what marks a sub-unit as
                // attacking.
                if (damageStat.Key < 0)
                {
                    return true;
                }
            }
            return false;
        }

		#endregion Attack methods

		//----------------------------------------
		// SUBUNIT HANDLING
		//----------------------------------------
		#region SubUnit handling

		/// <summary>
		/// insert SubUnit in an ascending order from BattleRank
		/// Units are sorted according to their rank during game.
		/// </summary>
		/// <param name="su"></param>
		public virtual void AddSubUnit(SubUnit su)
		{
			// Keeps _subUnits in ascending BattleRank. The new sub-unit goes before the first one
			// of equal or higher rank, so it lands ahead of existing equals. For example, adding
			// rank 3 to [1,3,3,5] inserts it at index 1.
			for (int i = 0; i < _subUnits.Count; ++i)
			{
				if (su.BattleRank <= _subUnits[i].BattleRank)
				{
					_subUnits.Insert(i, su);
					return;
				}
			}
			_subUnits.Add(su);
		}

		public Hero GetHero()
		{
			foreach (SubUnit su in SubUnits)
			{
				if (su is Hero)
				{
					return su as Hero;
				}
			}
			return null;
		}

		public virtual void RemoveSubUnit(SubUnit su)
		{
			// Removing a sub-unit that is not in the unit throws. Each successful removal raises
			// SubUnitRemoved once.
			if (!_subUnits.Contains(su))
			{
				throw new Exception("[Unit] this unit didn't contains the subUnit designed for removal");
			}
			_subUnits.Remove(su);
			notifySubUnitRemoved();
		}
		
		/// <summary>
		/// Called by the RuleManagers, kill all units of an army with no HP and shows them as deads
		/// </summary>
		/// <returns></returns>
        public List<SubUnit> RemoveDeadSubUnits()
        {
            List<SubUnit> deadOnes = new List<SubUnit>();
            // Dead sub-units are collected first because removing from _subUnits while enumerating
            // it would break the foreach.
            foreach (SubUnit su in _subUnits)
            {
                if (su.HitPoints <= 0)
                {
                    deadOnes.Add(su);
                }
            }
            foreach (SubUnit su in deadOnes)
            {
                // Each dead sub-unit is killed before it leaves the list, and every removal raises
                // SubUnitRemoved separately.
                su.KillThisSubUnit();
                RemoveSubUnit(su);
            }
            return deadOnes;
        }

		#endregion SubUnit handling

		#region Events

		protected void notifySubUnitRemoved()
		{
			if (SubUnitRemoved != null)
			{
				SubUnitRemoved(this);
			}
		}

		#endregion Events

		#region Methods
		
		public abstract void OnMove();

        public abstract void OnNextTurn();

        public Item[] GetUnitsItemList()
        {
            // Unlike GetPersonnage, this takes the first Personnage of any kind. Callers get an
            // empty array, never null, when there is none.
            foreach (SubUnit subUnit in SubUnits)
            {
                if (subUnit is Personnage)
                {
                    return (subUnit as Personnage).ItemInventory;
                }
            }
            return new Item[] { };
        }

        public virtual int GetCost()
        {
            int cost = 0;
            foreach (SubUnit su in SubUnits)
            {
                cost += su.Cost;
            }
            return cost;
        }

        public virtual void OnBeginFight()
        {
            // Every fight starts with exactly one puzzle move, and AddReplayForPuzzle grants more
            // during the fight.
            _availableMovesForPuzzle = 1;

            foreach (SubUnit su in _subUnits)
            {
                su.OnBeginFight(this);
            }
        }

        public void OnEndFight(bool wasAttacker)
        {
            // Puts the sub-units back in ascending BattleRank after the fight, the same order
            // AddSubUnit keeps.
            SubUnits.Sort(delegate(SubUnit x, SubUnit y)
            {
                if(x.BattleRank < y.BattleRank)
                {
                    return -1;
                }
                else
                {
                    return 1;
                }
            });

            foreach (SubUnit su in _subUnits)
            {
                su.OnEndFight(wasAttacker);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="targetUnit"></param>
        public PuzzleState.StrikeMove FirstStrike(Unit targetUnit)
        {
            PuzzleState.StrikeMove strikeMove = new PuzzleState.StrikeMove();
            strikeMove.Strikes = new List<KeyValuePair<Type, IList<KeyValuePair<SubUnit, float>>>>();

            foreach (SubUnit su in SubUnits)
            {
                // Only strikes that hit at least one target are kept, each tagged with the runtime
                // type of the striking sub-unit.
                IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> tempStrikes = su.FirstStrike(this, targetUnit);
                if (tempStrikes.Count > 0)
                {
                    foreach (KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>> tempStrike in tempStrikes)
                    {
                        if (tempStrike.Value.Count > 0)
                        {
                            strikeMove.Strikes.Add(new KeyValuePair<Type, IList<KeyValuePair<SubUnit, float>>>(tempStrike.Key.GetType(), tempStrike.Value));
                        }
                    }
                }
            }

            return strikeMove;
        }

        public bool ContainsPersonnage()
        {
            foreach (SubUnit su in _subUnits)
            {
                if (su is Personnage)
                {
                    return true;
                }
            }
            return false;
        }

        public bool CanCarryItem()
        {
            // Only the first Personnage found decides. Later ones are never looked at, and a unit
            // without one cannot carry items.
            foreach (SubUnit su in _subUnits)
            {
                if (su is Personnage)
                {
                    if ((su as Personnage).IsInventoryFull())
                    {
                        return false;
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The unit can't move without movement points.
        /// </summary>
        /// <param name="regionID"></param>
        /// <returns></returns>
        public virtual bool CanMoveToRegion(int regionID)
        {
            // Region id 0 counts as no region and throws instead of returning false.
            if (regionID == 0)
            {
                throw new SystemException("Null region");
            }
            if (MovementPoints < 1)
            {
                Logger.Log("[Unit] CanMoveToRegion() failed: not enough movement points");
                return false;
            }
            return true;
        }

        /// <summary>
        /// called from puzzle
        /// </summary>
        /// <param name="targetUnit"></param>
        public PuzzleState.StrikeMove PerformStrike(Unit targetUnit)
        {
            PuzzleState.StrikeMove strikeMove = new PuzzleState.StrikeMove();
            strikeMove.Strikes = new List<KeyValuePair<Type,IList<KeyValuePair<SubUnit,float>>>>();

            foreach (SubUnit su in SubUnits)
            {
                if (su.CanStrike)
                {
                    IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> tempStrikes = su.PerformStrike(this, targetUnit);
                    if (tempStrikes.Count > 0)
                    {
                        foreach (KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>> tempStrike in tempStrikes)
                        {
                            if (tempStrike.Value.Count > 0)
                            {
                                strikeMove.Strikes.Add(new KeyValuePair<Type, IList<KeyValuePair<SubUnit, float>>>(tempStrike.Key.GetType(), tempStrike.Value));
                            }
                        }
                    }
                }
            }

            return strikeMove;
        }

        public bool CanStrike()
        {
            foreach (SubUnit su in SubUnits)
            {
                if (su.CanStrike)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Monster is not taken as a personnage
        /// </summary>
        /// <returns></returns>
        public Personnage GetPersonnage()
        {
            // A monster is a Personnage, but it is skipped here. A unit with only a monster yields
            // null.
            return SubUnits.Find(delegate(SubUnit subUnit) { return subUnit is Personnage && !(subUnit is Monster); }) as Personnage; 
        }

        ///usefull for specific puzzle resolution
        public void AddReplayForPuzzle()
        {
            _availableMovesForPuzzle++;
        }

        /// <summary>
        /// usefull for specific puzzle resolution
        /// </summary>
        public void UseAvailableMoveForPuzzle()
        {
            // There is no lower bound, so repeated calls can take the count below zero.
            _availableMovesForPuzzle--;
        }

        /// <summary>
        /// usefull for specific puzzle resolution
        /// </summary>
        public void ResetAvailableMovesForPuzzle()
        {
            _availableMovesForPuzzle = 1;
        }

		#endregion Methods

		#region Abstract methods

		/// <summary>
		/// Calling this method makes a copy of the current instance, should be useful to knock out the
		/// effect of the fight and restore initial values after calling.
		/// </summary>
		/// <returns></returns>
        abstract public Unit Clone();

        /// <summary>
		/// Cost for recruting/buying a new unit
		/// </summary>
        abstract public int Cost { get; }

        #endregion Abstract methods

		#endregion Non-Static members
	}

    /// <summary>
    /// The bar where you may find a new generals or grab items
    /// </summary>
	[Serializable]
    public class VDLM
    {
		//----------------------------------------
		// NON-STATIC MEMBERS
		//----------------------------------------
		#region Non-Static members

		private CivilizationType _civilization;
        private List<General> _generalToSoldList = new List<General>();
        private List<Item> _inventory = new List<Item>();
		
        /// <summary>
        /// Creates a new VDLM
        /// </summary>
        public VDLM(CivilizationType civilization)
        {
            _civilization = civilization;

            // Every new bar starts with these six items in this order, looked up through
            // ItemsInfo.
            InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(49));
            InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(47));
            InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(44));
            InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(42));
            InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(41));
            InsertItemInInventory(ItemsInfo.Instance.GetItemFromID(37));
        }

		/// <summary>
		/// Creates a serialized instance of VDLM.
		/// </summary>
		public VDLM(SerializationInfo info, StreamingContext ctxt)
		{
			Logger.Log("[VDLM] loading data from disk...");
			this._civilization = (CivilizationType) (int) info.GetValue("VDLMCivilization", typeof(CivilizationType));
			this._inventory = (List<Item>) info.GetValue("VDLMInventory", typeof(List<Item>));
			this._generalToSoldList = (List<General>) info.GetValue("VDLMGeneralsToSold", typeof(List<General>));
		}

		#region Properties

		public CivilizationType Civilization { get { return _civilization; } }

		public List<General> GeneralToSoldList { get { return _generalToSoldList; } }

		public List<Item> Inventory { get { return _inventory; } }

		public string Name { get { return LocalizationManager.Instance.GetString(NamePath); } }

		public string NamePath { get { return "VDLM/" + _civilization + "/Name"; } }

		public string Description { get { return LocalizationManager.Instance.GetString("VDLM/" + _civilization + "/Description"); } }

		#endregion Properties

		#region Methods

		public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			info.AddValue("VDLMCivilization", this._civilization);
			info.AddValue("VDLMInventory", this._inventory);
			info.AddValue("VDLMGeneralsToSold", this._generalToSoldList);
		}

        /// <summary>
        /// Removes the general from list (aka: he's bought)
        /// </summary>
        /// <param name="chosenGeneral"></param>
        public void BuyGeneralToVDLM(General chosenGeneral)
        {
            if (!_generalToSoldList.Contains(chosenGeneral))
            {
                throw new Exception("[VDLM] tried to bought a general who wasn't owned by this vdlm");
            }

            // A list with more than five generals is rejected before any removal. A general
            // missing from the list is rejected first.
            if (_generalToSoldList.Count > 5)
            {
                throw new Exception("[VDLM] this VDLM has a corrupted available generals list");
            }

            _generalToSoldList.Remove(chosenGeneral);
        }

        /// <summary>
        /// Used by Campaign for starting an empty VDLM
        /// </summary>
        /// <param name="item"></param>
        public void InsertItemInInventory(Item item)
        {
            _inventory.Add(item);
        }

        /// <summary>
        /// Called on the first encounter with the people of new VDLM
        /// </summary>
        public General GetRandomGeneralFromVDLM()
        {
            if (_generalToSoldList.Count <= 0)
            {
                throw new Exception("[VDLM] no general available for free distribution");
            }

            // Next(count) gives an index from 0 to count - 1. The chosen general stays in the
            // list.
            return _generalToSoldList[RandomGenerator.Instance.Next(_generalToSoldList.Count)];
        }
		#endregion Methods
		#endregion Non-Static members
	}

    /// <summary>
    /// descriptor for campaign.
    /// contains all the needed information to generate the menu in the CampaignMenu class
    /// </summary>
    [Serializable]
    public class CampaignDescriptor
    {
        private CivilizationType _civ;

        private Type[] _campaignType = new Type[4];
        private bool[] _allowSpecialLocation = new bool[4];
        private string[] _campaignName = new string[4];
        /// <summary>
        /// A value of -1 means no campaign has been validated yet.
        /// </summary>
        private int _currentCampaign = -1;
        private Difficulty[] _difficulty = new Difficulty[4];

        public CampaignDescriptor(CivilizationType civ)
        {
            _civ = civ;
        }

        public void AddCampaign(uint index, string name, Type type, bool allowSpecialLocations, Difficulty d)
        {
            // Indexes 4 and up are ignored without error, and the uint parameter rules out
            // negatives.
            if (index < 4)
            {
                _campaignName[index] = name;
                _campaignType[index] = type;
                _allowSpecialLocation[index] = allowSpecialLocations;
                _difficulty[index] = d;
            }
        }

        public CivilizationType Civilization { get { return _civ; } }
        public string GetCampaignName(int n) { return _campaignName[n]; }
        public Type GetCampaignClass(int n) { return _campaignType[n]; }
        public Difficulty GetDifficulty(int n) { return _difficulty[n]; }
        public int CampaignDone { get { return _currentCampaign; } }

        /// <summary>
        /// usefull for disabling the special locations creations
        /// </summary>
        /// <param name="n"></param>
        /// <returns></returns>
        public bool AllowSpecialLocations(int n) { return _allowSpecialLocation[n]; }
        /// <summary>
        /// The value only ever moves forward. Validating an earlier mission leaves it unchanged.
        /// </summary>
        public void ValidCampaign(int mission) { if (_currentCampaign < mission) { _currentCampaign = mission; } }
    }
    
    /// <summary>
    /// utility class to try to determine unit score evaluation vs victory ratio
    /// It's a testing module that randomly create armies for a fight in the arena
    /// updating fight stats
    /// </summary>
    public class FightClub
    {
        private int _fightNum = 0;
        private Type[] _allSubunitTypes = new Type[] {
            typeof(Infanterie),
            typeof(Cavalerie),
            typeof(Assassin),
            typeof(Artillerie),
            typeof(Tir),
            typeof(Mythique),
            typeof(Pretre),
            typeof(Eclaireur),
            typeof(Special) };
        private IDictionary<CivilizationType, int> _victoryCount = new Dictionary<CivilizationType, int>();
        private IDictionary<CivilizationType, float> _weight = new Dictionary<CivilizationType, float>();
        private Random _random = new Random();

        /// <summary>
        /// The five civilizations used by the fight simulation. Each one gets zeroed counters in
        /// the constructor.
        /// </summary>
        public static readonly CivilizationType[] AllCivTypes =
		{
			CivilizationType.Rome,
			CivilizationType.Carthage,
			CivilizationType.Egypte,
            CivilizationType.Grece,
            CivilizationType.Perse
		};

        public FightClub()
        {
            foreach (CivilizationType civ in AllCivTypes)
            {
                _victoryCount[civ] = 0;
                _weight[civ] = 0;
            }
        }

        /// <summary>
        /// get victory ratio
        /// </summary>
        /// <param name="civ"></param>
        /// <returns></returns>
        public float GetVictoryRatio(CivilizationType civ)
        {
            // Victories of this civilization divided by all fights run. For example, 3 wins in 10
            // fights gives 0.3.
            return (float)_victoryCount[civ] / (float)_fightNum;
        }

        /// <summary>
        /// get weight
        /// </summary>
        /// <param name="civ"></param>
        /// <returns></returns>
        public float GetWeight(CivilizationType civ)
        {
            // Weight is the per-fight average of the cost-adjusted win credit added in NextFight.
            return _weight[civ] / _fightNum;
        }

        public int FightNum
        {
            get { return _fightNum; }
        }

        /// <summary>
        /// start the generation of a new fight
        /// </summary>
        public void NextFight()
        {
            Army army1 = getRandomArmy();
            Army army2;
            // Draws again until the two armies belong to different civilizations.
            do
            {
                army2 = getRandomArmy();
            }
            while (army1.Civilization == army2.Civilization);
            // cost ratio
            float costRatio = (float)army1.Cost / (float)army2.Cost;

            // a fixed board, independent of the random generation
            PuzzleState p = new PuzzleState(9, 9, new[] { TokenType.CorpsACorps, TokenType.Rapide, TokenType.Distance, TokenType.Mystique, TokenType.Tactique, TokenType.Personnage, TokenType.Bomb }, 6);
            // simulate a fight
            new FightAutoResolver(new PRIREREN.RuleManagers.FightingRuleManager(p, Difficulty.Hard, army1, true, army2, true, -1f, 0, 0), null);
            // The resolver leaves the loser with no sub-units. If both still have some, army1 is
            // credited, and if neither does, the fight throws.
            if (army1.SubUnits.Count > 0)
            {
                _victoryCount[army1.Civilization]++;
                _weight[army1.Civilization] += 1 / costRatio;
            }
            else if (army2.SubUnits.Count > 0)
            {
                _victoryCount[army2.Civilization]++;
                _weight[army2.Civilization] += costRatio;
            }
            else
            {
                throw new Exception("oops");
            }
            _fightNum++;
        }

        /// <summary>
        /// generate a random army
        /// </summary>
        /// <returns></returns>
        private Army getRandomArmy()
        {
            Army a = new Army("Random army", (CivilizationType)_random.Next(AllCivTypes.Length));
            // Fills the army up to MAX_SUBUNITS with random types. Each listed type needs a public
            // constructor taking only a CivilizationType, or GetConstructor returns null.
            while (a.SubUnits.Count < Unit.MAX_SUBUNITS)
            {
                Type type = _allSubunitTypes[_random.Next(_allSubunitTypes.Length)];

                SubUnit su =(SubUnit) type.GetConstructor(new Type[] { typeof(CivilizationType) }).Invoke(new object[] { a.Civilization }); ;
                a.AddSubUnit(su);
            }

            return a;
        }
    }

}
