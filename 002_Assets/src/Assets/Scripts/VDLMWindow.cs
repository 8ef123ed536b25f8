/*
 * Shows the mercenary market of a VDLM in two tabs: generals for hire, and item trading between
 * the market and the current player's hero or generals. SetVDLMWindow attaches the market and
 * selects the generals tab, and nothing is drawn until it has been called; Start sizes and centres
 * the window from the skin. On each draw, vdlmWindowDisplay paints the tab background, the
 * merchant header and the tab toggles, then hands off to displayGeneralsFeatures or
 * displayItemsFeatures. Hiring builds an army and raises GeneralBought for subscribers, while item
 * trades are delegated to the board rules manager. Selections and carousel indices persist between
 * frames in fields.
 */
using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Items;
using PRIREREN.SubUnits;
using UnityEngine;

/// <summary>
/// Mercenary market of a civilization: generals for hire and items trading
/// </summary>
public class VDLMWindow : PRIRERENWindow
{
    /// <summary>
    /// The market shown by the window; while it is null, DrawPRIRERENWindow draws nothing.
    /// </summary>
    private VDLM _vdlm;
    /// <summary>
    /// The active tab: 0 for generals and 1 for items. Any other value draws no background and no
    /// tab content.
    /// </summary>
    private int _currentField;
    /// <summary>
    /// The tab last switched to. It makes the switching sound and the resets run once, not on every
    /// frame in which the active toggle reports true.
    /// </summary>
    private int _lastSelectedField;
    /// <summary>
    /// Index of the general centred in the carousel; it is wrapped into range each time the tab is
    /// drawn.
    /// </summary>
    private int _carrouselPosition;
    /// <summary>
    /// Index of the trading client in the clients list, which is rebuilt every frame; it is wrapped
    /// into range when drawn.
    /// </summary>
    private int _clientPosition;
    /// <summary>
    /// The item shown in the trade panel, or null to hide the panel.
    /// </summary>
    private Item _selectedItem;
    /// <summary>
    /// True when the selected item came from the client's inventory, which means a sale. False when
    /// it came from the merchant's stock, which means a purchase.
    /// </summary>
    private bool _selectedItemIsOwned;

    #region Init

    /// <summary>
    /// Unity calls Start once before the component's first update. The window takes the size of the
    /// skin's window background and is centred; e.g. an 800x600 background on a 1920x1080 screen
    /// gives left 560 and top 240.
    /// </summary>
    private void Start()
    {
        _skin = _assetHolder.VDLMWindowSkin;
        _width = _skin.window.normal.background.width;
        _height = _skin.window.normal.background.height;
        _top = (Screen.height - _height) / 2;
        _left = (Screen.width - _width) / 2;
        allowDisplay();
    }
    #endregion

