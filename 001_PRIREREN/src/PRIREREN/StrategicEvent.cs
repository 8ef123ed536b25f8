/*
 * Draws one strategic event for the current player and applies it in one or two stages.
 * ApplyIfPossible first checks the scenario's restrictors. It then branches on the event ID, looks
 * for valid targets on the board, and either changes the board at once or only records targets in
 * per-draw fields (sub-units with regions, items, cities, buildings, units, regions, focus region)
 * and builds the display texts. For events with a puzzle, GetRuleManager builds the puzzle rules
 * from the stored goals. ApplyWithResults later turns the number of filled gauges into a graded
 * outcome on those recorded targets, so it must follow a successful ApplyIfPossible for the same
 * event.
 */
using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Scenarii;
using PRIREREN.Enums;
using PRIREREN.Items;
using PRIREREN.SubUnits;
using PRIREREN.RuleManagers;

namespace PRIREREN
{
    /// <summary>
    /// One instance per event definition, reused across draws: every target field below is per-draw
    /// state that ApplyIfPossible clears and rebuilds. The nested text container is marked
    /// serializable too, so the texts can be serialized together with the event.
    /// </summary>
    [System.Serializable]
    public class StrategicEvent
    {
        /// <summary>
        /// _id selects the branch in both ApplyIfPossible and ApplyWithResults; _typeID is only
        /// stored and exposed through TypeID here.
        /// </summary>
        int _id;
        int _typeID;
        /// <summary>
        /// Decides whether GetRuleManager builds a puzzle rule manager or returns null.
        /// </summary>
        bool _puzzleGame;

        /// <summary>
        /// Set only by ApplyWithResults. ApplyIfPossible never resets it, so before the first
        /// result it is null, and afterwards it holds the last result until the next one replaces
        /// it.
        /// </summary>
        DynamicParametricTextContainer _resultText;
        /// <summary>
        /// Name, description and annexe are replaced only on paths that build them. After a false
        /// return they can still hold an earlier draw's texts, except in cases 13 and 43, which set
        /// them before returning false.
        /// </summary>
        DynamicParametricTextContainer _name;
        DynamicParametricTextContainer _description;
        DynamicParametricTextContainer _annexe;

        /// <summary>
        /// Region the display should focus on. It is reset to 0 at every attempt and stays 0 in
        /// cases that pick no single place, such as 1, 2, 5, 6, 9, 13 and 43.
        /// </summary>
        int _focusedRegion;

        /// <summary>
        /// Each chosen sub-unit is mapped to the region its unit stood in when it was picked. The
        /// origin therefore survives later executions, teleports or removals. Dictionary.Add throws
        /// on a repeated key, which is one reason the map is cleared before each draw.
        /// </summary>
        Dictionary<SubUnit, int> _subUnitAtRegionList = new Dictionary<SubUnit, int>();
        /// <summary>
        /// Personnage paired with the item it lost in event 2 or the item it received in event 47.
        /// </summary>
        Dictionary<SubUnit, Item> _personnageItemList = new Dictionary<SubUnit, Item>();
        /// <summary>
        /// Private scratch lists that hand targets from ApplyIfPossible to ApplyWithResults, which
        /// reads them at index 0. They hold a building (11), a city (11, 12), a ship (16) or a
        /// region (20, 21, 39), with at most one entry each per draw.
        /// </summary>
        List<BuildingType> _buildingsForEvent = new List<BuildingType>();
        List<City> _citiesForEvent = new List<City>();
        List<Unit> _unitsForEvent = new List<Unit>();
        List<int> _regionsForEvent = new List<int>();

        /// <summary>
        /// Token goals passed on to the puzzle rule manager. The constructor stores the caller's
        /// dictionary itself rather than a copy, so later changes by the caller are seen here.
        /// </summary>
        Dictionary<TokenType, int> _goals;

        /// <summary>
        /// Only identity, the puzzle flag and goals are set here. Every text stays null until an
        /// ApplyIfPossible path builds it, so reading Name or Description before a successful draw
        /// yields null.
        /// </summary>
        public StrategicEvent(int id, int typeID, bool puzzleGame, Dictionary<TokenType, int> goals)
        {
            _id = id;
            _typeID = typeID;
            _puzzleGame = puzzleGame;
            _goals = goals;
        }

        public bool HasPuzzleGame
        {
            get { return _puzzleGame; }
        }

        public DynamicParametricTextContainer ResultText
        {
            get { return _resultText; }
        }

        public DynamicParametricTextContainer Name
        {
            get { return _name; }
        }

        public DynamicParametricTextContainer Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Returns the live dictionary rather than a snapshot, so a caller holding it sees it
        /// cleared and refilled by the next ApplyIfPossible and by case 15 of ApplyWithResults.
        /// </summary>
        public Dictionary<SubUnit, int> SubUnitAtRegion
        {
            get { return _subUnitAtRegionList; }
        }

        public Dictionary<SubUnit, Item> PersonnageItemList
        {
            get { return _personnageItemList; }
        }

        public int FocusedRegion
        {
            get { return _focusedRegion; }
        }

        public int ID
        {
            get { return _id; }
        }

        public int TypeID
        {
            get { return _typeID; }
        }

        public DynamicParametricTextContainer Annexe
        {
            get { return _annexe; }
        }

        /// <summary>
        /// Tries to fire the event for the current player and reports whether it fired. It returns
        /// false when the scenario forbids the ID, when the ID has no case, or when no valid target
        /// exists. Some cases change the board immediately (executions, movement, teleports, city
        /// damage, new units, ownership, healing). Others only pick targets and leave the effect to
        /// ApplyWithResults. On true, the display texts describe the chosen targets.
        /// </summary>
        public bool ApplyIfPossible(BoardRulesManager boardRulesManager)
        {
            // Wipe all per-draw results first, so that targets from the previous draw cannot leak
            // into this one or collide with new keys in Dictionary.Add.
            _subUnitAtRegionList.Clear();
            _personnageItemList.Clear();
            _unitsForEvent.Clear();
            _citiesForEvent.Clear();
            _regionsForEvent.Clear();
            _buildingsForEvent.Clear();
            _focusedRegion = 0;

            Logger.Log("[StrategicEvent] applyIfPossible evt " + _id);

            // The scenario may veto this event ID. The check runs before any board change, so a
            // vetoed draw leaves the board and the recorded targets untouched, apart from the
            // clearing above.
            if (!ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new StrategicEventPullingEvent(_id), false))
            {
                return false;
            }

            switch (_id)
            {
                case 1:
                    {
                        // Candidates are units of the current civilization that have at least one
                        // sub-unit and no hero. One is picked uniformly at random.
                        IList<Unit> units = new List<Unit>();
                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            if (unit.Civilization == boardRulesManager.BoardState.CurrentCivilization && unit.GetHero() == null && unit.SubUnits.Count > 0)
                            {
                                units.Add(unit);
                            }
                        }

                        if (units.Count == 0)
                        {
                            return false;
                        }

                        Unit targetUnit = units[RandomGenerator.Instance.Next(units.Count)];
                        SubUnit targetSubUnit = null;
                        int maxDesertion = 0;

                        // Keep the sub-unit with the highest Desertion. The null test makes the
                        // first sub-unit the default even when every value is 0 or below, and
                        // strict > keeps the earliest on ties. Example: values 2, 5, 5 select the
                        // second sub-unit.
                        foreach (SubUnit subUnit in targetUnit.SubUnits)
                        {
                            if (subUnit.Desertion > maxDesertion || targetSubUnit == null)
                            {
                                targetSubUnit = subUnit;
                                maxDesertion = subUnit.Desertion;
                            }
                        }

                        // The region is recorded before ExecuteSubUnit, so the display can still
                        // show where the executed sub-unit stood.
                        _subUnitAtRegionList.Add(targetSubUnit, boardRulesManager.GetRegionForUnit(targetUnit));

                        boardRulesManager.ExecuteSubUnit(targetSubUnit, 1, true);

                        _name = new DynamicParametricTextContainer("Events/1/Name");
                        _description = new DynamicParametricTextContainer("Events/1/Description");
                        _annexe = new DynamicParametricTextContainer("Events/1/Annex");

                        return true;
                    }

