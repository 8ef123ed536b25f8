/*
 * Draws a centred detail window for one Personnage: full-body image, type, name, detail-level
 * texture, description, army bonuses, an item inventory, combat and movement capacities, and a
 * life bar. A subclass must call setPersonnageToDisplay before the window is drawn, because
 * DrawPRIRERENWindow throws while no personnage is attached. Each draw call rebuilds the whole
 * layout with immediate-mode GUI, using coordinates relative to the window group. Between frames
 * the window keeps only the attached personnage and the inventory slot picked for a move.
 * GetBonusTexts is public and static so that other windows can list the same bonus lines.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PRIREREN;
using PRIREREN.Items;
using PRIREREN.SubUnits;

/// <summary>
/// Details of a hero or a general: portrait, stats, bonuses given to its army and items inventory
/// </summary>
public abstract class PersonnageWindow : PRIRERENWindow
{
    /// <summary>
    /// The personnage whose details are drawn; it is null until setPersonnageToDisplay runs.
    /// </summary>
    private Personnage _personnage;
    /// <summary>
    /// Index of the inventory slot picked as the source of a move, or -1 when no slot is picked.
    /// </summary>
    private int _selectedSlot = -1;


// + + + + + + + + + + + + + + + + + + + + Methods

    protected void setPersonnageToDisplay(Personnage personnage, GUISkin skin)
    {
        _personnage = personnage;

        // The window takes the exact pixel size of the wallpaper style's background texture and is
        // centred on screen; e.g. an 800x480 texture on a 1280x720 screen gives left 240 and top
        // 120.
        _skin = skin;
        _width = _skin.GetStyle("SU_Window_Wallpaper").normal.background.width;
        _height = _skin.GetStyle("SU_Window_Wallpaper").normal.background.height;
        _top = (Screen.height - _height) / 2;
        _left = (Screen.width - _width) / 2;
        allowDisplay();
    }

    public override void DrawPRIRERENWindow()
    {
        // GUI.skin is global GUI state, so it is assigned again on every draw before anything is
        // drawn.
        GUI.skin = _skin;
        if (_personnage == null)
            throw new System.Exception("[" + GetType().Name + "] No personnage rattached");

        // Everything drawn by personnageWindowDisplay is positioned relative to this group, whose
        // origin is the window's top-left corner.
        GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.GetStyle("SU_Window_Wallpaper"));
        personnageWindowDisplay(0);
        GUI.EndGroup();
    }

    /// <summary>
    /// Texts of the bonuses that the personnage gives to the sub-units of its army
    /// </summary>
    public static List<string> GetBonusTexts(Personnage personnage)
    {
        List<string> bonuses = new List<string>();
        // StrikeBonus is shown negated, so a stored -2 reads as +2; the "+0;-0" format always
        // writes an explicit sign.
        if (personnage.StrikeBonus != 0)
            bonuses.Add(LocalizationManager.Instance.GetString("Personnage/Bonus/Strike", (-personnage.StrikeBonus).ToString("+0;-0")) + filterText(personnage.StrikeBonusSUFilter));
        // DefenseBonus is a multiplier where 1.0 means no change, and it is shown as a rounded
        // percentage; e.g. 1.25 gives +25 and 0.9 gives -10.
        if (personnage.DefenseBonus != 1.0f)
            bonuses.Add(LocalizationManager.Instance.GetString("Personnage/Bonus/Defense", Convert.ToInt32((personnage.DefenseBonus - 1.0f) * 100).ToString("+0;-0")) + filterText(personnage.DefenseBonusSUFilter));
        if (personnage.PowerBonus != 0)
            bonuses.Add(LocalizationManager.Instance.GetString("Personnage/Bonus/Power", personnage.PowerBonus.ToString("+0;-0")) + filterText(personnage.PowerBonusSUFilter));
        // The movement bonus is the only one listed without a sub-unit filter suffix.
        if (personnage.MovementBonus != 0)
            bonuses.Add(LocalizationManager.Instance.GetString("Personnage/Bonus/Movement", personnage.MovementBonus.ToString("+0;-0")));
        // A personnage without any bonus still gets one line, so callers always receive at least
        // one entry.
        if (bonuses.Count == 0)
            bonuses.Add(LocalizationManager.Instance.GetString("Personnage/Bonus/None"));
        return bonuses;
    }

    /// <summary>
    /// Builds a localized suffix such as " (X, Y)", looking up each sub-unit type under its type
    /// name plus "/TypeName". An empty list means the bonus is not restricted, and nothing is
    /// appended.
    /// </summary>
    private static string filterText(List<Type> filter)
    {
        if (filter.Count == 0)
            return string.Empty;
        List<string> typeNames = new List<string>();
        foreach (Type subUnitType in filter)
            typeNames.Add(LocalizationManager.Instance.GetString(subUnitType.Name + "/TypeName"));
        return " (" + string.Join(", ", typeNames.ToArray()) + ")";
    }

    /// <summary>
    /// Items can be rearranged only when there is a board rules manager, the current player is not
    /// CPU driven, and that player has the personnage's civilization. Otherwise a click on an item
    /// only opens its description.
    /// </summary>
    private bool canMoveItems()
    {
        return _boardRulesManager != null
            && !_boardRulesManager.GetCurrentPlayer().CPUDriven
            && _boardRulesManager.GetCurrentPlayer().Civilization == _personnage.Civilization;
    }

    private void personnageWindowDisplay(int id)
    {
        // The full-body image is loaded from Resources by civilization and runtime type name, and
        // drawn at fixed pixel coordinates inside the window.
        GUI.DrawTexture(new Rect(40, 34, 190, 404), Resources.Load("SubUnits/Full/" + _personnage.Civilization + "/" + _personnage.GetType().Name) as Texture);

        // The inner panel's width is three fifths of the window minus a sixteenth; e.g. 800 gives
        // 480 - 50 = 430. The panel starts at 13/30 of the width, to the right of the full-body
        // image.
        int npWidth = System.Convert.ToInt32(_width * 3 / 5 - _width / 16);
        int npHeight = System.Convert.ToInt32(_height * 22 / 32);

        GUI.BeginGroup(new Rect(_width * 13 / 30, _height * 7 / 96, npWidth, npHeight));

        // Type
        GUI.Label(new Rect(0, npHeight * 3 / 48, npWidth, npHeight / 12),
                  LocalizationManager.Instance.GetString(_personnage.GetType().Name + "/TypeName"), _skin.GetStyle("SU_Window_Type_Font"));

        // Name
        GUI.Label(new Rect(0, npHeight * 6 / 48, npWidth, npHeight / 12),
                  _personnage.Name, _skin.GetStyle("SU_Window_Title_Font"));

        // The texture for the personnage's GraphicMedianLevel is drawn at its native size and
        // centred horizontally in the panel.
        GUI.DrawTexture(new Rect((npWidth - _assetHolder.DetailLevelTextures[_personnage.GraphicMedianLevel].width) / 2,
                                 npHeight * 11 / 48,
                                 _assetHolder.DetailLevelTextures[_personnage.GraphicMedianLevel].width,
                                 _assetHolder.DetailLevelTextures[_personnage.GraphicMedianLevel].height),
                        _assetHolder.DetailLevelTextures[_personnage.GraphicMedianLevel]);

        // Description
        GUI.Label(new Rect(0, npHeight * 16 / 48, npWidth, npHeight * 7 / 48),
                  _personnage.Description, _skin.GetStyle("SU_Window_Description_Font"));

        // Bonuses
        GUILayout.BeginArea(new Rect(0, npHeight * 23 / 48, npWidth, npHeight * 8 / 48));
        GUILayout.BeginVertical();
        foreach (string bonus in GetBonusTexts(_personnage))
            GUILayout.Label(bonus, _skin.GetStyle("BonusLabel"));
        GUILayout.EndVertical();
        GUILayout.EndArea();

        // Items inventory: the first third is used in fights, the rest is carried
        int inventoryTop = npHeight * 31 / 48;
        int inventoryHeight = npHeight * 10 / 48;
        GUI.Label(new Rect(0, inventoryTop, npWidth, inventoryHeight / 3), LocalizationManager.Instance.GetString(LocalizationID.ID_INVENTORY), _skin.GetStyle("InventoryLabel"));
        Item[] inventory = _personnage.ItemInventory;
        // The first third of the slots are fight slots, using integer division, so 6 slots give 2.
        // Every later slot is shifted right by two extra spacings to separate the two groups.
        int fightSlots = inventory.Length / 3;
        int slotSpacing = npWidth / 48;
        // Slot size is the smaller of two thirds of the inventory height and the width per slot
        // left after Length + 2 spacings. E.g. npWidth 430 gives spacing 8, and with 6 slots (430
        // - 64) / 6 = 61.
        int slotSize = Math.Min(inventoryHeight * 2 / 3, (npWidth - slotSpacing * (inventory.Length + 2)) / inventory.Length);
        for (int i = 0; i < inventory.Length; ++i)
        {
            // With size 61 and spacing 8, slot 1 starts at 69 and slot 2, the first carried slot,
            // at 138 + 16 = 154.
            Rect slotRect = new Rect((slotSize + slotSpacing) * i + (i >= fightSlots ? slotSpacing * 2 : 0), inventoryTop + inventoryHeight / 3, slotSize, slotSize);
            GUI.DrawTexture(slotRect, _assetHolder.EmptyItemBackground);
            // Empty slots are buttons too, so they can be the target of a move.
            bool clicked = inventory[i] != null
                ? GUI.Button(slotRect, Resources.Load("items/" + inventory[i].ItemID) as Texture, _skin.GetStyle(i == _selectedSlot ? "SelectedItemSlot" : "ItemSlot"))
                : GUI.Button(slotRect, string.Empty, _skin.GetStyle(i == _selectedSlot ? "SelectedItemSlot" : "ItemSlot"));
            if (clicked)
            {
                // A description window opens in a new component on the same game object, and the
                // pick is cleared. This happens when the picked slot is clicked again, or when a
                // filled slot is clicked with nothing picked and items cannot be moved.
                if (_selectedSlot == i || (inventory[i] != null && _selectedSlot < 0 && !canMoveItems()))
                {
                    _selectedSlot = -1;
                    ItemDescriptionWindow itemWindow = gameObject.AddComponent<ItemDescriptionWindow>();
                    itemWindow.SetItemToDisplay(inventory[i]);
                }
                else if (_selectedSlot >= 0)
                {
                    // With a slot picked, a click on another slot swaps the two entries of the
                    // inventory array; moving onto an empty slot swaps the item with null.
                    Item movedItem = inventory[_selectedSlot];
                    inventory[_selectedSlot] = inventory[i];
                    inventory[i] = movedItem;
                    _selectedSlot = -1;
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundInventoryItemMoved, SaveManager.Instance.SoundVolume);
                }
                else if (inventory[i] != null)
                {
                    // This branch is only reached when canMoveItems is true and the slot is
                    // filled, so an empty slot is never picked. Clicking an empty slot with
                    // nothing picked does nothing.
                    _selectedSlot = i;
                    _assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
                }
            }
        }

        // Capacities
        int iconsBarHeight = npHeight * 9 / 64;
        int iconsBarwidth = npWidth;
        GUILayout.BeginArea(new Rect(0, npHeight - iconsBarHeight, iconsBarwidth, iconsBarHeight));
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        Texture currentCapTexture;
        float currentCapWidth;
        // The key is a damage value: a negative one selects IconBouclier, any other selects
        // IconSoin. The value is the list of affected rows, counted from zero.
        KeyValuePair<float, List<int>> damageStatsAndRow = _personnage.GetDamagesStatsAndRow();
        currentCapTexture = damageStatsAndRow.Key < 0 ? _assetHolder.IconBouclier : _assetHolder.IconSoin;
        // The icon's width keeps the texture's aspect ratio at the bar height; e.g. a 64x32
        // texture on a 40-pixel bar is 80 wide.
        currentCapWidth = (iconsBarHeight * currentCapTexture.width / currentCapTexture.height);
        GUILayout.Label(currentCapTexture, GUILayout.Width(currentCapWidth), GUILayout.Height(iconsBarHeight));

        GUILayout.BeginHorizontal(GUILayout.Height(iconsBarHeight));
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        // The value is truncated to int and shown without a sign, so -3.7 shows as 3.
        GUILayout.Label((damageStatsAndRow.Key < 0 ? -(int)damageStatsAndRow.Key : (int)damageStatsAndRow.Key).ToString(), _skin.GetStyle("CapacityLabel"));
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        // Five rows are shown as "1..5", a first entry of -1 as "+", and any other list as its
        // rows numbered from 1.
        if (damageStatsAndRow.Value.Count == 5)
            GUILayout.Label("1..5", _skin.GetStyle("AffectedLinesNumber"));
        else if (damageStatsAndRow.Value.Count > 0 && damageStatsAndRow.Value[0] == -1)
            GUILayout.Label("+", _skin.GetStyle("AffectedLinesNumber"));
        else foreach (int value in damageStatsAndRow.Value) GUILayout.Label((value + 1).ToString(), _skin.GetStyle("AffectedLinesNumber"));
        GUILayout.EndHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        currentCapTexture = _assetHolder.IconMovement;
        currentCapWidth = (iconsBarHeight * currentCapTexture.width / currentCapTexture.height);
        GUILayout.Label(currentCapTexture, GUILayout.Width(currentCapWidth), GUILayout.Height(iconsBarHeight));

        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUILayout.Label(_personnage.MovementPoints.ToString() + "/" + _personnage.MaxMovementPoints.ToString(), _skin.GetStyle("CapacityLabel"));
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();
        GUILayout.EndArea();
        GUI.EndGroup();

        // Life bar and its value
        GUI.DrawTexture(new Rect(216, 378, _assetHolder.SubUnitWindow_LifeBarEmpty.width, _assetHolder.SubUnitWindow_LifeBarEmpty.height), _assetHolder.SubUnitWindow_LifeBarEmpty);
        // The full bar is clipped by a group whose width is proportional to HitPoints over
        // RealMaxHitPoints; e.g. a 200-pixel bar at 30 of 40 hit points shows 150 pixels.
        GUI.BeginGroup(new Rect(216, 378, _assetHolder.SubUnitWindow_LifeBarEmpty.width * _personnage.HitPoints / _personnage.RealMaxHitPoints, _assetHolder.SubUnitWindow_LifeBarEmpty.height));
        GUI.DrawTexture(new Rect(0, 0, _assetHolder.SubUnitWindow_LifeBarEmpty.width, _assetHolder.SubUnitWindow_LifeBarEmpty.height), _assetHolder.SubUnitWindow_LifeBarFull);
        GUI.EndGroup();
        // Hit points are rounded up, so 0.2 remaining shows as 1 rather than 0.
        GUI.Label(new Rect(445, 383, 37, 24), System.Math.Ceiling(_personnage.HitPoints).ToString(), _skin.GetStyle("SU_Window_Health_Font"));

        // The close button has no caption and sits in the bottom-right corner, drawn with the
        // skin's default button style.
        if (GUI.Button(new Rect(_width - 75, _height - 65, 65, 55), string.Empty))
        {
            closeWindow();
        }
    }
}