    #region gameplay
    public override void DrawPRIRERENWindow()
    {
        // Drawing waits for SetVDLMWindow, so a window created without a market shows nothing.
        if (_vdlm != null)
        {
            GUI.skin = _skin;
            GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);
            vdlmWindowDisplay(0);
            GUI.EndGroup();
        }
    }

    private void vdlmWindowDisplay(int id)
    {
        // The tab's background layer covers the whole window and is drawn first, so everything
        // else appears on top of it.
        switch (_currentField)
        {
            case 0:
                GUI.DrawTexture(new Rect(0, 0, _width, _height), _assetHolder.GeneralSectionLayer);
                break;
            case 1:
                GUI.DrawTexture(new Rect(0, 0, _width, _height), _assetHolder.GeneralItemsInventoryLayer);
                break;
        }

        // Merchant
        int headerWidth = Convert.ToInt32(_width * 14 / 16);
        int headerHeight = Convert.ToInt32(_height * 5 / 18);
        GUI.BeginGroup(new Rect(_width / 16, _height / 12, headerWidth, headerHeight));
        GUI.Label(new Rect(0, 0, headerWidth, headerHeight / 3), _vdlm.Name, _skin.GetStyle("VDLMName"));
        GUI.Label(new Rect(0, headerHeight / 3, headerWidth, headerHeight * 2 / 3), _vdlm.Description, _skin.GetStyle("VDLMDescription"));
        GUI.EndGroup();

        // Sections
        int labelWidth = Convert.ToInt32(_width * 15 / 16);
        int labelHeight = Convert.ToInt32(_height / 12);
        GUI.BeginGroup(new Rect((_width - labelWidth) / 2, _height * 7 / 18, labelWidth, labelHeight));
        GUIStyle generalsButtonGui = _skin.GetStyle("GeneralsNavigationButton");
        // GUI.Toggle returns the toggle's state, so the active tab's toggle returns true on every
        // frame. The _lastSelectedField check limits the sound and reset to an actual switch;
        // clicking the active tab returns false and changes nothing.
        if (GUI.Toggle(
            new Rect((labelWidth / 2 - generalsButtonGui.normal.background.width) / 2,
            (labelHeight - generalsButtonGui.normal.background.height) / 2,
            generalsButtonGui.normal.background.width,
            generalsButtonGui.normal.background.height),
            _currentField == 0,
            LocalizationManager.Instance.GetString(LocalizationID.ID_VDLM_WINDOW_GENERALS_SECTION_BUTTON),
            generalsButtonGui) && _lastSelectedField != 0)
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, SaveManager.Instance.SoundVolume);
            _currentField = 0;
            _lastSelectedField = 0;
            // Opening the generals tab starts the carousel on the first general again.
            _carrouselPosition = 0;
        }
        GUIStyle itemsButtonGui = _skin.GetStyle("ItemsNavigationButton");
        if (GUI.Toggle(
            new Rect(labelWidth / 2 + (labelWidth / 2 - itemsButtonGui.normal.background.width) / 2,
            (labelHeight - itemsButtonGui.normal.background.height) / 2,
            itemsButtonGui.normal.background.width,
            itemsButtonGui.normal.background.height),
            _currentField == 1,
            LocalizationManager.Instance.GetString(LocalizationID.ID_VDLM_WINDOW_ITEMS_SECTION_BUTTON),
            itemsButtonGui) && _lastSelectedField != 1)
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowTabNavigation, SaveManager.Instance.SoundVolume);
            _currentField = 1;
            _lastSelectedField = 1;
            // Opening the items tab starts on the first client and clears any selection from an
            // earlier visit.
            _clientPosition = 0;
            _selectedItem = null;
        }
        GUI.EndGroup();

        switch (_currentField)
        {
            case 0:
                displayGeneralsFeatures();
                break;
            case 1:
                displayItemsFeatures();
                break;
        }

        // The close button has no caption and sits in the bottom-right corner, at the same offsets
        // as in the personnage window.
        Rect closeButtonRect = new Rect(_width - 75, _height - 65, 65, 55);
        if (GUI.Button(closeButtonRect, string.Empty))
        {
            closeWindow();
        }
    }

    #endregion

    #region gets/sets

    /// <summary>
    /// Attaches a market and shows its generals tab at the first general. The client index and
    /// selected item are left untouched here and are reset when the items tab is opened.
    /// </summary>
    public void SetVDLMWindow(VDLM vdlm)
    {
        _vdlm = vdlm;
        _currentField = 0;
        _lastSelectedField = 0;
        _carrouselPosition = 0;
    }

    #endregion

    #region buttonsCalls

    /// <summary>
    /// Draws the generals tab in a group below the header: the carousel, the price, the hiring
    /// panel with its buy button, the selected general's description and bonuses, and its
    /// capacities.
    /// </summary>
    private void displayGeneralsFeatures()
    {
        int availableGroupWidth = Convert.ToInt32(_width);
        int availableGroupHeight = Convert.ToInt32(_height * 283) / 600; // 283: height of the bottom line, 600 was the height of the background
        // With a 720-pixel-high window, the group starts at 339 and is 381 high.
        int actualGroupHeight = Convert.ToInt32(_height) - availableGroupHeight;

        GUI.BeginGroup(new Rect(0, availableGroupHeight, availableGroupWidth, actualGroupHeight));
        List<General> generals = _vdlm.GeneralToSoldList;
        if (generals.Count == 0)
        {
            GUI.Label(new Rect(availableGroupWidth / 16, 0, availableGroupWidth * 14 / 16, actualGroupHeight * 4 / 5), LocalizationManager.Instance.GetString(LocalizationID.ID_VDLM_ALL_GENERAL_BOUGHT), _skin.GetStyle("ErrorLabel"));
            // The group is closed before the early return so that BeginGroup and EndGroup stay
            // balanced.
            GUI.EndGroup();
            return;
        }
        // Wrapping keeps the stored index valid when the list is shorter than it; e.g. position 5
        // with 4 generals becomes 1.
        _carrouselPosition = _carrouselPosition % generals.Count;
        General selectedGeneral = generals[_carrouselPosition];
        // The cost is scaled by the recruit multiplier and rounded; e.g. 1.5 times 30 gives 45.
        int price = Convert.ToInt32(_boardRulesManager.RecruitPriceMultiplier * selectedGeneral.Cost);
        // roomAvailable only controls the error message. canBuy controls the buy button, the
        // grayscale portrait and the hiring price style.
        bool roomAvailable = _boardRulesManager.CanBuyGeneralIntoRegion(_vdlm);
        bool canBuy = _boardRulesManager.CanBuyGeneral(selectedGeneral, _vdlm);

        // Carrousel of the generals for hire
        int renderingSpace = availableGroupWidth * 1 / 2;
        int carrouselHeight = actualGroupHeight * 13 / 48;
        GUI.BeginGroup(new Rect(availableGroupWidth / 16, actualGroupHeight / 32, renderingSpace, carrouselHeight));
        int generalImageSize = carrouselHeight;
        int generalIconSize = carrouselHeight * 3 / 4;
        // Neighbours are drawn only when there are more than two generals. The previous index adds
        // Count before subtracting so it never goes negative; e.g. position 0 of 4 gives 3.
        if (generals.Count > 2)
        {
            Texture prevGeneralImage = Resources.Load("SubUnits/Portraits_thumbs/" + _vdlm.Civilization + "/" + generals[(_carrouselPosition + generals.Count - 1) % generals.Count].GetType().Name) as Texture;
            Texture nextGeneralImage = Resources.Load("SubUnits/Portraits_thumbs/" + _vdlm.Civilization + "/" + generals[(_carrouselPosition + 1) % generals.Count].GetType().Name) as Texture;
            GUI.DrawTexture(new Rect(renderingSpace / 3 - generalIconSize / 2, (carrouselHeight - generalIconSize) / 2, generalIconSize, generalIconSize), prevGeneralImage);
            GUI.DrawTexture(new Rect(renderingSpace / 3 * 2 - generalIconSize / 2, (carrouselHeight - generalIconSize) / 2, generalIconSize, generalIconSize), nextGeneralImage);
        }
        // The central portrait loads the "_grayscale" variant when the general cannot be bought.
        // Clicking it opens a GeneralWindow for that general on the same game object.
        if (GUI.Button(
            new Rect((renderingSpace - generalImageSize) / 2, 0, generalImageSize, generalImageSize),
            Resources.Load("SubUnits/Portraits_thumbs/" + _vdlm.Civilization + "/" + selectedGeneral.GetType().Name + (canBuy ? string.Empty : "_grayscale")) as Texture,
            _skin.GetStyle("CarrouselButton")))
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
            GeneralWindow generalWindow = gameObject.AddComponent<GeneralWindow>();
            generalWindow.SetSUToDisplay(selectedGeneral);
        }
        // Arrows appear only when there are at least two generals, and each step wraps around at
        // both ends.
        if (generals.Count > 1)
        {
            int carrouselButtonWidth = _skin.GetStyle("LeftCarrouselButton").normal.background.width;
            int carrouselButtonHeight = _skin.GetStyle("LeftCarrouselButton").normal.background.height;
            if (GUI.Button(
                new Rect(renderingSpace / 16 - carrouselButtonWidth / 2, (generalImageSize - carrouselButtonHeight) / 2, carrouselButtonWidth, carrouselButtonHeight),
                string.Empty,
                _skin.GetStyle("LeftCarrouselButton")))
            {
                _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                _carrouselPosition = (_carrouselPosition + generals.Count - 1) % generals.Count;
            }

            carrouselButtonWidth = _skin.GetStyle("RightCarrouselButton").normal.background.width;
            carrouselButtonHeight = _skin.GetStyle("RightCarrouselButton").normal.background.height;
            if (GUI.Button(
                new Rect(renderingSpace / 16 * 15 - carrouselButtonWidth / 2, (generalImageSize - carrouselButtonHeight) / 2, carrouselButtonWidth, carrouselButtonHeight),
                string.Empty,
                _skin.GetStyle("RightCarrouselButton")))
            {
                _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                _carrouselPosition = (_carrouselPosition + 1) % generals.Count;
            }
        }
        GUI.EndGroup();
        // This price uses the overflow style only when the current money does not cover it,
        // whereas the hiring panel's price uses canBuy.
        GUI.Label(new Rect(availableGroupWidth / 6, actualGroupHeight * 9 / 32, availableGroupWidth / 6, actualGroupHeight * 3 / 32),
            price.ToString(),
            _skin.GetStyle(price <= _boardRulesManager.GetCurrentMoney() ? "UnitPriceLabel" : "UnitPriceLabelOverflow"));

        // Hiring
        int hiringWidth = availableGroupWidth * 2 / 5;
        int hiringHeight = actualGroupHeight / 2;
        GUI.BeginGroup(new Rect(availableGroupWidth * 3 / 5, 0, hiringWidth, hiringHeight));
        // The no-room message is added above the price and button, which are still drawn.
        if (!roomAvailable)
        {
            GUI.Label(new Rect(0, 0, hiringWidth, hiringHeight * 2 / 3), LocalizationManager.Instance.GetString(LocalizationID.ID_VDLM_NO_PLACE_FOR_GENERAL), _skin.GetStyle("ErrorLabel"));
        }
        GUI.Label(new Rect(hiringWidth * 1 / 4, hiringHeight * 2 / 3, hiringWidth * 1 / 3, hiringHeight * 1 / 4), price.ToString(), _skin.GetStyle(canBuy ? "UnitPriceLabel" : "UnitPriceLabelOverflow"));
        float buyButtonWidth = hiringWidth * 0.25f;
        // The button is a quarter of the panel width, and its height keeps the BuyButton
        // background's aspect ratio.
        float buyButtonHeight = buyButtonWidth * _skin.GetStyle("BuyButton").normal.background.height / _skin.GetStyle("BuyButton").normal.background.width;
        Rect buyButtonRect = new Rect(hiringWidth * 3 / 5, hiringHeight * 41 / 60, buyButtonWidth, buyButtonHeight);
        if (canBuy)
        {
            if (GUI.Button(buyButtonRect, string.Empty, _skin.GetStyle("BuyButton")))
            {
                // The hired general is put in a new unnamed army of the market's civilization.
                // That army is passed to GeneralBought with the market's region, and then the
                // window closes.
                Army generalArmy = new Army(string.Empty, _vdlm.Civilization);
                generalArmy.AddSubUnit(selectedGeneral);
                GeneralBought(_boardRulesManager.BoardState.GetRegionForVDLM(_vdlm), generalArmy);
                closeWindow();
            }
        }
        else
        {
            // When buying is not possible, only a texture is drawn in the button's place, so there
            // is nothing to click.
            GUI.DrawTexture(buyButtonRect, _assetHolder.ItemsBuyButtonDisabledTex);
        }
        GUI.EndGroup();

        // Details of the general
        int descriptionWidth = availableGroupWidth * 14 / 16;
        int descriptionHeight = actualGroupHeight * 6 / 12;
        GUI.BeginGroup(new Rect(availableGroupWidth / 16, actualGroupHeight * 13 / 36, descriptionWidth, descriptionHeight));
        GUI.Label(new Rect(0, 0, descriptionWidth, descriptionHeight / 5), selectedGeneral.Name, _skin.GetStyle("Title"));
        GUI.Label(new Rect(0, descriptionHeight / 5, descriptionWidth, descriptionHeight * 2 / 5), selectedGeneral.Description);
        GUILayout.BeginArea(new Rect(0, descriptionHeight * 3 / 5, descriptionWidth, descriptionHeight * 2 / 5));
        GUILayout.BeginVertical();
        // These are the same bonus lines that the personnage detail window lists.
        foreach (string bonus in PersonnageWindow.GetBonusTexts(selectedGeneral))
            GUILayout.Label(bonus, _skin.GetStyle("BonusLabel"));
        GUILayout.EndVertical();
        GUILayout.EndArea();
        GUI.EndGroup();

        // Capacities
        int unitInfoWidth = availableGroupWidth * 6 / 8;
        int unitInfoHeight = actualGroupHeight * 1 / 8;
        GUILayout.BeginArea(new Rect(availableGroupWidth / 16, actualGroupHeight * 7 / 8, unitInfoWidth, unitInfoHeight));
        GUILayout.BeginHorizontal();
        Texture unitIconeTex = _assetHolder.IconCoeur;
        // Each capacity icon keeps its aspect ratio at the row height; the heart icon comes with
        // the maximum hit points, and the movement icon only with the maximum movement points.
        GUILayout.Label(unitIconeTex, GUILayout.Width(unitInfoHeight * unitIconeTex.width / unitIconeTex.height), GUILayout.Height(unitInfoHeight));
        GUILayout.Label(selectedGeneral.RealMaxHitPoints.ToString(), _skin.GetStyle("NumbersLabel"));
        GUILayout.FlexibleSpace();
        unitIconeTex = _assetHolder.IconMovement;
        GUILayout.Label(unitIconeTex, GUILayout.Width(unitInfoHeight * unitIconeTex.width / unitIconeTex.height), GUILayout.Height(unitInfoHeight));
        GUILayout.Label(selectedGeneral.MaxMovementPoints.ToString(), _skin.GetStyle("NumbersLabel"));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
        GUILayout.EndArea();

        GUI.EndGroup();
    }

    /// <summary>
    /// Draws the items tab: the merchant's stock on the left, the trading client on the right, and
    /// the trade panel below them when an item is selected.
    /// </summary>
    private void displayItemsFeatures()
    {
        int renderWidth = Convert.ToInt32(_width);
        int renderHeight = Convert.ToInt32(_height * 283) / 600; // 283: height of the bottom line, 600 was the height of the background
        int actualHeight = Convert.ToInt32(_height) - renderHeight;
        GUI.BeginGroup(new Rect(0, renderHeight, renderWidth, actualHeight));

        GUI.Label(new Rect(renderWidth / 16, 0, renderWidth * 14 / 16, actualHeight / 10), LocalizationManager.Instance.GetString(LocalizationID.ID_VDLM_ITEMS_WELCOME), _skin.GetStyle("Title"));

        // Items of the merchant
        int stockWidth = renderWidth * 7 / 16;
        int stockHeight = actualHeight * 5 / 12;
        int itemSize = stockWidth / 4;
        GUI.BeginGroup(new Rect(renderWidth / 16, actualHeight / 8, stockWidth, stockHeight));
        // The stock is laid out four per row, with item i at column i % 4 and row i / 4; e.g. item
        // 5 is at column 1, row 1. Picking a stock item marks the selection as a purchase.
        for (int i = 0; i < _vdlm.Inventory.Count; ++i)
        {
            Item item = _vdlm.Inventory[i];
            if (GUI.Button(new Rect(itemSize * (i % 4), itemSize * (i / 4), itemSize, itemSize),
                Resources.Load("items/" + item.ItemID) as Texture,
                _skin.GetStyle(item == _selectedItem ? "SelectedItemButton" : "ItemButton")))
            {
                _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                _selectedItem = item;
                _selectedItemIsOwned = false;
            }
        }
        GUI.EndGroup();

        // Hero or general who trades
        List<Personnage> clients = new List<Personnage>();
        // The clients are rebuilt every frame: the player's hero first, added only when a hero
        // unit exists, then each of the player's generals.
        if (_boardRulesManager.GetHeroUnitForPlayer(_boardRulesManager.GetCurrentPlayer()) != null)
            clients.Add(_boardRulesManager.GetHeroForPlayer(_boardRulesManager.GetCurrentPlayer()));
        foreach (General general in _boardRulesManager.GetGeneralListForPlayer(_boardRulesManager.GetCurrentPlayer()))
            clients.Add(general);
        Personnage client = null;
        int clientWidth = renderWidth * 7 / 16;
        int clientHeight = actualHeight * 5 / 12;
        GUI.BeginGroup(new Rect(renderWidth * 8 / 16, actualHeight / 8, clientWidth, clientHeight));
        if (clients.Count > 0)
        {
            // Wrapping keeps the index valid if the list is shorter than the stored position.
            _clientPosition = _clientPosition % clients.Count;
            client = clients[_clientPosition];
            int portraitSize = clientHeight / 2;
            GUI.DrawTexture(new Rect((clientWidth - portraitSize) / 2, 0, portraitSize, portraitSize), Resources.Load("SubUnits/Portraits_thumbs/" + client.Civilization + "/" + client.GetType().Name) as Texture);
            if (clients.Count > 1)
            {
                int carrouselButtonWidth = _skin.GetStyle("LeftCarrouselButton").normal.background.width;
                int carrouselButtonHeight = _skin.GetStyle("LeftCarrouselButton").normal.background.height;
                if (GUI.Button(new Rect(clientWidth / 16 - carrouselButtonWidth / 2, (portraitSize - carrouselButtonHeight) / 2, carrouselButtonWidth, carrouselButtonHeight), string.Empty, _skin.GetStyle("LeftCarrouselButton")))
                {
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                    _clientPosition = (_clientPosition + clients.Count - 1) % clients.Count;
                    // Changing client drops a selection taken from the previous client's
                    // inventory, while a selection from the merchant's stock is kept.
                    if (_selectedItemIsOwned) _selectedItem = null;
                }
                carrouselButtonWidth = _skin.GetStyle("RightCarrouselButton").normal.background.width;
                carrouselButtonHeight = _skin.GetStyle("RightCarrouselButton").normal.background.height;
                if (GUI.Button(new Rect(clientWidth / 16 * 15 - carrouselButtonWidth / 2, (portraitSize - carrouselButtonHeight) / 2, carrouselButtonWidth, carrouselButtonHeight), string.Empty, _skin.GetStyle("RightCarrouselButton")))
                {
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                    _clientPosition = (_clientPosition + 1) % clients.Count;
                    if (_selectedItemIsOwned) _selectedItem = null;
                }
            }
            GUI.Label(new Rect(0, portraitSize, clientWidth, clientHeight / 8), client.Name, _skin.GetStyle("ClientName"));

            Item[] inventory = client.ItemInventory;
            // Slots share the panel width equally, are never taller than three eighths of its
            // height, and sit on its bottom edge.
            int slotSize = Math.Min(clientWidth / inventory.Length, clientHeight * 3 / 8);
            for (int i = 0; i < inventory.Length; ++i)
            {
                Rect slotRect = new Rect(slotSize * i, clientHeight - slotSize, slotSize, slotSize);
                GUI.DrawTexture(slotRect, _assetHolder.EmptyItemBackground);
                // An empty slot gets only its background: the && stops GUI.Button from being
                // called for it, so it cannot be clicked.
                if (inventory[i] != null
                    && GUI.Button(slotRect, Resources.Load("items/" + inventory[i].ItemID) as Texture, _skin.GetStyle(inventory[i] == _selectedItem ? "SelectedItemButton" : "ItemButton")))
                {
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                    _selectedItem = inventory[i];
                    _selectedItemIsOwned = true;
                }
            }
            // A notice above the slots tells the player that the client's inventory is full.
            if (client.IsInventoryFull())
                GUI.Label(new Rect(0, clientHeight - slotSize - clientHeight / 8, clientWidth, clientHeight / 8), LocalizationManager.Instance.GetString(LocalizationID.Full), _skin.GetStyle("ErrorLabel"));
        }
        GUI.EndGroup();

        // Trade of the selected item
        if (_selectedItem != null)
        {
            int tradeWidth = renderWidth * 14 / 16;
            int tradeHeight = actualHeight * 5 / 16;
            GUI.BeginGroup(new Rect(renderWidth / 16, actualHeight * 19 / 32, tradeWidth, tradeHeight));
            GUI.Label(new Rect(0, 0, tradeWidth * 3 / 4, tradeHeight / 4), _selectedItem.ItemName, _skin.GetStyle("Title"));
            GUI.Label(new Rect(0, tradeHeight / 4, tradeWidth * 3 / 4, tradeHeight * 3 / 4), _selectedItem.ItemDescription);

            // An owned item is priced at its SellCost and a stock item at its BuyCost. Only a
            // purchase price above the current money uses the overflow style.
            int price = _selectedItemIsOwned ? _selectedItem.SellCost : _selectedItem.BuyCost;
            GUI.Label(new Rect(tradeWidth * 3 / 4, 0, tradeWidth / 4, tradeHeight / 4), LocalizationManager.Instance.GetString(LocalizationID.UnitCost), _skin.GetStyle("DefensePriceLabel"));
            GUI.Label(new Rect(tradeWidth * 3 / 4, tradeHeight / 4, tradeWidth / 4, tradeHeight / 4), price.ToString(), _skin.GetStyle(_selectedItemIsOwned || price <= _boardRulesManager.GetCurrentMoney() ? "DefensePriceLabel" : "DefensePriceLabelOverflow"));

            string tradeButtonStyle = _selectedItemIsOwned ? "SellButton" : "BuyButton";
            float tradeButtonWidth = tradeWidth / 8;
            float tradeButtonHeight = tradeButtonWidth * _skin.GetStyle(tradeButtonStyle).normal.background.height / _skin.GetStyle(tradeButtonStyle).normal.background.width;
            Rect tradeButtonRect = new Rect(tradeWidth * 3 / 4 + (tradeWidth / 4 - tradeButtonWidth) / 2, tradeHeight / 2, tradeButtonWidth, tradeButtonHeight);
            if (_selectedItemIsOwned)
            {
                // Selling requires a client, the rules manager's approval, and that the client
                // shown now still holds the selected item; HasItem rejects a selection that this
                // client does not have.
                if (client != null && client.HasItem(_selectedItem) && _boardRulesManager.CanSellItemToVDLM(client, _vdlm, _selectedItem))
                {
                    if (GUI.Button(tradeButtonRect, string.Empty, _skin.GetStyle(tradeButtonStyle)))
                    {
                        _boardRulesManager.SellItemToVDLM(client, _vdlm, _selectedItem);
                        // Clearing the selection after the sale hides the trade panel until
                        // another item is picked.
                        _selectedItem = null;
                        _assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, SaveManager.Instance.SoundVolume);
                    }
                }
                else
                {
                    GUI.DrawTexture(tradeButtonRect, _assetHolder.ItemsSellButtonDisabledTex);
                }
            }
            else
            {
                // Buying needs a client to receive the item and the rules manager's approval;
                // otherwise only the disabled texture is drawn.
                if (client != null && _boardRulesManager.CanBuyItemToVDLM(client, _vdlm, _selectedItem))
                {
                    if (GUI.Button(tradeButtonRect, string.Empty, _skin.GetStyle(tradeButtonStyle)))
                    {
                        _boardRulesManager.BuyItemToVDLM(client, _vdlm, _selectedItem);
                        _selectedItem = null;
                        _assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, SaveManager.Instance.SoundVolume);
                    }
                }
                else
                {
                    GUI.DrawTexture(tradeButtonRect, _assetHolder.ItemsBuyButtonDisabledTex);
                }
            }
            GUI.EndGroup();
        }

        GUI.EndGroup();
    }
    #endregion

    /// <summary>
    /// Signature for GeneralBought subscribers: the region of the market and the new army holding
    /// the hired general.
    /// </summary>
    public delegate void GeneralBuyHandler(int VDLMRegion, Army generalArmy);

    public event GeneralBuyHandler GeneralBought;
}