                case 2:
                    {
                        // A unit is appended once per non-null item slot. A unit carrying three
                        // items is therefore three times as likely to be drawn as one carrying a
                        // single item.
                        IList<Unit> units = new List<Unit>();
                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            if (unit.Civilization == boardRulesManager.BoardState.CurrentCivilization && unit.GetUnitsItemList().Length != 0)
                            {
                                for (int itemSlot = 0; itemSlot < unit.GetUnitsItemList().Length; itemSlot++)
                                {
                                    if (unit.GetUnitsItemList()[itemSlot] != null)
                                    {
                                        units.Add(unit);
                                    }
                                }
                            }
                        }

                        if (units.Count > 0)
                        {
                            Unit targetUnit = units[RandomGenerator.Instance.Next(units.Count)];
                            // Only non-null slots are collected, so the random index always lands
                            // on a real item.
                            List<Item> itemList = new List<Item>();
                            for (int i = 0; i < targetUnit.GetUnitsItemList().Length; i++)
                            {
                                if (targetUnit.GetUnitsItemList()[i] != null)
                                {
                                    itemList.Add(targetUnit.GetUnitsItemList()[i]);
                                }
                            }

                            Item removedItem = itemList[RandomGenerator.Instance.Next(itemList.Count)];
                            // The pair is recorded before the removal, so the display can still
                            // name both the lost item and the Personnage that carried it.
                            _personnageItemList.Add(targetUnit.GetPersonnage(), removedItem);
                            targetUnit.GetPersonnage().RemoveItemFromInventory(removedItem, true);

                            _name = new DynamicParametricTextContainer("Events/2/Name");
                            _description = new DynamicParametricTextContainer("Events/2/Description");
                            _annexe = new DynamicParametricTextContainer("Events/2/Annex");
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                case 3:
                    {
                        // Any army of the current civilization qualifies, whatever its contents.
                        // All of its sub-units then have MovementPoints set to 0.
                        List<Army> targetArmy = new List<Army>();
                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            if (unit is Army && unit.Civilization == boardRulesManager.BoardState.CurrentCivilization)
                            {
                                targetArmy.Add(unit as Army);
                            }
                        }

                        if (targetArmy.Count > 0)
                        {
                            Army army = targetArmy[RandomGenerator.Instance.Next(targetArmy.Count)];
                            foreach (SubUnit subUnit in army.SubUnits)
                            {
                                subUnit.MovementPoints = 0;
                            }
                            // The army's current region name is passed as the parameter of both
                            // the title and the description, and the same region becomes the
                            // focus.
                            _name = new DynamicParametricTextContainer("Events/3/Name", new string[] { MapInfo.Instance.GetRegionName(boardRulesManager.GetRegionForUnit(army)) });
                            _description = new DynamicParametricTextContainer("Events/3/Description", new string[] { MapInfo.Instance.GetRegionName(boardRulesManager.GetRegionForUnit(army)) });
                            _annexe = new DynamicParametricTextContainer("Events/3/Annex");
                            _focusedRegion = boardRulesManager.GetRegionForUnit(army);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                case 4:
                    {
                        // Candidates are current-player units outside the capital region that have
                        // sub-units. A unit whose only sub-unit is a Personnage is excluded, while
                        // a Personnage together with other sub-units still qualifies.
                        List<Unit> unitsAndSubunits = new List<Unit>();
                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization &&
                            boardRulesManager.GetRegionForUnit(unit) != boardRulesManager.GetCapitalForCivilization(boardRulesManager.GetCurrentPlayer().Civilization))
                            {
                                if (unit.SubUnits.Count != 1 || !(unit.SubUnits[0] is Personnage))
                                {
                                    if (unit.SubUnits.Count > 0)
                                    {
                                        unitsAndSubunits.Add(unit);
                                    }
                                }
                            }
                        }

                        if (unitsAndSubunits.Count > 0)
                        {
                            Unit targetUnit = unitsAndSubunits[RandomGenerator.Instance.Next(unitsAndSubunits.Count)];
                            // Both the unit and then one of its sub-units are picked uniformly at
                            // random, so a sub-unit in a small unit is more likely to be chosen
                            // than one in a large unit.
                            SubUnit targetSubUnit = targetUnit.SubUnits[RandomGenerator.Instance.Next(targetUnit.SubUnits.Count)];
                            // The source region is read before the teleport, because the recorded
                            // origin and the focus must show where the sub-unit came from, not
                            // where it ended up.
                            int sourceRegion = boardRulesManager.GetRegionForUnit(targetUnit);
                            // The new army only packages the chosen sub-unit into the list
                            // TeleportSubUnits takes, with the capital as destination. When the
                            // teleport fails, false is returned before any text or record is
                            // written.
                            Army newArmy = new Army(string.Empty, boardRulesManager.GetCurrentPlayer().Civilization);
                            newArmy.AddSubUnit(targetSubUnit);

                            if (boardRulesManager.TeleportSubUnits(targetUnit, newArmy.SubUnits, boardRulesManager.GetCapitalForCivilization(boardRulesManager.GetCurrentPlayer().Civilization)))
                            {
                                _name = new DynamicParametricTextContainer("Events/4/Name");
                                _description = new DynamicParametricTextContainer("Events/4/Description");
                                _annexe = new DynamicParametricTextContainer("Events/4/Annex");
                                _subUnitAtRegionList.Add(targetSubUnit, sourceRegion);
                                _focusedRegion = sourceRegion;
                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }

                case 5:
                    {
                        // Every Mythique or Pretre of the current player has MovementPoints set to
                        // 0, not just one of them. The event counts as fired as soon as at least
                        // one such sub-unit exists.
                        bool isValid = false;

                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                            {
                                foreach (SubUnit subUnit in unit.SubUnits)
                                {
                                    if (subUnit is Mythique || subUnit is Pretre)
                                    {
                                        isValid = true;
                                        subUnit.MovementPoints = 0;
                                    }
                                }
                            }
                        }

                        if (isValid)
                        {
                            _name = new DynamicParametricTextContainer("Events/5/Name");
                            _description = new DynamicParametricTextContainer("Events/5/Description");
                            _annexe = new DynamicParametricTextContainer("Events/5/Annex");
                        }

                        return isValid;
                    }

                case 6:
                    {
                        // Every Cavalerie or Eclaireur of the current player has MovementPoints
                        // set to exactly 1, whatever it had before. One at 0 therefore gains a
                        // point, and one at 3 drops to 1.
                        bool isValid = false;

                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                            {
                                foreach (SubUnit subUnit in unit.SubUnits)
                                {
                                    if (subUnit is Cavalerie || subUnit is Eclaireur)
                                    {
                                        isValid = true;
                                        subUnit.MovementPoints = 1;
                                    }
                                }
                            }
                        }

                        if (isValid)
                        {
                            _name = new DynamicParametricTextContainer("Events/6/Name");
                            _description = new DynamicParametricTextContainer("Events/6/Description");
                            _annexe = new DynamicParametricTextContainer("Events/6/Annex");
                        }

                        return isValid;
                    }

