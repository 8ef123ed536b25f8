/*
 * Describes an item held by a Personnage: its costs, its power points that fill up toward a
 * maximum, its strike, defense and experience bonus values, and two effect lists. BeginStrike runs
 * the begin-fight effects and UseInFight the manual-use effects, each through commitEffects, which
 * files the damages under the holder. UseInFight and OnEndFight empty the power points, and
 * catalog templates are copied with Clone so each held item keeps its own points.
 */
using System;
using System.Collections.Generic;

using PRIREREN.Effects;
using PRIREREN.Enums;
using PRIREREN.SubUnits;

namespace PRIREREN.Items
{
    [Serializable]
    public class Item : IItem
    {
        private int _itemID;
        private TokenType _requiredToken;
        private int _maxPowerPoints;
        /// <summary>
        /// Kept between 0 and _maxPowerPoints by every setter; starts at 0.
        /// </summary>
        private float _currentPowerPoints;
        private int _buyCost;
        private int _sellCost;
        private bool _usableInFight;
        private float _strikeBonusAdditionnalMultiplicator;
        private bool _strikeBonusOnlyForShip;
        private float _defenseBonus;
        // System.Type is not serializable: the filter is saved as type names
        private List<string> _defenseBonusSUFilterNames;
        /// <summary>
        /// Rebuilt from the names on the first read of DefenseBonusSUFilter, so it is null after
        /// deserialization and after Clone.
        /// </summary>
        [NonSerialized]
        private List<Type> _defenseBonusSUFilter;
        private float _expBonus;
        private List<Effect> _beginFightEffects;
        private List<Effect> _manualUseEffects;

        public Item(int itemID, TokenType requiredToken, int maxPowerPoints, int buyCost, int sellCost, bool usableInFight,
                    float strikeBonusAdditionnalMultiplicator, bool strikeBonusOnlyForShip, float defenseBonus, List<Type> defenseBonusSUFilter,
                    float expBonus, List<Effect> beginFightEffects, List<Effect> manualUseEffects)
        {
            _itemID = itemID;
            _requiredToken = requiredToken;
            _maxPowerPoints = maxPowerPoints;
            _currentPowerPoints = 0.0f;
            _buyCost = buyCost;
            _sellCost = sellCost;
            _usableInFight = usableInFight;
            _strikeBonusAdditionnalMultiplicator = strikeBonusAdditionnalMultiplicator;
            _strikeBonusOnlyForShip = strikeBonusOnlyForShip;
            _defenseBonus = defenseBonus;
            // Only full type names are kept; defenseBonusSUFilter must not be null.
            _defenseBonusSUFilterNames = defenseBonusSUFilter.ConvertAll(delegate(Type t) { return t.FullName; });
            _expBonus = expBonus;
            _beginFightEffects = beginFightEffects;
            _manualUseEffects = manualUseEffects;
        }

        #region Properties

        public int ItemID { get { return _itemID; } }
        /// <summary>
        /// Texts come from localized keys such as Items/12/Name for item 12; a missing key is shown
        /// as the key itself.
        /// </summary>
        public string ItemName { get { return LocalizationManager.Instance.GetString("Items/" + _itemID + "/Name"); } }
        public string ItemDescription { get { return LocalizationManager.Instance.GetString("Items/" + _itemID + "/Description"); } }
        public string ItemAnnex { get { return LocalizationManager.Instance.GetString("Items/" + _itemID + "/Annex"); } }

        public int BuyCost { get { return _buyCost; } }
        public int SellCost { get { return _sellCost; } }

        public TokenType RequiredToken { get { return _requiredToken; } }
        public int MaxPowerPoints { get { return _maxPowerPoints; } }
        public float CurrentPowerPoints { get { return _currentPowerPoints; } }

        /// <summary>
        /// the item has manual use effects which are released in the strikes
        /// </summary>
        public bool UsableInFight { get { return _usableInFight; } }
        /// <summary>
        /// True only once the points are full; with a maximum of 0 it is always true.
        /// </summary>
        public bool CanStrike { get { return _currentPowerPoints >= _maxPowerPoints; } }

        public float StrikeBonusAdditionnalMultiplicator { get { return _strikeBonusAdditionnalMultiplicator; } }
        public bool StrikeBonusOnlyForShip { get { return _strikeBonusOnlyForShip; } }
        public float DefenseBonus { get { return _defenseBonus; } }
        public List<Type> DefenseBonusSUFilter
        {
            get
            {
                if (_defenseBonusSUFilter == null)
                {
                    // Names are resolved in the assembly that defines SubUnit; a name not found
                    // there becomes a null entry.
                    _defenseBonusSUFilter = _defenseBonusSUFilterNames.ConvertAll(delegate(string name) { return typeof(SubUnit).Assembly.GetType(name); });
                }
                return _defenseBonusSUFilter;
            }
        }
        public float ExpBonus { get { return _expBonus; } }

        public List<Effect> BeginFightEffects { get { return _beginFightEffects; } }
        public List<Effect> ManualUseEffects { get { return _manualUseEffects; } }

        #endregion Properties

        #region Power points

        public void AddPowerPoints(int PPToAdd)
        {
            // Example with a maximum of 10: 8 plus 5 gives 10, 8 minus 20 gives 0.
            _currentPowerPoints = Math.Min(Math.Max(_currentPowerPoints + PPToAdd, 0), _maxPowerPoints);
        }

