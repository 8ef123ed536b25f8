/*
 * Defines the shared state and combat rules of a unit member. Base stats come from SubUnitInfo,
 * looked up by civilization and runtime type, while each instance tracks movement, hit points,
 * experience and a power-point gauge. Experience sets a level from 0 to 3, which raises maximum
 * hit points and the attack multiplier. In a fight, OnBeginFight sets the gauge, AddPowerPoints
 * fills it, a strike commits the strike effects and empties it, and OnEndFight clears the gauge,
 * movement and the fight multipliers. Turn methods refill movement and clear the upkeep and
 * movement bonuses.
 */
namespace PRIREREN
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using PRIREREN.Effects;
	using PRIREREN.Enums;

	[Serializable]
	public abstract class SubUnit
	{
		/// <summary>
		/// XP below 1500 is level 0, below 5000 level 1, below 10000 level 2, otherwise 3; AddExp
		/// caps XP at 10000.
		/// </summary>
		private const int _level1Threshold = 1500;
		private const int _level2Threshold = 5000;
		private const int _level3Threshold = 10000;

		/// <summary>
		/// The upkeep multiplier and movement bonus are cleared by resetBonus on each turn; the
		/// city defense and PP multipliers are cleared by OnEndFight.
		/// </summary>
		private float _upkeepMultiplicator = 1.0f;
		private int _movementPointsBonus;
		private float _cityDefenseMultiplicator = 1.0f;
		private int _earnedPPMultiplicator = 1;

		/// <summary>
		/// Used only when SubUnitInfo lists no strike effects for this type; stays null until
		/// something is added or assigned.
		/// </summary>
		private List<Effect> _strikeEffects;
		private CivilizationType _civilization;

	

		protected int _movementPoints;
		protected float _hitPoints;
		protected float _currentPowerPoints;
		private int _expPoints;
		/// <summary>
		/// Not serialized, so a deserialized instance starts this strike count at 0.
		/// </summary>
		[NonSerialized]
		private int _fightUseTimes;
		public abstract TokenType RequiredToken {get;}
		public abstract int BattleRank { get; }

		public abstract SubUnit Clone ();

		protected SubUnit (CivilizationType civilization)
		{
			this._civilization = civilization;
			// MaxMovementPoints is virtual, so a subclass override runs here before the subclass
			// constructor body; the bonus is still 0.
			_movementPoints = MaxMovementPoints;
			_expPoints = 0;
			_currentPowerPoints = 0.0f;
		}

		// Info
		public virtual string Name {
			get {
				return SubUnitInfo.Instance.Name (this.Civilization, this.GetType ());
			}
		}

		public virtual string NamePath {
			get {
				return SubUnitInfo.Instance.NamePath (this.Civilization, this.GetType ());
			}
		}

		public virtual int MaxMovementPoints {
			get {
				return SubUnitInfo.Instance.MaxMovementPoints (this.Civilization, this.GetType ()) + _movementPointsBonus;
			}
		}

		public virtual int MaxHitPoints {
			get {
				return SubUnitInfo.Instance.MaxHitPoints (this.Civilization, this.GetType ());
			}
		}

		public virtual int MaxPowerPoints {
			get {
				return SubUnitInfo.Instance.MaxPowerPoints (this.Civilization, this.GetType ());
			}
		}

		public virtual int Cost {
			get {
				return SubUnitInfo.Instance.Cost (this.Civilization, this.GetType ());
			}
		}

		public virtual int UpKeep {
			get {
				// Convert.ToInt32 rounds halves to even: base upkeep 3 with multiplier 1.5 gives
				// 4.5, which becomes 4.
				return Convert.ToInt32(
					SubUnitInfo.Instance.Upkeep (this.Civilization, this.GetType()) * _upkeepMultiplicator);
			}
		}

		public float UpkeepMultiplicator {
			set {
				_upkeepMultiplicator = value;
			}
		}

		public virtual int Desertion {
			get {
				return SubUnitInfo.Instance.Desertion (this.Civilization, this.GetType ());
			}
		}

		public virtual string Description {
			get {
				string description = SubUnitInfo.Instance.Description (this.Civilization, this.GetType ());
				// Placeholder text when no description is found.
				return description != String.Empty ? description : "Lorem ipsum dolor sit amet, consectetur adipiscing elit. Vivamus laoreet risus vitae sem dapibus suscipit. Cras in neque et leo auctor fermentum ac ac mi. Vestibulum eget lacus lorem, eu accumsan lectus.";
			}
		}

		public virtual string DescriptionPath {
			get {
				return SubUnitInfo.Instance.DescriptionPath (this.Civilization, this.GetType ());
			}
		}

		public int MovementPointsBonus {
			get {return _movementPointsBonus;}
			set {_movementPointsBonus = value;}
		}

		public virtual IList<Effect> StrikeEffects {
			get {
				IList<Effect> effects = SubUnitInfo.Instance.StrikeEffects(this.Civilization, this.GetType());
				// Effects defined for the type take priority over this instance's own list.
				return (effects.Count != 0) ? effects : _strikeEffects;
			}
			set {
				// The value must be a List<Effect>; any other non-null IList makes the cast throw.
				_strikeEffects = (List<Effect>)value;
			}
		}

		protected void AddStrikeEffect (Effect effect) {
			if (_strikeEffects == null) {
				_strikeEffects = new List<Effect>();
			}
			_strikeEffects.Add(effect);
		}

		public CivilizationType Civilization {
			get { return _civilization; }
		}

		public int Level {
			get {
				if(_expPoints < _level1Threshold)
				{
					return 0;
				}
				if(_expPoints < _level2Threshold)
				{
					return 1;
				}
				if(_expPoints < _level3Threshold)
				{
					return 2;
				}
				return 3;
			}
		}

		public int GraphicMedianLevel {
			get {
				if (_expPoints < _level1Threshold) {
					// Each level is split at its midpoint (750, 3250, 7500) into seven stages from
					// 0 to 6: 4000 XP is level 1 and above 3250, so stage 3.
					return (_expPoints < 750) ? 0 : 1;
				}
				if(_expPoints < _level2Threshold)
				{
					return (_expPoints < (_level1Threshold + (_level2Threshold - _level1Threshold) / 2 )) ? 2 : 3;
				}
				if(_expPoints < _level3Threshold)
				{
					return (_expPoints < 7500) ? 4 : 5;
				}
				return 6;
			}
		}

		public int MovementPoints {
			get { return _movementPoints; }
			set { _movementPoints = value; }
		}

		public float HitPoints {
			get { return _hitPoints; }
			set {
				// Clamped to 0..RealMaxHitPoints, which depends on Level, so XP must be set before
				// hit points.
				_hitPoints = Math.Min (Math.Max (value,0), RealMaxHitPoints);
			}
		}

		public virtual float CurrentPowerPoints {
			get {
				return _currentPowerPoints;
			}
		}

		public int ExpPoints {
			get { return _expPoints; }
			set { _expPoints = value; }
		}

		public float CityDefenseMultiplicator {
			get { return _cityDefenseMultiplicator; }
			set { _cityDefenseMultiplicator = value; }
		}

		public int FightUseTimes {
			get { return _fightUseTimes;}
		}

		public void AddExp (int gainValue)
		{
			// Kept within 0..10000: 9800 plus 500 stores 10000.
			_expPoints = Math.Max (0, Math.Min (_expPoints + gainValue, _level3Threshold));
		}

		public bool IsDead {
			get {return _hitPoints <= 0;}
		}

		public virtual bool CanStrike {
			// A strike is available only once the gauge is full.
			get { return _currentPowerPoints >= MaxPowerPoints; }
		}

		public int RealMaxHitPoints {
			get { 
				switch (Level) {
				case 0: return MaxHitPoints;
				// With MaxHitPoints 90, 90 × 0.25 = 22.5 rounds to even as 22, so level 1 gives
				// 112.
				case 1: return MaxHitPoints + Convert.ToInt32 (Convert.ToDouble (MaxHitPoints) * 0.25);
				case 2: return MaxHitPoints + Convert.ToInt32 (Convert.ToDouble (MaxHitPoints) * 0.5);
				case 3: return MaxHitPoints + Convert.ToInt32 (Convert.ToDouble (MaxHitPoints) * 0.75);
				default: return MaxHitPoints;
				}
			}
		}

		public float AttackMultiplicator {
			get { 
				switch (Level) {
				case 0: return 1.0f;
				case 1: return 1.1f;
				case 2: return 1.25f;
				case 3: return 1.5f;
				default : return 0.0f;
				}
			}
		}

		public void DoMove ()
		{
			--_movementPoints;
			// Movement never drops below 0.
			_movementPoints = Math.Max (0, _movementPoints);
		}

		public void DoNextBoardTurn ()
		{
			_movementPoints = MaxMovementPoints;
			resetBonus ();
		}

		public void DoNextOnShipTurn ()
		{
			// On a ship movement is always 1, whatever the bonus.
			_movementPoints = 1;
			resetBonus ();
		}

		private void resetBonus ()
		{
			_upkeepMultiplicator = 1.0f;
			_movementPointsBonus = 0;
		}

		public void DoubleEarnedPP ()
		{
			_earnedPPMultiplicator = 2;
		}


		public virtual IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> ForceStrike (Unit playingUnit, Unit waitingUnit, bool burnPowerPoints)
		{
			// Commits the effects even with a partial gauge; burnPowerPoints decides whether the
			// gauge is emptied.
			return useStrikeEffects (playingUnit, waitingUnit, true, burnPowerPoints);
		}

		public virtual IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> PerformStrike (Unit playingUnit, Unit waitingUnit)
		{
			// Commits only with a full gauge and then always empties it.
			return useStrikeEffects (playingUnit, waitingUnit, false, true);
		}

		protected IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> useStrikeEffects (Unit playingUnit, Unit waitingUnit, bool forceStrike, bool burnPowerPoints)
		{
			// Counted even when the gauge is not full and nothing is committed.
			_fightUseTimes++;

			IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> logs = new List<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>>();
			// The first log entry is keyed by this striker and starts with an empty list of
			// changes.
			logs.Add (new KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>> (this, new List<KeyValuePair<SubUnit, float>> ()));

			if (forceStrike || _currentPowerPoints >= MaxPowerPoints) {
				// A working copy, so the StrikeEffects list is not changed while effects are
				// processed.
				List <Effect> effects = new List<Effect>();
				foreach (Effect effect in StrikeEffects) {
					effects.Add (effect);
				}
				// Effects are handled last-in first-out; effects returned by a commit are appended
				// and handled before the remaining originals, so the loop ends only once commits
				// stop returning new effects.
				while (effects.Count > 0) {
					Effect effect = effects [effects.Count - 1];
					IList<Effect> newEffects = effect.Commit (playingUnit, waitingUnit, logs);
					if (newEffects.Count > 0) {
						effects.AddRange (newEffects);
					}
					effects.Remove (effect);
				}
				if (burnPowerPoints) {
					resetPowerPoints (playingUnit);
				}
				
			}

			return logs;
		}

		private void resetPowerPoints(Unit owner)
		{
			// Starts at 0; if the owner has a personnage whose filter is empty or lists this type,
			// the gauge starts at its PowerBonus, assigned without the MaxPowerPoints clamp.
			_currentPowerPoints = 0.0f;
			PRIREREN.SubUnits.Personnage personnage = owner.GetPersonnage ();
			if (personnage != null) {
				if (personnage.PowerBonusSUFilter.Count == 0 || personnage.PowerBonusSUFilter.Contains(this.GetType())) {
					_currentPowerPoints = owner.GetPersonnage().PowerBonus;
				}
			}
		}

		public virtual void OnBeginFight (Unit owner)
		{
			resetPowerPoints(owner);
			_fightUseTimes = 0;
		}

		public virtual IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> FirstStrike (Unit playingUnit, Unit waitingUnit)
		{
			// Base members have no first strike and return an empty log.
			return new List<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> ();
		}

		public virtual void OnEndFight (bool wasAttacker)
		{
			_currentPowerPoints = 0.0f;
			// Movement drops to 0 until the next turn method refills it.
			_movementPoints = 0;
			_cityDefenseMultiplicator = 1.0f;
			_earnedPPMultiplicator = 1;
		}

		public virtual void AddPowerPoints (int PPToAdd)
		{
			// The amount is multiplied by 2 after DoubleEarnedPP until fight end, then clamped: 10
			// plus 15 doubled is 40, capped at a maximum of 30.
			_currentPowerPoints = Math.Min(Math.Max(_currentPowerPoints += PPToAdd * _earnedPPMultiplicator,0),MaxPowerPoints);
		}

		public virtual void SetPowerPoints (float value)
		{
			_currentPowerPoints = Math.Min (Math.Max (value, 0), MaxPowerPoints);
		}

		public virtual void KillThisSubUnit ()
		{
		}

		public virtual string PrintSubUnitCapabilities (bool displayEffects = false)
		{
			string result = string.Empty;
			result += Civilization + " " + this.GetType ().Name + ", " + Name + "\n";
			result += "\tVie: " + MaxHitPoints + "/" + RealMaxHitPoints + ", PP: " + CurrentPowerPoints + "/" + MaxPowerPoints + ", exPP: " + ExpPoints + ", last fight uses: "+_fightUseTimes+"\n";
			if (displayEffects) {
				foreach (Effect effect in StrikeEffects) {
					result += effect.PrintEffect () + "\n";
				}
			}
			return result;
		}

		/// <summary>
		/// Sums HealthVariationValue over health effects and collects distinct rows from line
		/// selectors; a weakest-member selector resets the rows to just -1, though later line
		/// selectors can still add rows. The list is sorted, so rows 3 and 1 become 1, 3.
		/// </summary>
		public KeyValuePair<float, List<int>> GetDamagesStatsAndRow ()
		{
			float damagesSum = 0.0f;
			List<int> rowList = new List<int> ();
			if (StrikeEffects != null && StrikeEffects.Count > 0) {


				foreach (Effect effect in StrikeEffects) {
					if (effect is HealthVariationEffect) {
						damagesSum += (effect as HealthVariationEffect).HealthVariationValue;
						foreach (UnitSelector unitSelector in effect.UnitSelectors) {
							if (unitSelector is LineNumberSelector) {
								int lineValue = (unitSelector as LineNumberSelector).Line;
								if (rowList.IndexOf (lineValue) == -1) {
									rowList.Add (lineValue);
								}
							} else if (unitSelector is WeakestSubUnitSelector) {
								rowList = new List<int> ();
								rowList.Add (-1);
							}
						}

					}
				}
			}
			rowList.Sort ();
			return new KeyValuePair<float,List<int>> (damagesSum, rowList);
		}

		public KeyValuePair<float,int> GetDamagesStats ()
		{
			// Total variation and number of health effects; no such effect gives (0, 0).
			float diceDamage = 0.0f;
			int nbAttack = 0;

			if (StrikeEffects != null && StrikeEffects.Count > 0) {

				foreach (Effect effect in StrikeEffects) {
					if (effect is HealthVariationEffect) {							
						nbAttack++;
						diceDamage += (effect as HealthVariationEffect).HealthVariationValue;
					}
				}

			}

			if (nbAttack > 0) {
				return new KeyValuePair<float, int> (diceDamage, nbAttack);
			} else {
				return new KeyValuePair<float, int> (0.0f, 0);
			}
		}

		public virtual float GetStrengthEvaluation ()
		{
			KeyValuePair<float,int> effects = GetDamagesStats ();

			// Only a negative total counts here; zero or positive gives 0.
			if(effects.Key >= 0.0f)
				return 0.0f;
			return effects.Key;


		}

		public virtual float GetHealingEvaluation()
		{
			KeyValuePair<float,int> effects = GetDamagesStats ();

			// Only a positive total counts here; zero or negative gives 0.
			if (effects.Key <= 0.0f) {
				return 0.0f;
			}
			return effects.Key;

		}


		protected SubUnit deepCopy (SubUnit target)
		{
			// XP is copied before hit points so the target's clamp uses the right level; power
			// points go through the SetPowerPoints clamp. The movement bonus and the upkeep and PP
			// multipliers keep the target's values, and the target stores the same effect list
			// object that StrikeEffects returned.
			target.MovementPoints = MovementPoints;
			target.ExpPoints = ExpPoints;
			target.SetPowerPoints (CurrentPowerPoints);
			target.HitPoints = HitPoints;

			target.CityDefenseMultiplicator = CityDefenseMultiplicator;
			target.StrikeEffects = StrikeEffects;
			return target;
		}

		public virtual int GetSubUnitExperienceWeight()
		{
			// Cost is scaled by 1.0, 1.1, 1.2 or 1.4 for levels 0 to 3 and rounded: cost 50 at
			// level 3 gives 70.
			float s = 1.0f;
			if (Level == 1) {
				s = 1.1f;
			}
			if (Level == 2) {
				s = 1.2f;
			}
			if (Level == 3) {
				s = 1.4f;
			}
			return Convert.ToInt32 (Cost * s);
		}

	}
}
