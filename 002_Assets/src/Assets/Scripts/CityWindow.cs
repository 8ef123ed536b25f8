/*
 * Draws a modal city window with Unity's immediate-mode GUI. The window shows a layered picture of
 * the city, a strip of four tab toggles and one of five panels chosen by _currentField:
 * recruitment, defense purchase, building purchase, city upgrade, or a lobby summary.
 * SetCityToDisplay must be called first; until _city is set nothing is drawn, and setting it opens
 * the lobby panel. Every panel is redrawn each GUI pass from _city and the board rules. The fields
 * _carrouselPosition, _newRecruitUnit and _shipRequested carry the player's choices from one pass
 * to the next. Each purchase first asks the scenario restrictors for authorization, then acts
 * through the board rules manager, and then reports the event to the scenario; recruitment instead
 * raises RecruitOrdered.
 */
using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.Scenarii;
using UnityEngine;

/// <summary>
/// City window.
/// </summary>
public class CityWindow: PRIRERENWindow
{
    /// <summary>
    /// City shown by the window. While it is null, DrawPRIRERENWindow draws nothing at all.
    /// </summary>
    private City _city;
    /// <summary>
    /// Panel selector: 0 is recruit, 1 is defense, 2 is buildings, 3 is city upgrade and 4 is the
    /// lobby; the switch in cityWindowsDisplay dispatches on it.
    /// </summary>
    private int _currentField;
    /// <summary>
    /// Tab that was last entered. A toggle keeps returning true for as long as it is on, so this
    /// value is what stops a tab's entry code from running again on every pass. It starts at 4 so
    /// that none of the four tabs counts as already entered.
    /// </summary>
    private int _lastSelectedField = 4;
    /// <summary>
    /// Description text for the item currently shown in the recruit carousel. displayUnitsFeatures
    /// rewrites it on each pass before it is drawn.
    /// </summary>
    private string _suDetailsDisplay;
    
    /// <summary>
    /// Army under construction that collects the sub-units picked in the recruit panel. It is
    /// created on first use and cleared whenever the recruit tab is entered.
    /// </summary>
    private Unit _newRecruitUnit;

    /// <summary>
    /// Set when the ship slot has been picked. It adds the ship price to the running total and
    /// raises the sub-unit cap to Unit.MAX_SUBUNITS; it also makes the buy button create a Ship
    /// instead of an Army.
    /// </summary>
    private bool _shipRequested;
    /// <summary>
    /// Carousel index shared by three panels, with a different meaning in each. In recruit it
    /// indexes availableUnits, and a value equal to availableUnits.Count means the ship slot. In
    /// defense it is a 0-based level, and the level bought is the index plus 1. In buildings it
    /// indexes the list of buildings not yet built.
    /// </summary>
    private int _carrouselPosition;

    #region Init

    /// <summary>
    /// Start this instance.
    /// </summary>
    private void Start()
    {
        // Window size comes from the skin's window background texture, so the panel layout below
        // scales with that image.
        _skin = _assetHolder.CityWindowSkin;
        _width = _skin.window.normal.background.width;
        _height = _skin.window.normal.background.height;
        // Centers the window on the screen: for a 1280x720 screen and an 800x600 window, _left =
        // 240 and _top = 60.
        _top = (Screen.height - _height) / 2;
        _left = (Screen.width - _width) / 2;
        // Always starts with no ship chosen, whatever a previous display of the window left
        // behind.
        _shipRequested = false;
        allowDisplay();
    }
    #endregion
    