        public void SetPowerPoints(float value)
        {
            _currentPowerPoints = Math.Min(Math.Max(value, 0), _maxPowerPoints);
        }

        #endregion Power points

        #region IItem

        /// <summary>
        /// Items do nothing on board turns.
        /// </summary>
        public void DoNextBoardTurn(BoardRulesManager boardRulesManager)
        {
        }

        /// <summary>
        /// Applies the begin fight effects, on the first strike of the holder
        /// </summary>
        public void BeginStrike(Unit playingUnit, Unit waitingUnit,
                                IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList)
        {
            commitEffects(_beginFightEffects, playingUnit, waitingUnit, authorTargetDamagesList);
        }

        /// <summary>
        /// Releases the manual use effects and burns the power points
        /// </summary>
        public void UseInFight(Unit playingUnit, Unit waitingUnit,
                               IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList)
        {
            commitEffects(_manualUseEffects, playingUnit, waitingUnit, authorTargetDamagesList);
            // CanStrike is not checked here; the points are emptied after the effects have run,
            // whatever they were.
            _currentPowerPoints = 0.0f;
        }

        public void OnEndFight()
        {
            // Power points do not carry over from one fight to the next.
            _currentPowerPoints = 0.0f;
        }

        public Item Clone()
        {
            // MemberwiseClone would share the lists with the template; new lists are made so the
            // clone can change its own, though the Effect objects in them stay shared. The cached
            // type list is dropped so the clone rebuilds it.
            Item clone = (Item)MemberwiseClone();
            clone._defenseBonusSUFilterNames = new List<string>(_defenseBonusSUFilterNames);
            clone._defenseBonusSUFilter = null;
            clone._beginFightEffects = new List<Effect>(_beginFightEffects);
            clone._manualUseEffects = new List<Effect>(_manualUseEffects);
            return clone;
        }

        #endregion IItem

        private void commitEffects(List<Effect> itemEffects, Unit playingUnit, Unit waitingUnit,
                                   IList<KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>> authorTargetDamagesList)
        {
            // The holder is the first Personnage of the playing unit whose HasItem accepts this
            // item; when none does, Find yields null and the records are filed under null.
            SubUnit holder = playingUnit.SubUnits.Find(delegate(SubUnit subUnit) { return subUnit is Personnage && (subUnit as Personnage).HasItem(this); });

            foreach (Effect itemEffect in itemEffects)
            {
                // each effect logs its damages under the holder
                authorTargetDamagesList.Add(new KeyValuePair<SubUnit, IList<KeyValuePair<SubUnit, float>>>(holder, new List<KeyValuePair<SubUnit, float>>()));

                List<Effect> effects = new List<Effect>();
                effects.Add(itemEffect);
                // Effects run as a stack: follow-ups returned by Commit are pushed and the last
                // one runs first, until none remain; a null or empty return ends that branch.
                while (effects.Count > 0)
                {
                    Effect effect = effects[effects.Count - 1];
                    effects.Remove(effect);
                    // Every Commit shares the one damage list, so records from follow-ups land
                    // after the holder entry added for this effect.
                    IList<Effect> newEffects = effect.Commit(playingUnit, waitingUnit, authorTargetDamagesList);
                    if (newEffects != null)
                    {
                        effects.AddRange(newEffects);
                    }
                }
            }
        }

        #region Evaluation methods

        /// <summary>
        /// Sums only the negative health variations of the manual-use effects, so the result is 0
        /// or below; effects of -30, -20 and +15 give -50.
        /// </summary>
        public float GetStrengthEvaluation()
        {
            float score = 0.0f;
            foreach (Effect effect in _manualUseEffects)
            {
                if (effect is HealthVariationEffect && (effect as HealthVariationEffect).HealthVariationValue < 0)
                {
                    score += (effect as HealthVariationEffect).HealthVariationValue;
                }
            }
            return score;
        }

        /// <summary>
        /// Mirror of GetStrengthEvaluation for positive variations: the same effects give 15.
        /// </summary>
        public float GetHealingEvaluation()
        {
            float score = 0.0f;
            foreach (Effect effect in _manualUseEffects)
            {
                if (effect is HealthVariationEffect && (effect as HealthVariationEffect).HealthVariationValue > 0)
                {
                    score += (effect as HealthVariationEffect).HealthVariationValue;
                }
            }
            return score;
        }

        #endregion Evaluation methods

        /// <summary>
        /// Debug text with the current state and every effect.
        /// </summary>
        public string PrintItem()
        {
            string result = "Item " + _itemID + ", " + ItemName + "\n";
            result += "\tPP: " + _currentPowerPoints + "/" + _maxPowerPoints + " (" + _requiredToken + "), utilisable: " + _usableInFight + "\n";
            result += "\tbonus frappe: " + _strikeBonusAdditionnalMultiplicator + (_strikeBonusOnlyForShip ? " (bateaux)" : "") + ", défense: " + _defenseBonus + ", exp: " + _expBonus + "\n";
            foreach (Effect effect in _beginFightEffects)
            {
                result += "début de combat: " + effect.PrintEffect() + "\n";
            }
            foreach (Effect effect in _manualUseEffects)
            {
                result += "utilisation: " + effect.PrintEffect() + "\n";
            }
            return result;
        }
    }
}