                case 7:
                    {
                        // Requires the player's hero unit. Only the hero sub-unit is stopped,
                        // whereas case 10 stops every sub-unit of the unit that contains the hero.
                        Unit heroUnit = boardRulesManager.GetHeroUnitForPlayer(boardRulesManager.GetCurrentPlayer());

                        if (heroUnit == null)
                        {
                            return false;
                        }

                        boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()).MovementPoints = 0;
                        _name = new DynamicParametricTextContainer("Events/7/Name");
                        _description = new DynamicParametricTextContainer("Events/7/Description", new string[] { boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()).Name });
                        _annexe = new DynamicParametricTextContainer("Events/7/Annex");
                        _subUnitAtRegionList.Add(boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()), boardRulesManager.GetRegionForUnit(heroUnit));
                        _focusedRegion = boardRulesManager.GetRegionForUnit(heroUnit);

                        return true;
                    }

                case 8:
                    {
                        // Moves only the hero, packaged in a new army, to the current
                        // civilization's capital. Texts, origin and focus are written before
                        // TeleportSubUnits, whose result becomes the return value.
                        Unit heroUnit = boardRulesManager.GetHeroUnitForPlayer(boardRulesManager.GetCurrentPlayer());

                        if (heroUnit == null)
                        {
                            return false;
                        }

                        int sourceRegion = boardRulesManager.GetRegionForUnit(heroUnit);
                        Army newHeroArmy = new Army("movedHero", boardRulesManager.GetCurrentPlayer().Civilization);
                        newHeroArmy.AddSubUnit(boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()));
                        _name = new DynamicParametricTextContainer("Events/8/Name");
                        _description = new DynamicParametricTextContainer("Events/8/Description", new string[] { boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()).Name });
                        _annexe = new DynamicParametricTextContainer("Events/8/Annex", new string[] { boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()).Name });
                        _subUnitAtRegionList.Add(boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()), sourceRegion);
                        _focusedRegion = sourceRegion;

                        return boardRulesManager.TeleportSubUnits(heroUnit, newHeroArmy.SubUnits, boardRulesManager.GetCapitalForCivilization(boardRulesManager.GetCurrentPlayer().Civilization));
                    }

                case 9:
                    {
                        // Executes two sub-units one after the other. The candidate lists are
                        // rebuilt on each pass, so the second choice reads the board after the
                        // first ExecuteSubUnit.
                        int numberOfSubUnits = 2;
                        for (int number = 0; number < numberOfSubUnits; number++)
                        {
                            List<SubUnit> subUnitOfTargetCivilization = new List<SubUnit>();
                            List<Unit> unitOfTargetCivilization = new List<Unit>();
                            foreach (Unit unit in boardRulesManager.BoardState.Units)
                            {
                                if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                                {
                                    foreach (SubUnit subUnit in unit.SubUnits)
                                    {
                                        if (!(subUnit is Personnage))
                                        {
                                            subUnitOfTargetCivilization.Add(subUnit);
                                            if (!unitOfTargetCivilization.Contains(unit))
                                            {
                                                unitOfTargetCivilization.Add(unit);
                                            }
                                        }
                                    }
                                }
                            }

                            // Pass 0 needs at least 2 non-Personnage candidates and pass 1 at
                            // least 1 (numberOfSubUnits - number). With fewer than two candidates
                            // the event aborts before executing anything. A false on pass 1 would
                            // come after one sub-unit has already been executed.
                            if (subUnitOfTargetCivilization.Count >= numberOfSubUnits - number && unitOfTargetCivilization.Count > 0)
                            {
                                // Find the lowest HitPoints among the candidates, then pick
                                // randomly among units holding a sub-unit at or below it, and
                                // within that unit among such sub-units. Example: HP 4 in unit A
                                // and HP 9 and 4 in unit B choose A or B, then the sub-unit with
                                // 4.
                                float lowestHPValue = subUnitOfTargetCivilization[0].HitPoints;

                                foreach (SubUnit subUnit in subUnitOfTargetCivilization)
                                {
                                    if (subUnit.HitPoints < lowestHPValue)
                                    {
                                        lowestHPValue = subUnit.HitPoints;
                                    }
                                }

                                List<Unit> unitsWithLowestHp = unitOfTargetCivilization.FindAll(unit => unit.SubUnits.Exists(subUnit => !(subUnit is Personnage) && subUnit.HitPoints <= lowestHPValue));

                                Unit targetUnit = unitsWithLowestHp[RandomGenerator.Instance.Next(unitsWithLowestHp.Count)];

                                List<SubUnit> subUnitWithLowestHpInUnit = targetUnit.SubUnits.FindAll(subUnit => !(subUnit is Personnage) && subUnit.HitPoints <= lowestHPValue);

                                SubUnit targetSubUnit = subUnitWithLowestHpInUnit[RandomGenerator.Instance.Next(subUnitWithLowestHpInUnit.Count)];

                                // Origin is recorded before the execution, in the same way as in
                                // case 1.
                                _subUnitAtRegionList.Add(targetSubUnit, boardRulesManager.GetRegionForUnit(targetUnit));

                                boardRulesManager.ExecuteSubUnit(targetSubUnit, 1, true);
                            }
                            else
                            {
                                return false;
                            }
                        }

                        _name = new DynamicParametricTextContainer("Events/9/Name");
                        _description = new DynamicParametricTextContainer("Events/9/Description");
                        _annexe = new DynamicParametricTextContainer("Events/9/Annex");
                        return true;
                    }

                case 10:
                    {
                        Unit heroUnit = boardRulesManager.GetHeroUnitForPlayer(boardRulesManager.GetCurrentPlayer());

                        if (heroUnit == null)
                        {
                            return false;
                        }

                        // Unlike case 7, every sub-unit sharing the hero's unit is stopped, not
                        // only the hero.
                        foreach (SubUnit subUnit in heroUnit.SubUnits)
                        {
                            subUnit.MovementPoints = 0;
                        }

                        _name = new DynamicParametricTextContainer("Events/10/Name");
                        _description = new DynamicParametricTextContainer("Events/10/Description", new string[] { boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()).Name });
                        _annexe = new DynamicParametricTextContainer("Events/10/Annex");
                        _subUnitAtRegionList.Add(boardRulesManager.GetHeroForPlayer(boardRulesManager.GetCurrentPlayer()), boardRulesManager.GetRegionForUnit(heroUnit));
                        _focusedRegion = boardRulesManager.GetRegionForUnit(heroUnit);

                        return true;
                    }

                case 11:
                    {
                        // City sites from 1 to RegionCount that the current player owns and whose
                        // city has at least one building.
                        List<City> validCities = new List<City>();
                        for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
                        {
                            if (MapInfo.Instance.IsCitySite(i) && boardRulesManager.BoardState.OwnerForRegion(i) == boardRulesManager.GetCurrentPlayer() && boardRulesManager.GetCityForRegion(i).GetBuildingsNumber() > 0)
                            {
                                validCities.Add(boardRulesManager.GetCityForRegion(i));
                            }
                        }

                        if (validCities.Count > 0)
                        {
                            City targetCity = validCities[RandomGenerator.Instance.Next(validCities.Count)];
                            _citiesForEvent.Add(targetCity);
                            // A random built building is named in the description in every case.
                            // It is stored for ApplyWithResults only when CanDestroyBuildingAtCity
                            // allows it, so an indestructible pick can never be destroyed later.
                            BuildingType building = targetCity.GetBuildedBuildings()[RandomGenerator.Instance.Next(targetCity.GetBuildingsNumber())];
                            if (boardRulesManager.CanDestroyBuildingAtCity(targetCity, building))
                            {
                                _buildingsForEvent.Add(building);
                            }

                            _name = new DynamicParametricTextContainer("Events/11/Name");
                            _description = new DynamicParametricTextContainer("Events/11/Description", new string[] { LocalizationManager.Instance.GetString(building.ToString() + "/Name"), MapInfo.Instance.GetCityName(boardRulesManager.GetRegionForCity(targetCity)) });
                            _annexe = new DynamicParametricTextContainer("Events/11/Annex");
                            _focusedRegion = boardRulesManager.GetRegionForCity(targetCity);

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                case 12:
                    {
                        List<City> validCities = new List<City>();
                        for (int i = 1; i <= MapInfo.Instance.RegionCount; i++)
                        {
                            // Only owned cities with Level above 2 qualify. Nothing happens to the
                            // city yet, because ApplyWithResults destroys buildings according to
                            // the gauges.
                            if (MapInfo.Instance.IsCitySite(i) && boardRulesManager.BoardState.OwnerForRegion(i) == boardRulesManager.GetCurrentPlayer() && boardRulesManager.GetCityForRegion(i).Level > 2)
                            {
                                validCities.Add(boardRulesManager.GetCityForRegion(i));
                            }
                        }
                        if (validCities.Count > 0)
                        {
                            City targetCity = validCities[RandomGenerator.Instance.Next(validCities.Count)];
                            _citiesForEvent.Add(targetCity);
                            _name = new DynamicParametricTextContainer("Events/12/Name");
                            _description = new DynamicParametricTextContainer("Events/12/Description", new string[] { MapInfo.Instance.GetCityName(boardRulesManager.GetRegionForCity(targetCity)) });
                            _annexe = new DynamicParametricTextContainer("Events/12/Annex");
                            _focusedRegion = boardRulesManager.GetRegionForCity(targetCity);
                        }

                        return validCities.Count > 0;
                    }

                case 13:
                    {
                        // Every ship of the current player qualifies, not one chosen at random.
                        // Each of its sub-units loses 30 percent of RealMaxHitPoints, and
                        // RemoveDeadSubUnits is then called on that ship.
                        bool isValid = false;

                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization && unit is Ship)
                            {
                                isValid = true;
                                foreach (SubUnit subUnit in unit.SubUnits)
                                {
                                    // Multiplying before dividing keeps precision if
                                    // RealMaxHitPoints is an integer. A maximum of 50 loses 1500 /
                                    // 100 = 15; dividing first would give 30 / 100 = 0.
                                    subUnit.HitPoints -= subUnit.RealMaxHitPoints * 30 / 100;
                                }
                                unit.RemoveDeadSubUnits();
                            }
                        }

                        // Texts are set even when no ship exists. Only the false return tells the
                        // caller that the event did not fire.
                        _name = new DynamicParametricTextContainer("Events/13/Name");
                        _description = new DynamicParametricTextContainer("Events/13/Description");
                        _annexe = new DynamicParametricTextContainer("Events/13/Annex");

                        return isValid;
                    }

                case 15:
                    {
                        // Offered only if the current civilization lost a fight in the previous
                        // turn. Here it just picks up to two distinct non-Personnage sub-units;
                        // ApplyWithResults decides how many of them are executed.
                        if (boardRulesManager.BoardState.HasLostFightInPreviousTurn(boardRulesManager.GetCurrentPlayer().Civilization))
                        {
                            List<SubUnit> subUnits = new List<SubUnit>();
                            foreach (Unit unit in boardRulesManager.BoardState.Units)
                            {
                                if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                                {
                                    foreach (SubUnit subUnit in unit.SubUnits)
                                    {
                                        if (!(subUnit is Personnage))
                                        {
                                            subUnits.Add(subUnit);
                                        }
                                    }
                                }
                            }

                            if (subUnits.Count > 0)
                            {
                                int max = subUnits.Count;
                                // max < 2 ? max : 2 equals min(count, 2). Each pick is removed
                                // from the pool, so the same sub-unit cannot be drawn twice.
                                // Example: one candidate yields one pick, five candidates yield
                                // two.
                                for (int i = 0; i < (max < 2 ? max : 2); i++)
                                {
                                    SubUnit targetSubUnit = subUnits[RandomGenerator.Instance.Next(subUnits.Count)];
                                    subUnits.Remove(targetSubUnit);
                                    // GetSubUnitUnit maps the sub-unit back to its containing
                                    // unit, whose region is recorded as the origin.
                                    _subUnitAtRegionList.Add(targetSubUnit, boardRulesManager.GetRegionForUnit(boardRulesManager.GetSubUnitUnit(targetSubUnit)));
                                    _name = new DynamicParametricTextContainer("Events/15/Name");
                                    _description = new DynamicParametricTextContainer("Events/15/Description");
                                    _annexe = new DynamicParametricTextContainer("Events/15/Annex");
                                }

                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }

                case 16:
                    {
                        List<Ship> ships = new List<Ship>();
                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization && unit is Ship)
                            {
                                ships.Add(unit as Ship);
                            }
                        }
                        if (ships.Count > 0)
                        {
                            // The ship is only stored and focused here; ApplyWithResults removes
                            // it from the board with fewer than 3 gauges.
                            Ship shipForEvent = ships[RandomGenerator.Instance.Next(ships.Count)];
                            _name = new DynamicParametricTextContainer("Events/16/Name");
                            _description = new DynamicParametricTextContainer("Events/16/Description");
                            _annexe = new DynamicParametricTextContainer("Events/16/Annex");
                            _unitsForEvent.Add(shipForEvent);
                            _focusedRegion = boardRulesManager.GetRegionForUnit(shipForEvent);

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                case 18:
                    {
                        List<City> validCities = new List<City>();
                        // Owned city sites whose city has Level above 0, capitals excluded. The
                        // chosen city is destroyed immediately, with no graded result afterwards.
                        for (int i = 1; i <= 80; i++)
                        {
                            if (MapInfo.Instance.IsCitySite(i) && boardRulesManager.BoardState.OwnerForRegion(i) == boardRulesManager.GetCurrentPlayer() && 
                            boardRulesManager.GetCityForRegion(i).Level > 0 && !boardRulesManager.IsCapital(i))
                            {
                                validCities.Add(boardRulesManager.GetCityForRegion(i));
                            }
                        }
                        if (validCities.Count > 0)
                        {
                            City targetCity = validCities[RandomGenerator.Instance.Next(validCities.Count)];
                            targetCity.Destroy();
                            _name = new DynamicParametricTextContainer("Events/18/Name");
                            _description = new DynamicParametricTextContainer("Events/18/Description", new string[] { MapInfo.Instance.GetCityName(boardRulesManager.GetRegionForCity(targetCity)) });
                            _annexe = new DynamicParametricTextContainer("Events/18/Annex");
                            _focusedRegion = boardRulesManager.GetRegionForCity(targetCity);

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                case 19:
                    {
                        List<City> validCities = new List<City>();
                        for (int i = 1; i <= 80; i++)
                        {
                            // Owned cities with DefenseLevel above 0 lose reduceDefenseLevelAmount
                            // levels. The description shows the measured drop (old minus new), so
                            // a city going from 3 to 2 displays 1.
                            if (MapInfo.Instance.IsCitySite(i) && boardRulesManager.BoardState.OwnerForRegion(i) == boardRulesManager.GetCurrentPlayer() && 
                            boardRulesManager.GetCityForRegion(i).DefenseLevel > 0)
                            {
                                validCities.Add(boardRulesManager.GetCityForRegion(i));
                            }
                        }
                        if (validCities.Count > 0)
                        {
                            City targetCity = validCities[RandomGenerator.Instance.Next(validCities.Count)];
                            int oldDefenseLevel = targetCity.DefenseLevel;
                            int reduceDefenseLevelAmount = 1;
                            for (int i = 0; i < reduceDefenseLevelAmount; i++)
                            {
                                targetCity.DefenseLevel--;
                            }
                            _name = new DynamicParametricTextContainer("Events/19/Name");
                            _description = new DynamicParametricTextContainer("Events/19/Description", new string[] { MapInfo.Instance.GetCityName(boardRulesManager.GetRegionForCity(targetCity)), (oldDefenseLevel - targetCity.DefenseLevel).ToString() });
                            _annexe = new DynamicParametricTextContainer("Events/19/Annex");
                            _focusedRegion = boardRulesManager.GetRegionForCity(targetCity);

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                case 20:
                    {
                        // Owned regions with no unit that are neither a capital nor a search
                        // region. With fewer than 2 gauges, ApplyWithResults places a barbarian
                        // army on the chosen region.
                        List<int> validRegions = boardRulesManager.GetCurrentOwnedRegions();
                        validRegions.RemoveAll(region => boardRulesManager.GetUnitForRegion(region) != null || boardRulesManager.IsCapital(region) || boardRulesManager.IsSearchRegion(region));

                        if (validRegions.Count > 0)
                        {
                            _regionsForEvent.Add(validRegions[RandomGenerator.Instance.Next(validRegions.Count)]);
                            _name = new DynamicParametricTextContainer("Events/20/Name");
                            _description = new DynamicParametricTextContainer("Events/20/Description", new string[] { MapInfo.Instance.GetRegionName(_regionsForEvent[0]) });
                            _annexe = new DynamicParametricTextContainer("Events/20/Annex");
                            _focusedRegion = _regionsForEvent[0];

                            return true;
                        }
                        else
                        {
                            return false;
                        }

                    }

                case 21:
                    {
                        // Same filter as case 20 without the search-region test. With fewer than 3
                        // gauges, ApplyWithResults hands the chosen region to the Barbare
                        // civilization.
                        List<int> validRegions = boardRulesManager.GetCurrentOwnedRegions();
                        validRegions.RemoveAll(region => boardRulesManager.GetUnitForRegion(region) != null || boardRulesManager.IsCapital(region));

                        if (validRegions.Count > 0)
                        {
                            _regionsForEvent.Add(validRegions[RandomGenerator.Instance.Next(validRegions.Count)]);
                            _name = new DynamicParametricTextContainer("Events/21/Name");
                            _description = new DynamicParametricTextContainer("Events/21/Description", new string[] { MapInfo.Instance.GetRegionName(_regionsForEvent[0]) });
                            _annexe = new DynamicParametricTextContainer("Events/21/Annex");
                            _focusedRegion = _regionsForEvent[0];

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                case 23:
                    {
                        // Any Mythique of the current player may be picked. Exactly one entry is
                        // recorded, and ApplyWithResults reads it back as the event's Mythique.
                        List<Mythique> targetMyhtique = new List<Mythique>();
                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                            {
                                foreach (SubUnit subUnit in unit.SubUnits)
                                {
                                    if (subUnit is Mythique)
                                    {
                                        targetMyhtique.Add(subUnit as Mythique);
                                    }
                                }
                            }
                        }
                        if (targetMyhtique.Count > 0)
                        {
                            Mythique myhtique = targetMyhtique[RandomGenerator.Instance.Next(targetMyhtique.Count)];
                            int sourceRegion = boardRulesManager.GetRegionForUnit(boardRulesManager.GetSubUnitUnit(myhtique));
                            _name = new DynamicParametricTextContainer("Events/23/Name");
                            _description = new DynamicParametricTextContainer("Events/23/Description");
                            _annexe = new DynamicParametricTextContainer("Events/23/Annex");
                            _focusedRegion = sourceRegion;
                            _subUnitAtRegionList.Add(myhtique, sourceRegion);

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                case 26:
                    {
                        // No immediate effect. The health loss over the current player's units is
                        // computed from the gauges in ApplyWithResults.
                        _name = new DynamicParametricTextContainer("Events/26/Name");
                        _description = new DynamicParametricTextContainer("Events/26/Description");
                        _annexe = new DynamicParametricTextContainer("Events/26/Annex");

                        return true;
                    }

                case 28:
                    {
                        // One random non-Personnage sub-unit of the current player is recorded
                        // with its region. With fewer than 3 gauges, ApplyWithResults sets its
                        // HitPoints to 1.
                        List<SubUnit> targetSubunit = new List<SubUnit>();
                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                            {
                                targetSubunit.AddRange(unit.SubUnits.FindAll(subUnit => !(subUnit is Personnage)));
                            }
                        }
                        if (targetSubunit.Count > 0)
                        {
                            SubUnit subUnit = targetSubunit[RandomGenerator.Instance.Next(targetSubunit.Count)];
                            int sourceRegion = boardRulesManager.GetRegionForUnit(boardRulesManager.GetSubUnitUnit(subUnit));
                            _subUnitAtRegionList.Add(subUnit, sourceRegion);
                            _focusedRegion = sourceRegion;
                            _name = new DynamicParametricTextContainer("Events/28/Name");
                            _description = new DynamicParametricTextContainer("Events/28/Description");
                            _annexe = new DynamicParametricTextContainer("Events/28/Annex");

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                case 32:
                    {
                        // Changes the recruit price multiplier on the rules manager right away.
                        // ApplyWithResults has no case for this ID and throws if called with it.
                        boardRulesManager.RecruitPriceMultiplier = 1.3f;
                        _name = new DynamicParametricTextContainer("Events/32/Name");
                        _description = new DynamicParametricTextContainer("Events/32/Description");
                        _annexe = new DynamicParametricTextContainer("Events/32/Annex");
                        return true;
                    }

                case 34:
                    {
                        // Only texts are set here; the money is granted in ApplyWithResults.
                        _name = new DynamicParametricTextContainer("Events/34/Name");
                        _description = new DynamicParametricTextContainer("Events/34/Description");
                        _annexe = new DynamicParametricTextContainer("Events/34/Annex");
                        return true;
                    }

                case 39:
                    {
                        // Owned regions without a unit are candidates. A new Army holding one new
                        // Mythique of the current player's civilization is added at the chosen
                        // region immediately.
                        List<int> validRegions = new List<int>();
                        for (int i = 0; i <= 80; i++)
                        {
                            if (boardRulesManager.BoardState.OwnerForRegion(i) == boardRulesManager.GetCurrentPlayer() && boardRulesManager.GetUnitForRegion(i) == null)
                            {
                                validRegions.Add(i);
                            }
                        }

                        if (validRegions.Count > 0)
                        {
                            int targetRegion = validRegions[RandomGenerator.Instance.Next(validRegions.Count)];
                            _regionsForEvent.Add(targetRegion);
                            Army barbarianArmy = new Army("event39Army", boardRulesManager.GetCurrentPlayer().Civilization);
                            barbarianArmy.AddSubUnit(new Mythique(boardRulesManager.GetCurrentPlayer().Civilization));
                            boardRulesManager.BoardState.AddUnit(barbarianArmy, targetRegion);
                            _focusedRegion = targetRegion;

                            _name = new DynamicParametricTextContainer("Events/39/Name", new string[] { MapInfo.Instance.GetRegionName(targetRegion) });
                            _description = new DynamicParametricTextContainer("Events/39/Description", new string[] { MapInfo.Instance.GetRegionName(targetRegion) });
                            _annexe = new DynamicParametricTextContainer("Events/39/Annex", new string[] { MapInfo.Instance.GetRegionName(targetRegion) });

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                case 40:
                    {
                        // Uses the VDLM found at the VDLM region of the current civilization. The
                        // event needs at least one entry in GeneralToSoldList.
                        VDLM vdlm = boardRulesManager.GetVDLMForRegion(MapInfo.Instance.GetVDLMRegionForCivilization(boardRulesManager.GetCurrentPlayer().Civilization));
                        if (vdlm.GeneralToSoldList.Count > 0)
                        {
                            SubUnits.General general = vdlm.GetRandomGeneralFromVDLM();

                            Army targetArmy = new Army("event40", boardRulesManager.GetCurrentPlayer().Civilization);

                            targetArmy.AddSubUnit(general);

                            int targetRegion = boardRulesManager.GetCapitalForCivilization(boardRulesManager.GetCurrentPlayer().Civilization);

                            // The general is dropped in a new army at the capital only if
                            // CanDropUnitToRegion allows it. It is removed from GeneralToSoldList
                            // only after DropUnit has run.
                            if (boardRulesManager.CanDropUnitToRegion(targetArmy, targetRegion))
                            {
                                boardRulesManager.DropUnit(targetArmy, targetRegion);

                                vdlm.GeneralToSoldList.Remove(general);

                                _name = new DynamicParametricTextContainer("Events/40/Name");
                                _description = new DynamicParametricTextContainer("Events/40/Description", new string[] { general.Name }); 
                                // The annexe uses the general's own DescriptionPath as its
                                // localization key rather than an Events key.
                                _annexe = new DynamicParametricTextContainer(general.DescriptionPath);

                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }

                case 42:
                    {
                        // Collects unowned, non-sea neighbours of every region the current player
                        // owns. The Contains test keeps a region shared by two owned neighbours
                        // from being listed twice, which would double its chance of being drawn.
                        List<int> validRegions = new List<int>();

                        for (int regionIndex = 1; regionIndex <= MapInfo.Instance.RegionCount; regionIndex++)
                        {
                            if (boardRulesManager.BoardState.OwnerForRegion(regionIndex) == boardRulesManager.GetCurrentPlayer())
                            {
                                List<int> neighboursCandidate = MapInfo.Instance.GetNeighbours(regionIndex);
                                foreach (int neighbour in neighboursCandidate)
                                {
                                    if (boardRulesManager.BoardState.OwnerForRegion(neighbour) == null && !validRegions.Contains(neighbour) && !MapInfo.Instance.IsSea(neighbour))
                                    {
                                        validRegions.Add(neighbour);
                                    }
                                }
                            }
                        }

                        if (validRegions.Count > 0)
                        {
                            int targetRegion = validRegions[RandomGenerator.Instance.Next(validRegions.Count)];
                            Logger.Log("[boardstate] updateowner called in strategicEvent 42");
                            // Ownership changes immediately here; case 42 has no graded result.
                            boardRulesManager.BoardState.UpdateOwner(targetRegion, boardRulesManager.GetCurrentPlayer().Civilization);
                            _name = new DynamicParametricTextContainer("Events/42/Name");
                            _description = new DynamicParametricTextContainer("Events/42/Description", new string[] { MapInfo.Instance.GetRegionName(targetRegion) });
                            _annexe = new DynamicParametricTextContainer("Events/42/Annex", new string[] { MapInfo.Instance.GetRegionName(targetRegion) });
                            _focusedRegion = targetRegion;

                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                case 43:
                    {
                        // Heals every damaged sub-unit of the current player to RealMaxHitPoints.
                        // The event fires only if at least one was below that value, though the
                        // texts are set either way.
                        bool isValid = false;
                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                            {
                                foreach (SubUnit subUnit in unit.SubUnits)
                                {
                                    if (subUnit.HitPoints < subUnit.RealMaxHitPoints)
                                    {
                                        subUnit.HitPoints = subUnit.RealMaxHitPoints;
                                        isValid = true;
                                    }
                                }
                            }
                        }

                        _name = new DynamicParametricTextContainer("Events/43/Name");
                        _description = new DynamicParametricTextContainer("Events/43/Description");
                        _annexe = new DynamicParametricTextContainer("Events/43/Annex");
                        return isValid;
                    }

                case 47:
                    {
                        // Needs items in the VDLM inventory and a current-player Personnage with
                        // room in its inventory. Both the Personnage and the item are picked
                        // uniformly at random.
                        VDLM vdlm = boardRulesManager.GetVDLMForRegion(MapInfo.Instance.GetVDLMRegionForCivilization(boardRulesManager.GetCurrentPlayer().Civilization));
                        if (vdlm.Inventory.Count > 0)
                        {
                            List<Personnage> validPersonnages = new List<Personnage>();
                            foreach (Unit unit in boardRulesManager.BoardState.Units)
                            {
                                if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                                {
                                    Personnage personnage = unit.GetPersonnage();
                                    if (personnage != null && !personnage.IsInventoryFull())
                                    {
                                        validPersonnages.Add(personnage);
                                    }
                                }
                            }
                            if (validPersonnages.Count > 0)
                            {
                                Personnage targetPersonnage = validPersonnages[RandomGenerator.Instance.Next(validPersonnages.Count)];
                                Item receivedItem = vdlm.Inventory[RandomGenerator.Instance.Next(vdlm.Inventory.Count)];
                                // The item leaves the VDLM inventory before it is inserted, so it
                                // is held in exactly one inventory at the end.
                                vdlm.Inventory.Remove(receivedItem);
                                targetPersonnage.InsertItemInInventory(receivedItem);
                                _personnageItemList.Add(targetPersonnage, receivedItem);
                                _focusedRegion = boardRulesManager.GetRegionForUnit(boardRulesManager.GetSubUnitUnit(targetPersonnage));
                                _name = new DynamicParametricTextContainer("Events/47/Name");
                                _description = new DynamicParametricTextContainer("Events/47/Description");
                                _annexe = new DynamicParametricTextContainer("Events/47/Annex", new string[] { (receivedItem.ItemName) });

                                return true;
                            }
                            else
                            {
                                return false;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }

                case 50:
                    {
                        // Every Personnage of the current player gains 1 MovementPointsBonus and
                        // has MovementPoints refilled to MaxMovementPoints. The case always
                        // returns true, even when the player has no Personnage.
                        foreach (Unit unit in boardRulesManager.BoardState.Units)
                        {
                            if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                            {
                                foreach (SubUnit subUnit in unit.SubUnits)
                                {
                                    if (subUnit is Personnage)
                                    {
                                        subUnit.MovementPointsBonus += 1;
                                        subUnit.MovementPoints = subUnit.MaxMovementPoints;
                                    }
                                }
                            }
                        }

                        _name = new DynamicParametricTextContainer("Events/50/Name");
                        _description = new DynamicParametricTextContainer("Events/50/Description");
                        _annexe = new DynamicParametricTextContainer("Events/50/Annex");
                        return true;
                    }

                // IDs without a case, for example 14, 17 or 22, never fire.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Applies the graded outcome, with filledGauges as the puzzle score. Only IDs 11, 12, 15,
        /// 16, 20, 21, 23, 26, 28 and 34 have a case; any other ID throws SystemException. The
        /// targets come from the last ApplyIfPossible, so that call must have returned true for
        /// this same event first.
        /// </summary>
        public void ApplyWithResults(BoardRulesManager boardRulesManager, int filledGauges)
        {
            Logger.Log("Strategic event '" + Name + "' applied with " + filledGauges + " filled gauges");
            switch (_id)
            {
                case 11:
                    {
                        // The building is destroyed only with fewer than 3 gauges and only if it
                        // was found destroyable when drawn; otherwise Result/1 is shown.
                        if (filledGauges < 3 && _buildingsForEvent.Count > 0)
                        {
                            _resultText = new DynamicParametricTextContainer("Events/11/Result/0", new string[] { LocalizationManager.Instance.GetString(_buildingsForEvent[0].ToString() + "/Name"), MapInfo.Instance.GetCityName(boardRulesManager.GetRegionForCity(_citiesForEvent[0])) });
                            boardRulesManager.DestroyBuildingAtCity(_citiesForEvent[0], _buildingsForEvent[0]);
                        }
                        else
                        {
                            _resultText = new DynamicParametricTextContainer("Events/11/Result/1");
                        }
                    }
                    break;

                case 12:
                    {
                        City cityForEvent = _citiesForEvent[0];
                        // Attempts to destroy min(buildings, 3) minus the gauges, never fewer than
                        // 0. Example: 5 buildings and 1 gauge give 3 - 1 = 2 attempts, while 2
                        // buildings and 3 gauges give 0. An attempt whose random building cannot
                        // be destroyed still uses up its loop step.
                        int buildingsDestroyed = Math.Max(Math.Min(cityForEvent.GetBuildingsNumber(), 3) - filledGauges, 0);
                        for (int i = 0; cityForEvent.GetBuildingsNumber() > 0 && i < buildingsDestroyed; i++)
                        {
                            BuildingType building = cityForEvent.GetBuildedBuildings()[RandomGenerator.Instance.Next(cityForEvent.GetBuildingsNumber())];
                            if (boardRulesManager.CanDestroyBuildingAtCity(cityForEvent, building))
                            {
                                boardRulesManager.DestroyBuildingAtCity(cityForEvent, building);
                            }
                        }

                        // Result/2 names the city when nothing was to be destroyed. Result/1 is
                        // used when gauges were filled and buildings remain. Result/0 covers no
                        // gauges, or a city left with no buildings.
                        if (buildingsDestroyed == 0)
                        {
                            _resultText = new DynamicParametricTextContainer("Events/12/Result/2", new string[] { MapInfo.Instance.GetCityName(boardRulesManager.GetRegionForCity(cityForEvent)) });
                        }
                        else if (filledGauges > 0 && cityForEvent.GetBuildingsNumber() > 0)
                        {
                            _resultText = new DynamicParametricTextContainer("Events/12/Result/1");
                        }
                        else if (filledGauges == 0 || cityForEvent.GetBuildingsNumber() == 0)
                        {
                            _resultText = new DynamicParametricTextContainer("Events/12/Result/0", new string[] { MapInfo.Instance.GetCityName(boardRulesManager.GetRegionForCity(cityForEvent)) });
                        }
                    }
                    break;

                case 15:
                    {
                        // At most 2 of the recorded sub-units are executed, one fewer per filled
                        // gauge. Example: 2 recorded and 1 gauge give 1; 2 recorded and 2 gauges
                        // give 0 and the Result/2 text.
                        int maxUnitDesertion = Math.Min(2, Math.Max(0, _subUnitAtRegionList.Count - filledGauges));
                        List<SubUnit> selectedSubUnits = new List<SubUnit>();
                        if (maxUnitDesertion > 0)
                        {
                            foreach (KeyValuePair<SubUnit, int> subUnitInRegion in _subUnitAtRegionList)
                            {
                                selectedSubUnits.Add(subUnitInRegion.Key);
                            }

                            // Random candidates are dropped until only maxUnitDesertion remain.
                            while (selectedSubUnits.Count > maxUnitDesertion)
                            {
                                SubUnit removedSubUnit = selectedSubUnits[RandomGenerator.Instance.Next(selectedSubUnits.Count)];
                                selectedSubUnits.Remove(removedSubUnit);
                            }

                            // The record is rebuilt to list only the sub-units actually executed,
                            // each with its unit's region read now, before ExecuteSubUnit runs.
                            _subUnitAtRegionList.Clear();

                            for (int i = 0; i < selectedSubUnits.Count; i++)
                            {
                                Unit subUnitUnit = boardRulesManager.GetSubUnitUnit(selectedSubUnits[i]);
                                _subUnitAtRegionList.Add(selectedSubUnits[i], boardRulesManager.GetRegionForUnit(subUnitUnit));
                                boardRulesManager.ExecuteSubUnit(selectedSubUnits[i], 1, true);
                            }

                            if (filledGauges == 0)
                            {
                                _resultText = new DynamicParametricTextContainer("Events/15/Result/0");
                            }
                            else
                            {
                                _resultText = new DynamicParametricTextContainer("Events/15/Result/1", new string[] { filledGauges.ToString() });
                            }
                        }
                        else
                        {
                            _resultText = new DynamicParametricTextContainer("Events/15/Result/2");
                        }

                    }
                    break;


                case 16:
                    {
                        // Fewer than 3 gauges remove the ship stored in ApplyIfPossible from the
                        // board.
                        if (filledGauges < 3)
                        {
                            _resultText = new DynamicParametricTextContainer("Events/16/Result/0");
                            boardRulesManager.BoardState.RemoveUnit(_unitsForEvent[0]);
                        }
                        else
                        {
                            _resultText = new DynamicParametricTextContainer("Events/16/Result/1");
                        }
                    }
                    break;

                case 20:
                    {
                        int targetRegion = _regionsForEvent[0];
                        // Two or more gauges avert the barbarian army; fewer create it on the
                        // stored region.
                        if (filledGauges >= 2)
                        {
                            _resultText = new DynamicParametricTextContainer("Events/20/Result/1");
                        }
                        else
                        {
                            boardRulesManager.BoardState.CreateBarbarianArmyAtRegion(targetRegion);
                            _resultText = new DynamicParametricTextContainer("Events/20/Result/0");
                        }
                    }
                    break;

                case 21:
                    {
                        int targetRegion = _regionsForEvent[0];
                        // Three or more gauges keep the region; fewer give it to the Barbare
                        // civilization.
                        if (filledGauges >= 3)
                        {
                            _resultText = new DynamicParametricTextContainer("Events/21/Result/1");
                        }
                        else
                        {
                            Logger.Log("[boardstate] updateowner called in strategic event 21");
                            boardRulesManager.BoardState.UpdateOwner(targetRegion, CivilizationType.Barbare);
                            _resultText = new DynamicParametricTextContainer("Events/21/Result/0", new string[] { MapInfo.Instance.GetRegionName(targetRegion) });
                        }
                    }
                    break;

                case 23:
                    {
                        Mythique mythiqueForResult = null;
                        // The loop keeps the last key. ApplyIfPossible stores exactly one entry
                        // for this ID, so that key is the drawn Mythique.
                        foreach (KeyValuePair<SubUnit, int> unitAndSrouce in _subUnitAtRegionList)
                        {
                            mythiqueForResult = unitAndSrouce.Key as Mythique;
                        }
                        // Four or more gauges keep the Mythique. Fewer remove it from its unit,
                        // and the unit itself leaves the board if that leaves it dead.
                        if (filledGauges >= 4)
                        {
                            _resultText = new DynamicParametricTextContainer("Events/23/Result/1", new string[] { mythiqueForResult.Name });
                        }
                        else
                        {
                            Unit mythiqueUnit = boardRulesManager.GetSubUnitUnit(mythiqueForResult);
                            mythiqueUnit.RemoveSubUnit(mythiqueForResult);
                            if (mythiqueUnit.IsDeadUnit)
                            {
                                boardRulesManager.BoardState.RemoveUnit(mythiqueUnit);
                            }
                            _resultText = new DynamicParametricTextContainer("Events/23/Result/0", new string[] { mythiqueForResult.Name });
                        }
                    }
                    break;

                case 26:
                    {
                        // The health multiplier depends on the gauges. Five gauges skip the
                        // damage; 1 to 4 give 1 - 0.05 × (5 - gauges); 0 keeps the default 0.75.
                        // Example: 2 gauges keep 0.85 and report 15, matching the 15 percent lost.
                        float remainingHealthRatio = 0.75f;
                        if (filledGauges == 5)
                        {
                            _resultText = new DynamicParametricTextContainer("Events/26/Result/2");
                        }
                        else
                        {
                            if (filledGauges > 0)
                            {
                                _resultText = new DynamicParametricTextContainer("Events/26/Result/1", new string[] { (5 * (5 - filledGauges)).ToString() });
                                remainingHealthRatio = 1 - 0.05f * (5 - filledGauges);
                            }
                            else
                            {
                                _resultText = new DynamicParametricTextContainer("Events/26/Result/0");
                            }

                            // Units and sub-units are copied into temporary lists, so
                            // RemoveSubUnit and RemoveUnit can change the live collections while
                            // the loops walk the copies.
                            List<Unit> tempUnitList = new List<Unit>();
                            foreach (Unit unit in boardRulesManager.BoardState.Units)
                            {
                                tempUnitList.Add(unit);
                            }

                            foreach (Unit unit in tempUnitList)
                            {
                                if (unit.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                                {
                                    List<SubUnit> tempSubUnitList = new List<SubUnit>();
                                    foreach (SubUnit subUnit in unit.SubUnits)
                                    {
                                        tempSubUnitList.Add(subUnit);
                                    }

                                    foreach (SubUnit subUnit in tempSubUnitList)
                                    {
                                        // With a ratio of at least 0.75, positive HitPoints stay
                                        // positive. Only sub-units already at 0 or below are
                                        // removed next.
                                        subUnit.HitPoints *= remainingHealthRatio;
                                        if (subUnit.HitPoints <= 0)
                                        {
                                            unit.RemoveSubUnit(subUnit);
                                        }
                                    }
                                }

                                // The dead-unit check runs for every unit on the board, not just
                                // the current player's.
                                if (unit.IsDeadUnit)
                                {
                                    boardRulesManager.BoardState.RemoveUnit(unit);
                                }

                            }
                            break;
                        }
                    }
                    break;

                case 28:
                    {
                        // Fewer than 3 gauges set the recorded sub-unit's HitPoints to 1 rather
                        // than removing it.
                        if (filledGauges < 3)
                        {
                            _resultText = new DynamicParametricTextContainer("Events/28/Result/0");
                            foreach (KeyValuePair<SubUnit, int> subUnitInRegion in _subUnitAtRegionList)
                            {
                                subUnitInRegion.Key.HitPoints = 1;
                            }
                        }
                        else
                        {
                            _resultText = new DynamicParametricTextContainer("Events/28/Result/1");
                        }
                    }
                    break;

                case 34:
                    {
                        // Money is paid in every case: 500 × (1 + gauges), so 0 gauges pay 500, 2
                        // pay 1500 and 3 pay 2000. The text is Result/0 for 0 gauges, Result/2 for
                        // 3, and otherwise Result/1 showing the amount.
                        int moneyEarned = 500 * (1 + filledGauges);
                        _resultText = (filledGauges == 0) ? new DynamicParametricTextContainer("Events/34/Result/0") :
                            (filledGauges == 3) ? new DynamicParametricTextContainer("Events/34/Result/2") : 
                            new DynamicParametricTextContainer("Events/34/Result/1", new string[] { moneyEarned.ToString() });
                        boardRulesManager.GetCurrentPlayer().Finances.EarnMoneyFromEvent(moneyEarned);
                    }
                    break;

                default:
                    // Reached for every ID without a graded outcome, including IDs that do fire in
                    // ApplyIfPossible, such as 1 to 10 or 32.
                    throw new SystemException("ID " + _id + " - Not implemented");
            }
        }

        /// <summary>
        /// Returns null for events without a puzzle, so callers must check before starting one.
        /// Otherwise every call builds a new EventRuleManager from a fresh PuzzleState with the
        /// five event token types, the given difficulty and the stored goals.
        /// </summary>
        public PuzzleRuleManager GetRuleManager(Difficulty difficulty)
        {
            if (_puzzleGame)
            {
                return new EventRuleManager(new PuzzleState(5, 8, new TokenType[]
                    {
                        TokenType.Event0, TokenType.Event1, TokenType.Event2, TokenType.Event3, TokenType.Event4
                    }, 5), difficulty, _goals);
            }

            return null;
        }

        /// <summary>
        /// Holds a localization key plus its parameters and resolves them only when OutputString is
        /// read. The text therefore follows LocalizationManager at display time rather than at
        /// creation.
        /// </summary>
        [System.Serializable]
        public class DynamicParametricTextContainer
        {
            string _baseString;
            string[] _parameters;

            /// <summary>
            /// Because args is declared params, a call with no extra arguments stores an empty
            /// array, not null.
            /// </summary>
            public DynamicParametricTextContainer(string baseString, params string[] args)
            {
                _baseString = baseString;
                _parameters = args;
            }

            public string BaseString { get { return _baseString; } }
            public string[] Parameters { get { return _parameters; } }
            public string OutputString
            {
                get
                {
                    // The one-argument lookup runs only when parameters are null, which happens
                    // only if a caller passes null explicitly. Keys built without parameters go
                    // through the two-argument overload with an empty array.
                    return _parameters == null ? LocalizationManager.Instance.GetString(_baseString) : LocalizationManager.Instance.GetString(_baseString, _parameters);
                }
            }
        }
    }
}