    #region gameplay
    /// <summary>
    /// Every rect drawn below lies inside this group, so coordinates are relative to the window's
    /// top-left corner.
    /// </summary>
    public override void DrawPRIRERENWindow()
    {
        if (_city != null)
        {
            GUI.skin = _skin;
            GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);
            cityWindowsDisplay(0);
            GUI.EndGroup();
        }
    }



    /// <summary>
    /// Windowses the display.
    /// </summary>
    private void cityWindowsDisplay(int id)
    {
        // The city picture is drawn first so that the tab strip and the panels are drawn on top of
        // it.
        drawCityPicture();
        // Tab strip is 15/16 of the window width and 1/12 of its height, and sits at 7/18 of the
        // height. Each of the four toggles is centered in its own quarter of the strip. With a
        // labelWidth of 960 and a 100 px button image, the first toggle's x is (240 - 100) / 2 =
        // 70 and the second's is 240 + 70 = 310.
        int labelWidth = Convert.ToInt32(_width * 15 / 16);
        int labelHeight = Convert.ToInt32(_height / 12);
        GUI.BeginGroup(new Rect((_width - labelWidth) / 2, _height * 7 / 18, labelWidth, labelHeight));
        GUIStyle recruitButtonGui = _skin.GetStyle("RecruitNavigationButton");
        // The click is handled only when the toggle is on and this tab was not already entered;
        // otherwise the active tab would reset its state again on every pass.
        if (GUI.Toggle(
            new Rect((labelWidth / 4 - recruitButtonGui.normal.background.width) / 2,
            (labelHeight - recruitButtonGui.normal.background.height) / 2,
            recruitButtonGui.normal.background.width,
            recruitButtonGui.normal.background.height),
            _currentField == 0,
            LocalizationManager.Instance.GetString(LocalizationID.RecruitButton),
            recruitButtonGui) && _lastSelectedField != 0)
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, SaveManager.Instance.SoundVolume);
            // Entering the recruit tab discards any half-built army, the ship choice and the
            // carousel position, so the panel always opens on the first unit with nothing picked.
            _currentField = 0;
            _lastSelectedField = 0;
            _newRecruitUnit = null;
            _suDetailsDisplay = string.Empty;
            _shipRequested = false;
            _carrouselPosition = 0;
            Logger.Log("[CityWindow] goto recruit section");
        }
        GUIStyle defenseUpgradeButtonGui = _skin.GetStyle("DefenseNavigationButton");
        if (GUI.Toggle(
            new Rect(labelWidth / 4 * 1 + (labelWidth / 4 - defenseUpgradeButtonGui.normal.background.width) / 2,
            (labelHeight - defenseUpgradeButtonGui.normal.background.height) / 2,
            defenseUpgradeButtonGui.normal.background.width,
            defenseUpgradeButtonGui.normal.background.height),
            _currentField == 1,
            LocalizationManager.Instance.GetString(LocalizationID.DefenseUpgradeButton),
            defenseUpgradeButtonGui) && _lastSelectedField != 1)
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, SaveManager.Instance.SoundVolume);
            // Defense carousel opens on the city's current DefenseLevel, which is the index of the
            // next level to buy. For example, DefenseLevel 2 shows position 2, and buying from
            // there buys level 3.
            _carrouselPosition = _city.DefenseLevel;
            _currentField = 1;
            _lastSelectedField = 1;
        }
        GUIStyle buildingUpgradeButtonGui = _skin.GetStyle("BatimentNavigationButton");
        if (GUI.Toggle(
            new Rect(labelWidth / 4 * 2 + (labelWidth / 4 - buildingUpgradeButtonGui.normal.background.width) / 2,
            (labelHeight - buildingUpgradeButtonGui.normal.background.height) / 2,
            buildingUpgradeButtonGui.normal.background.width,
            buildingUpgradeButtonGui.normal.background.height),
            _currentField == 2,
            LocalizationManager.Instance.GetString(LocalizationID.CityBuildings),
            buildingUpgradeButtonGui) && _lastSelectedField != 2)
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, SaveManager.Instance.SoundVolume);
            // Buildings carousel always opens at the first unbuilt building.
            _carrouselPosition = 0;
            _currentField = 2;
            _lastSelectedField = 2;
        }
        GUIStyle generalUpgradeButtonGui = _skin.GetStyle("UpgradeNavigationButton");
        if (GUI.Toggle(
            new Rect(labelWidth / 4 * 3 + (labelWidth / 4 - generalUpgradeButtonGui.normal.background.width) / 2,
            (labelHeight - generalUpgradeButtonGui.normal.background.height) / 2,
            generalUpgradeButtonGui.normal.background.width,
            generalUpgradeButtonGui.normal.background.height),
            _currentField == 3,
            LocalizationManager.Instance.GetString(LocalizationID.CityUpgradeButton),
            generalUpgradeButtonGui) && _lastSelectedField != 3)
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, SaveManager.Instance.SoundVolume);
            // The upgrade panel does not read _carrouselPosition, so it is left unchanged here.
            _currentField = 3;
            _lastSelectedField = 3;
        }
        GUI.EndGroup();
        // Runs after the tab strip's group is closed, so each panel lays itself out in
        // whole-window coordinates.
        switch (_currentField)
        {
            case 0:
                displayUnitsFeatures();
                break;
            case 1:
                displayDefenseFeatures();
                break;
            case 2:
                displayBuildingsFeatures();
                break;
            case 3:
                displayUpgradeFeatures();
                break;
            case 4:
                displayLobbyScreen();
                break;
        }
        // Close button is 65x55 and sits 10 px in from the bottom-right corner; it has no text and
        // takes its look from the skin's button style.
        Rect closeButtonRect = new Rect(_width - 75, _height - 65, 65, 55);
        if (GUI.Button(closeButtonRect, string.Empty))
        {
            closeWindow();
        }
    }

    #endregion

    #region gets/sets

    /// <summary>
    /// Assigns the city and switches to the lobby panel. The carousel, pending army and
    /// _lastSelectedField keep their values until a tab is entered again.
    /// </summary>
    public void SetCityToDisplay(City city)
    {
        _city = city;
        _currentField = 4;
    }

    #endregion

    #region buttonsCalls

    /// <summary>
    /// Recruit panel. Each pass it rebuilds the list of carousel slots, with one extra ship slot
    /// when the city has naval capacity. It instantiates the unit in the current slot to read its
    /// price and description, then draws the carousel, the picked team, the running price and the
    /// buy button. Buying copies the picked sub-units into a new Ship or Army and hands it to
    /// RecruitOrdered.
    /// </summary>
    private void displayUnitsFeatures()
    {
        float actualWidth;
        SubUnit selectedUnit = null;
        // Pretty interface code:
        //  - display ui
        _newRecruitUnit = _newRecruitUnit == null ?
            new Army("Recruit", _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization) :
            _newRecruitUnit;
        #region ObjectInitialization

        int requestedRecruitMoney = 0;
        string requestedMoneyDisplay = "0";
        IList<Type> availableUnits = _city.GetRecruitableUnits();
        // The ship slot exists only when the city has a Fort and at least one neighbouring region
        // of its region is sea.
        bool hasNavalCapacity = _city.GetBuildingPresence(BuildingType.Fort) 
                            && MapInfo.Instance.GetNeighbours(_boardRulesManager.GetRegionForCity(_city)).Exists(region => MapInfo.Instance.IsSea(region));
        // Number of carousel slots: the recruitable types plus one slot for the ship. With 3 types
        // and naval capacity this gives 4 slots, indices 0 to 3, and index 3 is the ship.
        int recruitableUnitsCount = availableUnits.Count + (hasNavalCapacity ? 1 : 0);
        // Sub-unit cap for the team: the full Unit.MAX_SUBUNITS when a ship is chosen, otherwise
        // the region's own recruit limit from the board rules.
        int unitsSpaceAvailable = _shipRequested ? 
            Unit.MAX_SUBUNITS : 
            _boardRulesManager.GetMaxRecruitableSUNumberPerRegion(_boardRulesManager.GetRegionForCity(_city));

        // Background layer and slot selection happen only when there is at least one slot;
        // otherwise the error label at the end of the method is shown.
        if (recruitableUnitsCount > 0)
        {
            GUI.DrawTexture(new Rect(0, 0, _width, _height), _assetHolder.CityWindowRecruitLayer);

            if (_carrouselPosition < availableUnits.Count)
            {
                // A fresh unit instance is created by reflection on every pass, through the
                // constructor that takes a CivilizationType. It uses the board's
                // CurrentCivilization, not the region owner, and it is this pass's instance that
                // gets added when the portrait is clicked.
                selectedUnit = availableUnits[_carrouselPosition] != null
                    ? (SubUnit)availableUnits[_carrouselPosition]
                        .GetConstructor(new Type[] { typeof(CivilizationType) })
                        .Invoke(new object[] { GameSingleton.Instance.BoardRulesManager.BoardState.CurrentCivilization })
                    : null;
                _suDetailsDisplay = selectedUnit.Description;
                // Displayed price is the recruit multiplier times the unit cost, rounded to an int
                // by Convert.ToInt32. For example, a multiplier of 1.5 and a cost of 30 give "45".
                requestedMoneyDisplay = Convert.ToInt32(_boardRulesManager.RecruitPriceMultiplier * selectedUnit.Cost).ToString();
            }
            else
            {
                selectedUnit = null;
                // On the ship slot, the text is the owner civilization's ship description when a
                // ship can be recruited here, and a notice otherwise.
                if (_boardRulesManager.CanRecruitShipIntoCity(_city))
                {
                    _suDetailsDisplay = LocalizationManager.Instance.GetString(_boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization.ToString() + "/Ship/Description");
                }
                else
                {
                    _suDetailsDisplay = LocalizationManager.Instance.GetString(LocalizationID.CityAlreadyOwnShip);
                }
                requestedMoneyDisplay = Convert.ToInt32(_boardRulesManager.RecruitPriceMultiplier * Ship.ShipOnlyCost).ToString();
            }
        }
        #endregion


        // Recruit:
        //  - choice
        //  - create unit
        //  - amount display
        //  - pay
        //  - call to recruit
        int availableGroupWidth   = Convert.ToInt32(_width);
        // Lower panel starts at 283/600 of the window height. For a 600 px window that is y = 283
        // with 317 px below it; for 480 px it is 480 * 283 / 600 = 226 after integer division.
        int availableGroupHeight  = Convert.ToInt32(_height * 283) / 600; // 283: height of the bottom line, 600 was the height of the background 
        int actualGroupHeight = Convert.ToInt32(_height) - availableGroupHeight;

        // Running total of everything already picked: the ship price if a ship is chosen, plus
        // each picked sub-unit's price. The total is rebuilt on every pass.
        requestedRecruitMoney = _shipRequested ? 
            Convert.ToInt32(_boardRulesManager.RecruitPriceMultiplier * Ship.ShipOnlyCost) : 
            0;

        foreach (SubUnit subUnit in _newRecruitUnit.SubUnits)
        {
            requestedRecruitMoney += Convert.ToInt32(_boardRulesManager.RecruitPriceMultiplier * subUnit.Cost);
        }

        GUI.BeginGroup(new Rect(0, availableGroupHeight, availableGroupWidth, actualGroupHeight));
        // Top of the window, choice of units/proposed unit description
        if (recruitableUnitsCount > 0)
        {
            // Unit details display (static size)
            int renderingSpace = availableGroupWidth *1/2;
            int carrouselHeight=actualGroupHeight * 13 / 48;

            GUI.BeginGroup(new Rect(availableGroupWidth / 16, actualGroupHeight /32, renderingSpace, carrouselHeight));

            // Unit image
            int unitImageSize = carrouselHeight;
            int unitIconSize = carrouselHeight * 3 / 4;
            // Side previews appear only with three or more slots; with two, the previous and next
            // slot would be the same item.
            if (recruitableUnitsCount > 2)
            {
                // Previous slot wraps around from index 0. With naval capacity it wraps to the
                // ship slot (thumbnail "Bateau"), which is the last index; without it, it wraps to
                // the last unit type.
                Texture prevUnitImage = hasNavalCapacity 
                    ? (_carrouselPosition-1<0 
                        ? Resources.Load("SubUnits/Portraits_thumbs/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization + "/Bateau") as Texture
                        : Resources.Load("SubUnits/Portraits_thumbs/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization + "/" + availableUnits[_carrouselPosition - 1].Name) as Texture
                      ) 
                    : (_carrouselPosition-1<0 
                        ? Resources.Load("SubUnits/Portraits_thumbs/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization + "/" + availableUnits[availableUnits.Count - 1].Name) as Texture
                        : Resources.Load("SubUnits/Portraits_thumbs/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization + "/" + availableUnits[_carrouselPosition - 1].Name) as Texture
                      );
                // Next slot is (position + 1) modulo the number of slots. With naval capacity, a
                // result equal to availableUnits.Count is the ship. For example, with 3 types,
                // position 2 gives 3, the ship, and position 3 gives 0.
                Texture nextUnitImage = hasNavalCapacity 
                    ? ((_carrouselPosition+1) % (availableUnits.Count+1) >= availableUnits.Count
                        ? Resources.Load("SubUnits/Portraits_thumbs/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization + "/Bateau") as Texture
                        : Resources.Load("SubUnits/Portraits_thumbs/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization + "/" + availableUnits[(_carrouselPosition + 1) % (availableUnits.Count+1)].Name) as Texture
                      ) 
                    : Resources.Load("SubUnits/Portraits_thumbs/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization + "/" + availableUnits[(_carrouselPosition + 1) % availableUnits.Count].Name) as Texture;
                GUI.DrawTexture(new Rect(renderingSpace / 3 - unitIconSize / 2, (carrouselHeight-unitIconSize)/2, unitIconSize, unitIconSize), prevUnitImage);
                GUI.DrawTexture(new Rect(renderingSpace / 3 * 2 - unitIconSize / 2, (carrouselHeight - unitIconSize) / 2, unitIconSize, unitIconSize), nextUnitImage);
            }
            bool costPayable;
            bool unitSlotAvailable;
            // Central unit
            if (_carrouselPosition < availableUnits.Count)
            {
                // A unit can be added only while the picked count is below the cap computed above.
                unitSlotAvailable = _newRecruitUnit.SubUnits.Count<unitsSpaceAvailable;

                // Affordability counts money already committed to the pending picks. With 100
                // money, 60 committed and a price of 45, 100 - 60 = 40 < 45, so the portrait is
                // grayed.
                costPayable = _boardRulesManager.GetCurrentPlayer().CurrentMoney - requestedRecruitMoney >= Convert.ToInt32(_boardRulesManager.RecruitPriceMultiplier*selectedUnit.Cost);
                #region check
                // Only an affordable unit with a free slot is drawn as a clickable portrait;
                // otherwise the "_grayscale" variant of the same thumbnail is drawn as a plain
                // texture.
                if (costPayable && unitSlotAvailable)
                {
                    if (GUI.Button(
                        new Rect((renderingSpace - unitImageSize) / 2, 0, unitImageSize, unitImageSize),
                        Resources.Load("SubUnits/Portraits_thumbs/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization + "/" + availableUnits[_carrouselPosition].Name) as Texture,
                        _skin.GetStyle("CarrouselButton")))
                    {
                        // The scenario restrictors can refuse the pick. The unit is added and the
                        // scenario is told about it only when they allow it.
                        if (ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new CityUnitShoppingEvent(selectedUnit.GetType()), true))
                        {
                            _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                            _newRecruitUnit.AddSubUnit(selectedUnit);
                            ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new CityUnitShoppingEvent(selectedUnit.GetType()));
                        }
                    }
                }
                else
                {
                    GUI.DrawTexture(
                        new Rect((renderingSpace - unitImageSize) / 2, 0, unitImageSize, unitImageSize),
                        Resources.Load("SubUnits/Portraits_thumbs/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization + "/" + availableUnits[_carrouselPosition].Name + "_grayscale") as Texture);
                }
                #endregion
            }
            else
            {
                // Ship slot is available when the board rules allow a ship in this city. It is
                // clickable only if it is affordable, available and not already chosen.
                unitSlotAvailable = _boardRulesManager.CanRecruitShipIntoCity(_city);

                costPayable = _boardRulesManager.GetCurrentPlayer().CurrentMoney - requestedRecruitMoney >= Convert.ToInt32(_boardRulesManager.RecruitPriceMultiplier * Ship.ShipOnlyCost);
                if (costPayable && unitSlotAvailable && !_shipRequested)
                {
                    if (GUI.Button(
                        new Rect((renderingSpace - unitImageSize) / 2, 0, unitImageSize, unitImageSize),
                        Resources.Load("SubUnits/Portraits_thumbs/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization + "/" + "Bateau") as Texture,
                        _skin.GetStyle("CarrouselButton")))
                    {
                        _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                        // Choosing the ship only sets the flag. On the next pass the cap becomes
                        // Unit.MAX_SUBUNITS, the ship price joins the total, and the ship icon
                        // appears in the team grid.
                        _shipRequested = true;
                    }
                }
                else
                {
                    GUI.DrawTexture(
                        new Rect((renderingSpace - unitImageSize) / 2, 0, unitImageSize, unitImageSize),
                        Resources.Load("SubUnits/Portraits_thumbs/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization + "/" + "Bateau" + "_grayscale") as Texture);
                }
            }
            // Arrow buttons appear only with at least two slots.
            if (recruitableUnitsCount > 1)
            {
                int carrouselButtonWidth = _skin.GetStyle("LeftCarrouselButton").normal.background.width;
                int carrouselButtonHeight = _skin.GetStyle("LeftCarrouselButton").normal.background.height;
                if (GUI.Button(
                    new Rect(renderingSpace / 16 - carrouselButtonWidth / 2, (unitImageSize - carrouselButtonHeight) / 2, carrouselButtonWidth, carrouselButtonHeight),
                    string.Empty,
                    _skin.GetStyle("LeftCarrouselButton")))
                {
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                    // Left arrow moves back one slot, and from index 0 wraps to the last index:
                    // availableUnits.Count when the ship slot exists, otherwise
                    // availableUnits.Count - 1.
                    _carrouselPosition = _carrouselPosition <= 0 ? hasNavalCapacity ? availableUnits.Count : availableUnits.Count-1 : _carrouselPosition - 1;
                }
                
                carrouselButtonWidth = _skin.GetStyle("RightCarrouselButton").normal.background.width;
                carrouselButtonHeight = _skin.GetStyle("RightCarrouselButton").normal.background.height;
                if (GUI.Button(
                    new Rect(renderingSpace / 16 * 15 - carrouselButtonWidth / 2, (unitImageSize - carrouselButtonHeight) / 2, carrouselButtonWidth, carrouselButtonHeight),
                    string.Empty,
                    _skin.GetStyle("RightCarrouselButton")))
                {
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                    // Right arrow moves forward one slot, modulo the slot count, so the last slot
                    // wraps to 0.
                    _carrouselPosition = (_carrouselPosition + 1) % (hasNavalCapacity ? availableUnits.Count+1 : availableUnits.Count);
                }
            }
 
            GUI.EndGroup();
            // Price of the item currently in the carousel, computed in the initialization block
            // above.
            GUI.Label(new Rect(availableGroupWidth / 6, actualGroupHeight * 9 / 32, availableGroupWidth / 6, actualGroupHeight * 3 / 32),
                requestedMoneyDisplay,
                _skin.GetStyle("UnitPriceLabel"));

            int teamManagingHeight = actualGroupHeight /2;
            int teamManaginWidth = availableGroupWidth * 2 / 5;
            // Team panel fills the right 2/5 of the lower area and the top half of its height.
            GUI.BeginGroup(new Rect(availableGroupWidth * 3 / 5, 0, teamManaginWidth, teamManagingHeight));

            int currentTeamSubUnitSize = teamManaginWidth * 7 / 30;
            int currentTeamStartX = teamManaginWidth * 3 / 96;
            int currentTeamStartY = teamManagingHeight * 5 / 96;
            int teamSpacing = teamManagingHeight / 16;
            int teamMemberSpacing = teamManaginWidth / 13;
            // The ship, when chosen, takes the first grid cell. Clicking it cancels the ship
            // choice.
            if (_shipRequested)
            {
                if (GUI.Button(new Rect(currentTeamStartX, currentTeamStartY, currentTeamSubUnitSize, currentTeamSubUnitSize), Resources.Load("SubUnits/Portraits_thumbs/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization + "/" + "Bateau") as Texture, _skin.GetStyle("CarrouselButton")))
                {
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                    _shipRequested = false;
                }
            }
            // When the cap shrinks, for example after the ship is cancelled and the cap falls from
            // Unit.MAX_SUBUNITS to the region limit, the excess sub-units are removed from the end
            // of the list.
            while (_newRecruitUnit.SubUnits.Count > unitsSpaceAvailable)
            {
                _newRecruitUnit.RemoveSubUnit(_newRecruitUnit.SubUnits[_newRecruitUnit.SubUnits.Count - 1]);
            }
            // Team grid has three columns. Sub-unit i goes in cell i + 1 because cell 0 is
            // reserved for the ship icon; i = 0 lands in column 1 of row 0 and i = 2 lands in
            // column 0 of row 1. Cells at or beyond the cap show the Skull texture, and cells
            // below the cap with nothing picked stay empty.
            for (int i = 0; i < Unit.MAX_SUBUNITS; ++i)
            {
                // Position icon du subUnit
                if (i < _newRecruitUnit.SubUnits.Count
                && i < unitsSpaceAvailable)
                {
                    // Clicking a picked sub-unit removes it from the pending army immediately,
                    // during this same loop.
                    if (GUI.Button(new Rect(currentTeamStartX + (i + 1) % 3 * (currentTeamSubUnitSize + teamMemberSpacing), currentTeamStartY + (currentTeamSubUnitSize + teamSpacing) * ((i + 1) / 3), currentTeamSubUnitSize, currentTeamSubUnitSize), Resources.Load("SubUnits/Portraits_thumbs/" + _newRecruitUnit.Civilization.ToString() + "/" + _newRecruitUnit.SubUnits[i].GetType().Name) as Texture, _skin.GetStyle("CarrouselButton")))
                    {
                        _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                        _newRecruitUnit.RemoveSubUnit(_newRecruitUnit.SubUnits[i]);
                    }
                }
                else if (i >= unitsSpaceAvailable)
                {
                    GUI.DrawTexture(new Rect(currentTeamStartX + (i + 1) % 3 * (currentTeamSubUnitSize + teamMemberSpacing), currentTeamStartY + (currentTeamSubUnitSize + teamSpacing) * ((i + 1) / 3), currentTeamSubUnitSize, currentTeamSubUnitSize), _assetHolder.Skull);
                }
            }

            // Total and buy button appear only once something with a price has been picked.
            if (requestedRecruitMoney > 0)
            {
                GUI.Label(new Rect(teamManaginWidth * 1 / 4, teamManagingHeight * 2 / 3, teamManaginWidth * 1 / 3, teamManagingHeight * 1 / 4), requestedRecruitMoney.ToString(), _skin.GetStyle("UnitPriceLabel"));
                // Hit box
                actualWidth = teamManaginWidth * 0.25f;
                // Buy button is a quarter of the panel width, with its height scaled to keep the
                // BuyButton image's aspect ratio.
                float actualHeight = actualWidth * _skin.GetStyle("BuyButton").normal.background.height / _skin.GetStyle("BuyButton").normal.background.width;
                if(GUI.Button(new Rect(teamManaginWidth * 3 / 5, teamManagingHeight * 41 / 60, actualWidth,actualHeight), "", _skin.GetStyle("BuyButton")))
                {
                    // The result is a new Ship when a ship was chosen, otherwise a new Army.
                    // Either way it is owned by the region owner's civilization and receives every
                    // pending sub-unit.
                    Unit recruitedUnit;
                    if (_shipRequested)
                        recruitedUnit = new Ship("CW ship", _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization);
                    else
                        recruitedUnit = new Army("CW Army", _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization);
                    foreach (SubUnit subUnit in _newRecruitUnit.SubUnits)
                        recruitedUnit.AddSubUnit(subUnit);


                    // After the restrictors allow the order, the window raises RecruitOrdered with
                    // the city's region and the new unit and then closes. The window itself never
                    // deducts money or places the unit.
                    if (ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new RecruitOrderedEvent(_boardRulesManager.GetRegionForCity(_city),recruitedUnit.SubUnits, _boardRulesManager.GetCurrentPlayer().Civilization, recruitedUnit), true))
                    {
                        RecruitOrdered(_boardRulesManager.GetRegionForCity(_city), recruitedUnit);

                        closeWindow();
                    }
                }
            }

            GUI.EndGroup();
            // Details info
            int descriptionWidth = availableGroupWidth * 14 / 16;
            int descriptionHeight = actualGroupHeight * 6 / 12;
            GUI.BeginGroup(new Rect(availableGroupWidth / 16, actualGroupHeight * 13 / 36, descriptionWidth, descriptionHeight));
            //  Icone
            Rect iconPos=new Rect(0,0,descriptionHeight/5,descriptionHeight/5);
            // Land units show the token texture indexed by their RequiredToken value; the ship
            // slot shows ShipToken.
            if (selectedUnit != null)
                GUI.DrawTexture(iconPos,_assetHolder.TokenTextures[(int)selectedUnit.RequiredToken]);
            else
                GUI.DrawTexture(iconPos,_assetHolder.ShipToken);
            // Display texts
            GUI.Label(new Rect(descriptionHeight/5, 0, descriptionWidth, descriptionHeight / 5), selectedUnit == null ? LocalizationManager.Instance.GetString(_boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization.ToString() + "/Ship/Name") : selectedUnit.Name, _skin.GetStyle("Title"));
            GUI.Label(new Rect(0, descriptionHeight / 5, descriptionWidth, descriptionHeight), _suDetailsDisplay);
            GUI.EndGroup();
            // Selected details info: Control
            int unitInfoWidth = availableGroupWidth * 6 / 8;
            int unitInfoHeight = actualGroupHeight * 1 / 8;

            // Stats bar is drawn only for land units. It has four areas whose widths are 8, 8, 6
            // and 10 thirty-seconds of its width, so together they fill the full width.
            if (selectedUnit != null)
            {
                GUILayout.BeginArea(new Rect(availableGroupWidth / 16, actualGroupHeight * 3 / 4, unitInfoWidth, unitInfoHeight));

                GUILayout.BeginHorizontal();
                // HP
                Texture unitIconeTex;
                int barWidth = unitInfoWidth * 8 / 32;
                GUILayout.BeginArea(new Rect(0, 0, barWidth, unitInfoHeight));
                GUILayout.BeginHorizontal();
                unitIconeTex = _assetHolder.IconCoeur;
                // Each stat icon is scaled to the bar height with its aspect ratio kept.
                actualWidth = unitInfoHeight * unitIconeTex.width / unitIconeTex.height;
                GUILayout.Label(unitIconeTex,GUILayout.Width(actualWidth),GUILayout.Height(unitInfoHeight));

                GUILayout.BeginVertical();
                GUILayout.FlexibleSpace();
                GUILayout.Label(selectedUnit.RealMaxHitPoints.ToString(),_skin.GetStyle("NumbersLabel"));
                GUILayout.FlexibleSpace();
                GUILayout.EndVertical();
                GUILayout.EndHorizontal();

                GUILayout.EndArea();
                // Dégâts
                int barOffset = barWidth;
                barWidth = unitInfoWidth * 8 / 32;
                GUILayout.BeginArea(new Rect(barOffset, 0, barWidth, unitInfoHeight));
                GUILayout.BeginHorizontal();
                // Pair from GetDamagesStatsAndRow: Key is the damage value and Value is the list
                // of rows. A negative Key selects IconBouclier and is shown as its absolute value;
                // otherwise IconSoin is shown with Key as it is.
                var pair = selectedUnit.GetDamagesStatsAndRow();
                unitIconeTex = pair.Key<0? _assetHolder.IconBouclier: _assetHolder.IconSoin;
                actualWidth = unitInfoHeight * unitIconeTex.width / unitIconeTex.height;
                GUILayout.Label(unitIconeTex,GUILayout.Width(actualWidth),GUILayout.Height(unitInfoHeight));
                GUILayout.BeginHorizontal(GUILayout.Height(unitInfoHeight));
                GUILayout.BeginVertical();
                GUILayout.FlexibleSpace();
                GUILayout.Label((pair.Key<0 ? -(int)pair.Key : (int)pair.Key).ToString(), _skin.GetStyle("NumbersLabel"));
                GUILayout.FlexibleSpace();
                GUILayout.EndVertical();
                // Rows
                GUILayout.BeginVertical();
                GUILayout.BeginHorizontal();
                // Row display: a list of five rows is shown as "1..5", a first entry of -1 is
                // shown as "+", and anything else prints each row 1-based, so rows 0 and 2 print
                // "1" and "3".
                if(pair.Value.Count==5)
                    GUILayout.Label("1..5", _skin.GetStyle("SubUnitAttackRow"));
                else if(pair.Value.Count>0 && pair.Value[0]==-1)
                    GUILayout.Label("+", _skin.GetStyle("SubUnitAttackRow"));
                else
                    foreach (int row in pair.Value)
                        GUILayout.Label((row + 1).ToString(), _skin.GetStyle("SubUnitAttackRow"));

                GUILayout.EndHorizontal();
                GUILayout.FlexibleSpace();
                GUILayout.EndVertical();
                GUILayout.FlexibleSpace();
                GUILayout.EndHorizontal();
                GUILayout.EndHorizontal();

                GUILayout.EndArea();

                // Mouvements
                barOffset += barWidth;
                barWidth = unitInfoWidth * 6 / 32;
                GUILayout.BeginArea(new Rect(barOffset, 0, barWidth, unitInfoHeight));
                GUILayout.BeginHorizontal();
                unitIconeTex = _assetHolder.IconMovement;
                actualWidth = unitInfoHeight * unitIconeTex.width / unitIconeTex.height;
                GUILayout.Label(unitIconeTex, GUILayout.Width(actualWidth), GUILayout.Height(unitInfoHeight));

                GUILayout.BeginVertical();
                GUILayout.FlexibleSpace();
                GUILayout.Label(selectedUnit.MaxMovementPoints.ToString(), _skin.GetStyle("NumbersLabel"));
                GUILayout.FlexibleSpace();
                GUILayout.EndVertical();

                GUILayout.EndHorizontal();
                GUILayout.EndArea();
                // Entretien
                barOffset += barWidth;
                barWidth = unitInfoWidth * 10 / 32;
                GUILayout.BeginArea(new Rect(barOffset, 0, barWidth, unitInfoHeight));
                GUILayout.BeginHorizontal();
                // Upkeep uses the buy-button texture as its icon, next to the unit's UpKeep value.
                unitIconeTex = _assetHolder.ItemsBuyButtonTex;
                actualWidth = unitInfoHeight * unitIconeTex.width / unitIconeTex.height;
                GUILayout.Label(unitIconeTex, GUILayout.Width(actualWidth), GUILayout.Height(unitInfoHeight));

                GUILayout.BeginVertical();
                GUILayout.FlexibleSpace();
                GUILayout.Label(selectedUnit.UpKeep.ToString(), _skin.GetStyle("NumbersLabel"));
                GUILayout.FlexibleSpace();
                GUILayout.EndVertical();


                GUILayout.EndHorizontal();
                GUILayout.EndArea();

                GUILayout.EndHorizontal();
                GUILayout.EndArea();
            }
        }
        else
        {
            // Shown when the city has no recruitable types and no ship slot.
            GUI.Label(new Rect(availableGroupWidth / 16, 0, availableGroupWidth * 14 / 16, actualGroupHeight * 4 / 5), LocalizationManager.Instance.GetString(LocalizationID.CityCantRecruit), _skin.GetStyle("ErrorLabel"));
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Defense panel. It lets the player browse the defense levels above the current one, shows the
    /// price, percentage and description of the level under the carousel, and buys it. Buying
    /// requires the city to be below City.MAX_DEFENSE_LEVEL and at least at the Fort city level.
    /// </summary>
    private void displayDefenseFeatures()
    {

        int renderWidth = Convert.ToInt32(_width);
        // Same 283/600 split as the recruit panel, so all panels share the same lower area.
        int renderHeight = Convert.ToInt32(_height * 283) / 600; // 283: height of the bottom line, 600 was the height of the background 
        int actualHeight = Convert.ToInt32(_height) - renderHeight;
        int maxDefenseLevel = City.MAX_DEFENSE_LEVEL;
        int carrouselButtonWidth;
        int carrouselButtonHeight;
        int moneyRequested=0;

        if ((maxDefenseLevel - _city.DefenseLevel) > 0 
            && _city.Level>=(int)CityLevels.Fort)
            GUI.DrawTexture(new Rect(0, 0, _width, _height),
                _assetHolder.CityDefenseUpgradeLayer);
        
        GUI.BeginGroup(new Rect(0, renderHeight, renderWidth, actualHeight));
            // Defenses
        if ((maxDefenseLevel - _city.DefenseLevel) > 0
            && _city.Level >= (int)CityLevels.Fort)
        {

            int defenseInfoWidth = renderWidth * 1 / 2;
            int defenseInfoHeight = actualHeight*13/48;
            GUI.BeginGroup(new Rect(renderWidth / 16, actualHeight/32, defenseInfoWidth, defenseInfoHeight));
                //  Carrousel
            int icoDefWidth = defenseInfoHeight;
            int icoDefSize = defenseInfoHeight * 3 / 4;
            // Side previews appear only when more than two levels remain above the current one.
            if (maxDefenseLevel - _city.DefenseLevel > 2)
            {
                // Carousel cycles over the levels from DefenseLevel to maxDefenseLevel - 1. The
                // previous preview wraps from the lowest of them to the highest, and the next
                // preview wraps the other way. With a maximum of 5 and DefenseLevel 1, positions
                // run 1 to 4, and the previous preview at position 1 shows 4.
                Texture prevDef = _carrouselPosition<=_city.DefenseLevel?_assetHolder.CityDefenseCarrouselVisuals[maxDefenseLevel-1]:_assetHolder.CityDefenseCarrouselVisuals[_carrouselPosition-1];
                Texture nextDef = _carrouselPosition+1>=maxDefenseLevel?_assetHolder.CityDefenseCarrouselVisuals[_city.DefenseLevel]:_assetHolder.CityDefenseCarrouselVisuals[_carrouselPosition+1];
                
                
                
                GUI.DrawTexture(new Rect(defenseInfoWidth / 3 - icoDefSize / 2, (defenseInfoHeight - icoDefSize) / 2, icoDefSize, icoDefSize), prevDef);
                GUI.DrawTexture(new Rect(defenseInfoWidth / 3 * 2 - icoDefSize / 2, (defenseInfoHeight - icoDefSize) / 2, icoDefSize, icoDefSize), nextDef);
            }
            
            // Cost of buying up to level position + 1, as computed by the board rules for this
            // city.
            moneyRequested = _boardRulesManager.GetDefenseUpgradesCost(_city, _carrouselPosition +1);
            bool costPayable = _boardRulesManager.GetCurrentPlayer().CurrentMoney >= moneyRequested;
            GUI.DrawTexture(new Rect((defenseInfoWidth - icoDefWidth) / 2, 0, icoDefWidth, icoDefWidth), _assetHolder.CityDefenseCarrouselVisuals[_carrouselPosition]);
            if (!costPayable)
            {
                // When the level is unaffordable, the visual six entries further on in the same
                // array is drawn over the normal one.
                GUI.DrawTexture(new Rect((defenseInfoWidth - icoDefWidth) / 2, 0, icoDefWidth, icoDefWidth),_assetHolder.CityDefenseCarrouselVisuals[_carrouselPosition + 6]);
            }
            // Arrows appear only when at least two levels remain, and they wrap within the range
            // described above.
            if ((maxDefenseLevel - _city.DefenseLevel) > 1)
            {
                carrouselButtonWidth = _skin.GetStyle("LeftCarrouselButton").normal.background.width;
                carrouselButtonHeight = _skin.GetStyle("LeftCarrouselButton").normal.background.height;
                if (GUI.Button(
                    new Rect(defenseInfoWidth / 16 - carrouselButtonWidth / 2, (icoDefWidth - carrouselButtonHeight) / 2, carrouselButtonWidth, carrouselButtonHeight),
                    string.Empty,
                    _skin.GetStyle("LeftCarrouselButton")))
                {
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                    _carrouselPosition = _carrouselPosition<=_city.DefenseLevel ? maxDefenseLevel-1 : _carrouselPosition - 1;
                }
                
                carrouselButtonWidth = _skin.GetStyle("RightCarrouselButton").normal.background.width;
                carrouselButtonHeight = _skin.GetStyle("RightCarrouselButton").normal.background.height;
                if (GUI.Button(
                    new Rect(defenseInfoWidth / 16 * 15 - carrouselButtonWidth / 2, (icoDefWidth - carrouselButtonHeight) / 2, carrouselButtonWidth, carrouselButtonHeight),
                    string.Empty,
                    _skin.GetStyle("RightCarrouselButton")))
                {
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                    _carrouselPosition = (_carrouselPosition + 1)>=maxDefenseLevel ? _city.DefenseLevel : _carrouselPosition + 1;
                }
                
            }
            GUI.EndGroup();
            // Miscellaneous
            GUI.Label(new Rect(renderWidth / 6, actualHeight * 9 / 32, renderWidth / 6, actualHeight * 3 / 32),
                MapInfo.Instance.GetCityDefensePrice(_carrouselPosition + 1).ToString(),
                _skin.GetStyle(_boardRulesManager.GetCurrentPlayer().CurrentMoney >= MapInfo.Instance.GetCityDefensePrice(_carrouselPosition + 1) ? "UnitPriceLabel" : "UnitPriceLabelOverflow"));
            // Defense percent display

            GUI.Label(new Rect(renderWidth * 13 / 96, actualHeight * 51 / 64, renderWidth * 5 / 48, actualHeight * 5 / 64),
                (MapInfo.Instance.GetDefenseValue(_carrouselPosition + 1) * 100) + "%",
                _skin.GetStyle("UnitLabel"));
            //  Description
            int descriptionWidth = renderWidth * 14 / 16;
            int descriptionHeight = actualHeight * 6 / 12;
            GUI.BeginGroup(new Rect(renderWidth / 16, actualHeight * 13 / 36, descriptionWidth, descriptionHeight));
            // Display texts
            GUI.Label(new Rect(0, 0, descriptionWidth, descriptionHeight / 5), LocalizationManager.Instance.GetString("Defense/" + (_carrouselPosition + 1) + "/Name"), _skin.GetStyle("Title"));
            GUI.Label(new Rect(0, descriptionHeight / 5, descriptionWidth, descriptionHeight), LocalizationManager.Instance.GetString("Defense/" + (_carrouselPosition + 1) + "/Description"));
            GUI.EndGroup();
            // Selected details info: Control
            int costWidth = renderWidth * 2 / 5;
            int costHeight = actualHeight *10 / 48;
            GUI.BeginGroup(new Rect(renderWidth * 11 / 20, actualHeight*3/48, costWidth, costHeight));
            
            GUI.Label(new Rect(0, 0, costWidth*2 / 5, costHeight * 1 / 2),
                LocalizationManager.Instance.GetString(LocalizationID.UnitCost),
                _skin.GetStyle(costPayable ? "DefensePriceLabel" : "DefensePriceLabelOverflow"));

            GUI.Label(new Rect(0, costHeight * 2 / 5, costWidth * 2 / 5, costHeight * 1 / 2),
                moneyRequested.ToString(),
                _skin.GetStyle(costPayable ? "DefensePriceLabel" : "DefensePriceLabelOverflow"));
            
            
            
            
            // Buy button is costHeight tall with its width scaled to the BuyButton image's aspect
            // ratio. Its left edge sits 1.3 button widths in from the right edge of the cost
            // group.
            int buyButtonWidth = costHeight*_skin.GetStyle("BuyButton").normal.background.width / _skin.GetStyle("BuyButton").normal.background.height;
            int buyButtonHeight =costHeight;
            Rect rect = new Rect(costWidth- buyButtonWidth * 1.3f, 0, buyButtonWidth, buyButtonHeight);

            // The board rules decide whether the purchase is allowed; when they refuse, the
            // disabled buy texture is drawn instead of a button.
            if (_boardRulesManager.CanBuyDefensesForCity(_city,  _carrouselPosition + 1))
            {
                if (GUI.Button(rect, string.Empty, _skin.GetStyle("BuyButton")))
                {
                    if (ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new CityDefenseConstructionEvent(_boardRulesManager.GetRegionForCity(_city), _boardRulesManager.GetCurrentPlayer().Civilization, _carrouselPosition + 1),true))
                    {
                        // Order after authorization: record the trophy, buy the level, move the
                        // carousel to the new DefenseLevel, play the cash sound, close the window,
                        // and notify the scenario. _playSoundAtEndup is set false before
                        // closeWindow is called. The event sent last carries _carrouselPosition
                        // after it has been reset to the city's DefenseLevel.
                        SaveManager.Instance.Trophies.DefenseBuilt(_carrouselPosition + 1);
                        _boardRulesManager.BuyDefensesForCity(_city, _carrouselPosition + 1);
                        _carrouselPosition = _city.DefenseLevel;
                        _playSoundAtEndup = false;
                        _assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, SaveManager.Instance.SoundVolume);
                        closeWindow();
                        ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new CityDefenseConstructionEvent(_boardRulesManager.GetRegionForCity(_city), _boardRulesManager.GetCurrentPlayer().Civilization, _carrouselPosition));
                    }
                }
            }
            else
            {
                GUI.DrawTexture(rect,
                    _assetHolder.ItemsBuyButtonDisabledTex);
            }
            GUI.EndGroup();
        }
        else if (_city.DefenseLevel == maxDefenseLevel)
        {
            GUI.Label(new Rect(renderWidth / 16, 0, renderWidth * 14 / 16, actualHeight * 4 / 5), LocalizationManager.Instance.GetString(LocalizationID.DefenseMaxLevelReached), _skin.GetStyle("ErrorLabel"));
        }
        else if (_city.Level < (int)CityLevels.Fort)
        {
            GUI.Label(new Rect(renderWidth / 16, 0, renderWidth * 14 / 16, actualHeight * 4 / 5), LocalizationManager.Instance.GetString(LocalizationID.DefenseUpgradeCityLevel), _skin.GetStyle("ErrorLabel"));
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Buildings panel. It lists the buildings the city still lacks, lets the player browse them
    /// with the carousel, and buys the selected one. It requires at least the MiniCity level.
    /// Unlike the defense and upgrade panels, it stays open after a purchase.
    /// </summary>
    private void displayBuildingsFeatures()
    {
        // Unbuilt buildings in a fixed order: Caserne, Fort, Ecurie, Tir, Temple.
        // _carrouselPosition indexes this list, which is rebuilt on every pass, so it shrinks by
        // one after each purchase.
        List<BuildingType> unbuiltedBuildingList = new List<BuildingType>();
        if (!_city.GetBuildingPresence(BuildingType.Caserne)) unbuiltedBuildingList.Add(BuildingType.Caserne);
        if (!_city.GetBuildingPresence(BuildingType.Fort)) unbuiltedBuildingList.Add(BuildingType.Fort);
        if (!_city.GetBuildingPresence(BuildingType.Ecurie)) unbuiltedBuildingList.Add(BuildingType.Ecurie);
        if (!_city.GetBuildingPresence(BuildingType.Tir)) unbuiltedBuildingList.Add(BuildingType.Tir);
        if (!_city.GetBuildingPresence(BuildingType.Temple)) unbuiltedBuildingList.Add(BuildingType.Temple);

        if (unbuiltedBuildingList.Count > 0
            && _city.Level >= (int)CityLevels.MiniCity)
            GUI.DrawTexture(new Rect(0, 0, _width, _height),
              _assetHolder.CityBuildingsLayer);

        int renderWidth = Convert.ToInt32(_width);
        int renderHeight = Convert.ToInt32(_height * 283) / 600; // 283: height of the bottom line, 600 was the height of the background 
        int actualHeight = Convert.ToInt32(_height) - renderHeight;
        GUI.BeginGroup(new Rect(0, renderHeight, renderWidth, actualHeight));
        if (unbuiltedBuildingList.Count > 0
            && _city.Level >= (int)CityLevels.MiniCity)
        {
            int buildingInfoWidth = renderWidth * 1 / 2;
            int buildingInfoHeight = actualHeight * 13 / 48;
            GUI.BeginGroup(new Rect(renderWidth / 16, actualHeight / 32, buildingInfoWidth, buildingInfoHeight));
            //  Carrousel
            int icoBuildingWidth = buildingInfoHeight;
            int icoBuildingSize = buildingInfoHeight * 3 / 4;
            // Side previews appear only with three or more unbuilt buildings; the previous and
            // next indices wrap around the list.
            if (unbuiltedBuildingList.Count > 2)
            {
                Texture prevBuilding = Resources.Load("Cities/"+_boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization+"/buildings_icons/" +unbuiltedBuildingList[_carrouselPosition-1 <0 ? unbuiltedBuildingList.Count-1: _carrouselPosition-1]) as Texture;
                Texture nextBuilding = Resources.Load("Cities/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization + "/buildings_icons/" + unbuiltedBuildingList[(_carrouselPosition + 1) % unbuiltedBuildingList.Count]) as Texture;

                GUI.DrawTexture(new Rect(buildingInfoWidth / 3 - icoBuildingSize / 2, (buildingInfoHeight - icoBuildingSize) / 2, icoBuildingSize, icoBuildingSize), prevBuilding);
                GUI.DrawTexture(new Rect(buildingInfoWidth / 3 * 2 - icoBuildingSize / 2, (buildingInfoHeight - icoBuildingSize) / 2, icoBuildingSize, icoBuildingSize), nextBuilding);
            }
            // Affordability is the player's current money against the MapInfo price of the
            // selected building.
            bool costPayable = _boardRulesManager.GetCurrentPlayer().CurrentMoney >= MapInfo.Instance.GetBuildingPrice(unbuiltedBuildingList[_carrouselPosition]);

            // Icons load from "Cities/<civilization>/buildings_icons/<building>", with a
            // "_grayscale" suffix when the building is unaffordable.
            if (costPayable)
                GUI.DrawTexture(new Rect((buildingInfoWidth - icoBuildingWidth) / 2, 0, icoBuildingWidth, icoBuildingWidth), Resources.Load("Cities/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization + "/buildings_icons/" + unbuiltedBuildingList[_carrouselPosition]) as Texture);
            else
                GUI.DrawTexture(new Rect((buildingInfoWidth - icoBuildingWidth) / 2, 0, icoBuildingWidth, icoBuildingWidth), Resources.Load("Cities/" + _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization + "/buildings_icons/" + unbuiltedBuildingList[_carrouselPosition]+"_grayscale") as Texture);
            if (unbuiltedBuildingList.Count > 1)
            {
                int carrouselButtonWidth = _skin.GetStyle("LeftCarrouselButton").normal.background.width;
                int carrouselButtonHeight = _skin.GetStyle("LeftCarrouselButton").normal.background.height;
                if (GUI.Button(
                    new Rect(buildingInfoWidth / 16 - carrouselButtonWidth / 2, (icoBuildingWidth - carrouselButtonHeight) / 2, carrouselButtonWidth, carrouselButtonHeight),
                    string.Empty,
                    _skin.GetStyle("LeftCarrouselButton")))
                {
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                    // Left arrow wraps from index 0 to the last unbuilt building; the right arrow
                    // below wraps through the modulo.
                    _carrouselPosition = _carrouselPosition <= 0 ? unbuiltedBuildingList.Count - 1 : _carrouselPosition - 1;
                }

                carrouselButtonWidth = _skin.GetStyle("RightCarrouselButton").normal.background.width;
                carrouselButtonHeight = _skin.GetStyle("RightCarrouselButton").normal.background.height;
                if (GUI.Button(
                    new Rect(buildingInfoWidth / 16 * 15 - carrouselButtonWidth / 2, (icoBuildingWidth - carrouselButtonHeight) / 2, carrouselButtonWidth, carrouselButtonHeight),
                    string.Empty,
                    _skin.GetStyle("RightCarrouselButton")))
                {
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                    _carrouselPosition = (_carrouselPosition + 1) % unbuiltedBuildingList.Count;
                }

            }
            GUI.EndGroup();
            // Miscellaneous
            GUI.Label(new Rect(renderWidth / 6, actualHeight * 9 / 32, renderWidth / 6, actualHeight * 3 / 32),
                MapInfo.Instance.GetBuildingPrice(unbuiltedBuildingList[_carrouselPosition]).ToString(),
                _skin.GetStyle(costPayable ? "UnitPriceLabel" : "UnitPriceLabelOverflow"));

            //  Description
            int costWidth = renderWidth * 2 / 5;
            int costHeight = actualHeight * 10 / 48;
            GUI.BeginGroup(new Rect(renderWidth * 11 / 20, actualHeight * 3 / 48, costWidth, costHeight));

            GUI.Label(new Rect(0, 0, costWidth * 2 / 5, costHeight * 1 / 2),
                LocalizationManager.Instance.GetString(LocalizationID.UnitCost),
                _skin.GetStyle(costPayable ? "DefensePriceLabel" : "DefensePriceLabelOverflow"));

            GUI.Label(new Rect(0, costHeight * 2 / 5, costWidth * 2 / 5, costHeight * 1 / 2),
                MapInfo.Instance.GetBuildingPrice(unbuiltedBuildingList[_carrouselPosition]).ToString(),
                _skin.GetStyle(costPayable ? "DefensePriceLabel" : "DefensePriceLabelOverflow"));



            int buyButtonWidth = costHeight * _skin.GetStyle("BuyButton").normal.background.width / _skin.GetStyle("BuyButton").normal.background.height;
            int buyButtonHeight = costHeight;
            Rect rect = new Rect(costWidth - buyButtonWidth * 1.3f, 0, buyButtonWidth, buyButtonHeight);

            // The board rules gate the purchase. Because of && short-circuiting, the scenario
            // restrictors are consulted only when the button was actually clicked.
            if (_boardRulesManager.CanBuyBuildingForCity(_city, unbuiltedBuildingList[_carrouselPosition]))
            {
                if (GUI.Button(rect, string.Empty, _skin.GetStyle("BuyButton"))
                && ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new CityBuildingConstructionEvent(_boardRulesManager.GetRegionForCity(_city), unbuiltedBuildingList[_carrouselPosition]), true))
                {
                    // After buying, the scenario event and the trophy use the same selected
                    // building. The carousel then returns to 0 because the list loses that entry
                    // on the next pass.
                    _boardRulesManager.BuyBuildingAtCity(_city, unbuiltedBuildingList[_carrouselPosition]);
                    ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new CityBuildingConstructionEvent(_boardRulesManager.GetRegionForCity(_city),unbuiltedBuildingList[_carrouselPosition]));
                    SaveManager.Instance.Trophies.BuildingBuilt(unbuiltedBuildingList[_carrouselPosition]);
                    _carrouselPosition = 0;
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, SaveManager.Instance.SoundVolume);
                }
            }
            else
            {
                GUI.DrawTexture(rect,
                    _assetHolder.ItemsBuyButtonDisabledTex);
            }
            GUI.EndGroup();
            // Display texts
            int descriptionWidth = renderWidth * 14 / 16;
            int descriptionHeight = actualHeight * 6 / 12;
            GUI.BeginGroup(new Rect(renderWidth / 16, actualHeight * 13 / 36, descriptionWidth, descriptionHeight));
            // Localization keys are the building enum name followed by "/Name" and "/Description".
            GUI.Label(new Rect(0, 0, descriptionWidth, descriptionHeight / 5), LocalizationManager.Instance.GetString(unbuiltedBuildingList[_carrouselPosition]+"/Name"), _skin.GetStyle("Title"));
            GUI.Label(new Rect(0, descriptionHeight / 5, descriptionWidth, descriptionHeight), LocalizationManager.Instance.GetString(unbuiltedBuildingList[_carrouselPosition] + "/Description"));
            GUI.EndGroup();
        }
        else if (unbuiltedBuildingList.Count==0)
        {
            GUI.Label(new Rect(renderWidth / 16, 0, renderWidth * 14 / 16, actualHeight * 4 / 5), LocalizationManager.Instance.GetString(LocalizationID.BuildingsExhausted), _skin.GetStyle("ErrorLabel"));
        }
        else if (_city.Level < (int)CityLevels.MiniCity)
        {
            GUI.Label(new Rect(renderWidth / 16, 0, renderWidth * 14 / 16, actualHeight * 4 / 5), LocalizationManager.Instance.GetString(LocalizationID.BuildingsUpgradeMinimalCity), _skin.GetStyle("ErrorLabel"));
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// City upgrade panel. It shows the current and next city level side by side, with names and
    /// income percentages, plus the upgrade price and a buy button. It has content only below the
    /// Capital level and closes the window after a successful upgrade.
    /// </summary>
    private void displayUpgradeFeatures()
    {
        if (_city.Level < (int)CityLevels.Capital)
            GUI.DrawTexture(new Rect(0, 0, _width, _height),
                _assetHolder.CityWindowUpgradeLayer);

        int renderWidth = Convert.ToInt32(_width);
        int renderHeight = Convert.ToInt32(_height * 283) / 600; // 283: height of the bottom line, 600 was the height of the background 
        int actualHeight = Convert.ToInt32(_height) - renderHeight;
        GUI.BeginGroup(new Rect(0, renderHeight, renderWidth, actualHeight));
        if (_city.Level < (int)CityLevels.Capital)
        {
            int imageWidth = renderWidth;
            // Image spans the full width, with its height scaled by the aspect ratio of the first
            // left visual. For an 800x200 texture and an 800 px width, the height is 200.
            int imageHeight = (_assetHolder.CityUpgradeLeftVisuals[0].height * imageWidth) / _assetHolder.CityUpgradeLeftVisuals[0].width;
            GUI.BeginGroup(new Rect(0, (actualHeight * 7 / 24 - imageHeight / 2), imageWidth, imageHeight));
            if (_city.Level < (int)CityLevels.Capital)
            {
                // Both visual arrays are indexed by Level - 1, so level 1 uses entry 0; the right
                // visual is drawn over the left one.
                GUI.DrawTexture(
                        new Rect(0, 0, imageWidth, imageHeight),
                        _assetHolder.CityUpgradeLeftVisuals[_city.Level - 1]
                    );
                GUI.DrawTexture(
                    new Rect(0, 0, imageWidth, imageHeight),
                    _assetHolder.CityUpgradeRightVisuals[_city.Level - 1]
                );
            }
            GUI.EndGroup();

            int nameHeight = actualHeight / 6;
            int nameWidth = renderWidth / 6;
            int levelLabelWidth = renderWidth * 5 / 12;
            GUI.BeginGroup(new Rect(0, actualHeight / 2, imageWidth, nameHeight));
            // Level name and income label share the same rect with different styles. The left pair
            // describes the current level and the right pair describes Level + 1; a multiplier of
            // 1.2 shows "120%".
            GUI.Label(new Rect(renderWidth / 2 - (nameWidth / 2 + levelLabelWidth), 0, levelLabelWidth, nameHeight), LocalizationManager.Instance.GetString("CityLevel/" + _city.Level + "/Name"), _skin.GetStyle("CityName"));
            GUI.Label(new Rect(renderWidth / 2 - (nameWidth / 2 + levelLabelWidth), 0, levelLabelWidth, nameHeight), LocalizationManager.Instance.GetString(LocalizationID.Income) + " " + (100 * MapInfo.Instance.IncomeMultiplierForCityLevel(_city.Level)) + "%", _skin.GetStyle("CityIncomePercentLabel"));
            GUI.Label(new Rect(renderWidth / 2 + (nameWidth / 2), 0, levelLabelWidth, nameHeight), LocalizationManager.Instance.GetString("CityLevel/" + (_city.Level + 1) + "/Name"), _skin.GetStyle("CityName"));
            GUI.Label(new Rect(renderWidth / 2 + (nameWidth / 2), 0, levelLabelWidth, nameHeight), LocalizationManager.Instance.GetString(LocalizationID.Income) + " " + (100 * MapInfo.Instance.IncomeMultiplierForCityLevel(_city.Level + 1)) + "%", _skin.GetStyle("CityIncomePercentLabel"));
            GUI.EndGroup();
            //Bottom
            int buyButtonWidth = renderWidth *1/ 5;
            // Buy button group is 1/5 of the width wide, with its height taken from the BuyButton
            // image's aspect ratio.
            int buyButtonHeight = buyButtonWidth*_skin.GetStyle("BuyButton").normal.background.height  / _skin.GetStyle("BuyButton").normal.background.width;
            float relativeScale = .7f;
            GUI.BeginGroup(new Rect((renderWidth - buyButtonWidth)/2, actualHeight/3-buyButtonHeight/2, buyButtonWidth, buyButtonHeight));
            // Upgrade price, taken from MapInfo.MoneyForCityUpgrade for the next level, fills the
            // top third of the group.
            GUI.Label(new Rect(0, 0,
                buyButtonWidth, buyButtonHeight / 3),
                MapInfo.Instance.MoneyForCityUpgrade(_city.Level + 1).ToString(),
                _skin.GetStyle("CityIncomePercentLabel"));
            // Button is drawn at 70% of the group size, centered horizontally and aligned to the
            // group's bottom edge.
            Rect rect = new Rect((buyButtonWidth-buyButtonWidth* relativeScale) / 2, (buyButtonHeight- buyButtonHeight * relativeScale), buyButtonWidth * relativeScale, buyButtonHeight * relativeScale);
            if (_boardRulesManager.CanUpgradeCity(_boardRulesManager.GetRegionForCity(_city)))
            {
                if (GUI.Button(rect, string.Empty, _skin.GetStyle("BuyButton")) 
                && ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new CityUpgradeEvent(_boardRulesManager.GetRegionForCity(_city), _boardRulesManager.GetCurrentPlayer().Civilization), true))
                {
                    // Order matches the defense purchase: upgrade through the board rules, play
                    // the cash sound instead of the end sound, close, then send the scenario
                    // event.
                    _boardRulesManager.UpgradeCity(_boardRulesManager.GetRegionForCity(_city));
                    _playSoundAtEndup = false;
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, SaveManager.Instance.SoundVolume);
                    closeWindow();
                    ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new CityUpgradeEvent(_boardRulesManager.GetRegionForCity(_city), _boardRulesManager.GetCurrentPlayer().Civilization));
                }
            }
            else
            {
                GUI.DrawTexture(rect,
                    _assetHolder.ItemsBuyButtonDisabledTex);
            }
            GUI.EndGroup();
        }
        else
        {
            GUI.Label(new Rect(renderWidth / 16, 0, renderWidth * 14 / 16, actualHeight * 4 / 5), LocalizationManager.Instance.GetString(LocalizationID.LastCityLevelUpgrade), _skin.GetStyle("ErrorLabel"));
        }
        GUI.EndGroup();
    }

    /// <summary>
    /// Lobby panel, shown when the window opens or the city picture is clicked. It shows the city's
    /// name and description, then three values: damage reduction, building count and level name.
    /// </summary>
    private void displayLobbyScreen()
    {
        GUI.DrawTexture(
            new Rect(0, _height - _assetHolder.CityLobbyLayer.height, _width, _assetHolder.CityLobbyLayer.height),
            _assetHolder.CityLobbyLayer
        );

        int renderWidth = Convert.ToInt32(_width);
        // Same 283/600 split as the other panels.
        int renderHeight = Convert.ToInt32(_height * 283) / 600; // 283: height of the bottom line, 600 was the height of the background 
        int actualHeight = Convert.ToInt32(_height) - renderHeight;
        GUI.BeginGroup(new Rect(0, renderHeight, renderWidth, actualHeight));
        int descriptionWidth = renderWidth * 14 / 16;
        int descriptionHeight = actualHeight * 15 / 32;
        GUI.BeginGroup(new Rect(renderWidth / 16, actualHeight * 1 / 32, descriptionWidth, descriptionHeight));

        GUI.Label(new Rect(0, 0, descriptionWidth, descriptionHeight / 4), MapInfo.Instance.GetCityName(_boardRulesManager.GetRegionForCity(_city)), _skin.GetStyle("CityName"));
        GUI.Label(new Rect(0, descriptionHeight / 4, descriptionWidth, descriptionHeight * 3 / 4), MapInfo.Instance.GetCityDescription(_boardRulesManager.GetRegionForCity(_city)), _skin.GetStyle("CityDescription"));
        GUI.EndGroup();

        int valuesHeight = actualHeight * 1 / 14;
        // Values row sits at 81/128 of the lower area's height and is 1/14 of it tall.
        GUI.BeginGroup(new Rect(0, actualHeight * 81 / 128, _width, valuesHeight));
        int valueWidth = Convert.ToInt32(_width * 24 / 64);

        // Three columns start at -1/64, 20/64 and 40/64 of the width, each 24/64 wide. Damage
        // reduction is shown as a percentage, so 0.3 shows "30%".
        GUI.Label(new Rect(_width * -1 / 64, 0, valueWidth, valuesHeight), (_city.GetDamageReduction()*(float)100)+"%", _skin.GetStyle("LobbyNumbersLabel"));
        // The building count picks the singular label when it is exactly 1, and the plural label
        // for any other count, including 0.
        GUI.Label(new Rect(_width * 20 / 64, 0, valueWidth, valuesHeight), _city.GetBuildingsNumber() + " " + LocalizationManager.Instance.GetString(_city.GetBuildingsNumber() == 1 ? LocalizationID.CityBuilding : LocalizationID.CityBuildings), _skin.GetStyle("LobbyNumbersLabel"));
        GUI.Label(new Rect(_width * 40 / 64, 0, valueWidth, valuesHeight), LocalizationManager.Instance.GetString("CityLevel/" + _city.Level + "/Name"), _skin.GetStyle("LobbyNumbersLabel"));
        GUI.EndGroup();
        GUI.EndGroup();
    }

    /// <summary>
    /// Builds the city picture from stacked textures for the owner civilization and draws them in
    /// list order, so later entries cover earlier ones. The background also acts as a button that
    /// returns to the lobby.
    /// </summary>
    private void drawCityPicture()
    {
        CivilizationType civilization = _boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization;
        // Background
        Texture cityTexture = Resources.Load("Cities/" + civilization + "/01_Fond") as Texture;
        Rect windowRect = new Rect(0, _height / 12, cityTexture.width, cityTexture.height);
        // Clicking the picture returns to the lobby and sets _lastSelectedField to 4, so any tab
        // can be entered again afterwards.
        if (GUI.Button(windowRect, string.Empty, _skin.GetStyle("CarrouselButton")))
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
            _currentField = 4;
            _lastSelectedField = 4;
        }
        List<Texture> carrouselBuildings = new List<Texture>();
        carrouselBuildings.Add(cityTexture);
        // Walls come in two layers, "_Arriere" drawn early and "_Avant" drawn near the end, with
        // the level number in both file names. Neither is drawn at DefenseLevel 0.
        if (_city.DefenseLevel > 0)
            carrouselBuildings.Add(Resources.Load("Cities/" + civilization + "/02_Mur_lvl" + _city.DefenseLevel + "_Arriere") as Texture);
        carrouselBuildings.Add(Resources.Load("Cities/" + civilization + "/03_Decor_01") as Texture);

        if (_city.GetBuildingPresence(BuildingType.Temple))
            carrouselBuildings.Add(Resources.Load("Cities/" + civilization + "/04_Temple") as Texture);

        carrouselBuildings.Add(Resources.Load("Cities/" + civilization + "/05_Decor_02") as Texture);

        // The "06_Palais" layer is added only when this city's region is the capital region of the
        // owner's civilization.
        if (_boardRulesManager.GetCapitalForCivilization(_boardRulesManager.BoardState.OwnerForRegion(_boardRulesManager.GetRegionForCity(_city)).Civilization) == _boardRulesManager.GetRegionForCity(_city))
            carrouselBuildings.Add(Resources.Load("Cities/" + civilization + "/06_Palais") as Texture);

        if (_city.GetBuildingPresence(BuildingType.Fort))
            carrouselBuildings.Add(Resources.Load("Cities/" + civilization + "/07_Fort") as Texture);

        // House layer number is capped at the MiniCity level, so every level from MiniCity upward
        // uses the same house texture; level 0 adds no houses.
        if (_city.Level > 0)
            carrouselBuildings.Add(Resources.Load("Cities/" + civilization + "/08_Maisons_lvl" + (_city.Level >= (int)CityLevels.MiniCity ? (int)CityLevels.MiniCity : _city.Level)) as Texture);

        if (_city.GetBuildingPresence(BuildingType.Tir))
            carrouselBuildings.Add(Resources.Load("Cities/" + civilization + "/09_Tir") as Texture);
        if (_city.GetBuildingPresence(BuildingType.Ecurie))
            carrouselBuildings.Add(Resources.Load("Cities/" + civilization + "/10_Ecurie") as Texture);
        if (_city.GetBuildingPresence(BuildingType.Caserne))
            carrouselBuildings.Add(Resources.Load("Cities/" + civilization + "/11_Caserne") as Texture);

        carrouselBuildings.Add(Resources.Load("Cities/" + civilization + "/12_Decor_03") as Texture);

        // "13_Douves" and "15_Pics" appear from DefenseLevel 3 upward, on either side of the front
        // wall layer.
        if (_city.DefenseLevel >= 3)
            carrouselBuildings.Add(Resources.Load("Cities/" + civilization + "/13_Douves") as Texture);

        if (_city.DefenseLevel > 0)
            carrouselBuildings.Add(Resources.Load("Cities/" + civilization + "/14_Mur_lvl" + _city.DefenseLevel + "_Avant") as Texture);

        if (_city.DefenseLevel >= 3)
            carrouselBuildings.Add(Resources.Load("Cities/" + civilization + "/15_Pics") as Texture);

        carrouselBuildings.Add(Resources.Load("Cities/" + civilization + "/16_Decor_04") as Texture);

        foreach (Texture building in carrouselBuildings)
        {
            GUI.DrawTexture(windowRect, building);
        }
        // Star badge is indexed by Level - 1, the same 1-based convention as the upgrade visuals,
        // and is drawn at its native size near the top-left corner.
        int starsImageWidth = _assetHolder.CityStarsLevelTextures[_city.Level - 1].width;
        int starsImageHeight = _assetHolder.CityStarsLevelTextures[_city.Level - 1].height;
        GUI.DrawTexture(new Rect(_width / 12, _height / 12, starsImageWidth, starsImageHeight), _assetHolder.CityStarsLevelTextures[_city.Level - 1]);
    }
    #endregion

    /// <summary>
    /// Handler signature for recruit orders: the region number where the unit is recruited and the
    /// unit built from the pending picks.
    /// </summary>
    public delegate void RecruitOrderHandler(int regionForRecruit, Unit newCreatedUnit);

    /// <summary>
    /// Raised by the recruit panel's buy button once the scenario restrictors allow the order; the
    /// window closes right after.
    /// </summary>
    public event RecruitOrderHandler RecruitOrdered;
}
