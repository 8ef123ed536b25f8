/*
 * Shows the detail panel for one sub-unit: portrait, type name, custom name, detail-level graphic,
 * description, an icon bar (damage or heal value with affected rows, movement points and upkeep),
 * a life bar and a close button. After adding the component, the caller must call SetSUToDisplay.
 * That call sizes the window from the wallpaper texture, centres it and enables drawing. The
 * layout mixes fixed pixel offsets, which assume the wallpaper size, with fractions of the window
 * size.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIREREN;
using PRIREREN.SubUnits;

public class SubUnitWindow : PRIRERENWindow
{
    /// <summary>
    /// Null until SetSUToDisplay is called; DrawPRIRERENWindow throws if drawing is reached without
    /// it.
    /// </summary>
    private SubUnit _subUnit;


    public SubUnitWindow()
    {}




// + + + + + + + + + + + + + + + + + + + + Methods

    public void SetSUToDisplay(SubUnit subUnit)
    {
        _subUnit = subUnit;
        
        // Needs _assetHolder, which OnEnable has already set by the time a caller can reach this
        // method.
        _skin = _assetHolder.GeneralSubUnitWindowSkin;
        _width = _skin.GetStyle("SU_Window_Wallpaper").normal.background.width;
        _height = _skin.GetStyle("SU_Window_Wallpaper").normal.background.height;
        // Centred once, at call time. For example, a 1024-wide screen and a 600-wide wallpaper
        // give _left = 212. The window is not re-centred if the screen is resized later.
        _top = (Screen.height - _height) / 2;
        _left = (Screen.width - _width) / 2;
        allowDisplay();
    }

    public override void DrawPRIRERENWindow()
    {
        GUI.skin = _skin;
        if (_subUnit == null)
            throw new System.Exception("[SubUnitWindow] No SU rattached");

        GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.GetStyle("SU_Window_Wallpaper"));
        subUnitWindowsDisplay(0);
        GUI.EndGroup();    
    }
    

    private void subUnitWindowsDisplay(int id)
    {
        // The portrait is loaded by a path built from the civilization and the runtime type name,
        // on every GUI pass, into a fixed 190x404 rectangle.
        GUI.DrawTexture(new Rect(40, 34, 190, 404), Resources.Load("SubUnits/Full/" + _subUnit.Civilization + "/" + _subUnit.GetType().Name) as Texture);

        // The float result is rounded by Convert.ToInt32. For example, _width 800 gives 800*3/5 -
        // 50 = 430. With _height 640, npHeight below is 440.
        int npWidth = System.Convert.ToInt32(_width * 3 / 5 - _width/16);  //largeur du contenu de la fenêtre sans les onglets de composants
        int npHeight = System.Convert.ToInt32(_height * 22 / 32);       // Hauteur du contenu de la fenêtre sans les boutons d'action
        
        // The inner content group starts at 13/30 of the width and 7/96 of the height; the
        // coordinates that follow are relative to it.
        GUI.BeginGroup(new Rect(_width * 13/30, _height * 7/96, npWidth, npHeight));

        // Nom de l'US
        GUI.Label(new Rect(0, npHeight* 3/48, 
                           npWidth, npHeight/12),
                           LocalizationManager.Instance.GetString(_subUnit.GetType().Name + "/TypeName"), _assetHolder.GeneralSubUnitWindowSkin.GetStyle("SU_Window_Type_Font"));

        
        // Le nom personnalisé
        GUI.Label(new Rect(0, npHeight * 6 / 48,
                           npWidth, npHeight / 12),
                           _subUnit.Name, _assetHolder.GeneralSubUnitWindowSkin.GetStyle("SU_Window_Title_Font"));


        // The detail texture is chosen by GraphicMedianLevel as an index and centred horizontally
        // at its native size.
        GUI.DrawTexture(new Rect((npWidth - _assetHolder.DetailLevelTextures[_subUnit.GraphicMedianLevel].width)/2,
                                    npHeight * 11 / 48,
                                        _assetHolder.DetailLevelTextures[_subUnit.GraphicMedianLevel].width,
                                        _assetHolder.DetailLevelTextures[_subUnit.GraphicMedianLevel].height),
                                        _assetHolder.DetailLevelTextures[_subUnit.GraphicMedianLevel]);
        //SU Description
        GUI.Label(new Rect(0, npHeight * 16 / 48,
                           npWidth, npHeight * 15 / 24),
                                    _subUnit.Description, _assetHolder.GeneralSubUnitWindowSkin.GetStyle("SU_Window_Description_Font"));


        // Integer division truncates: npHeight 440 gives 3960/64 = 61.
        int iconsBarHeight = npHeight * 9 / 64;
        int iconsBarwidth = npWidth;
        GUILayout.BeginArea(new Rect(0, npHeight - iconsBarHeight, iconsBarwidth, iconsBarHeight));
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();

        Texture currentCapTexture;
        float currentCapWidth;
        KeyValuePair<float, List<int>> damageStatsAndRow = _subUnit.GetDamagesStatsAndRow();
        // A negative damage value selects the shield icon; zero or positive selects the heal icon.
        // The number shown is always the magnitude cast to int, so -12.7 is shown as 12.
        currentCapTexture = damageStatsAndRow.Key < 0 ? _assetHolder.IconBouclier : _assetHolder.IconSoin;
        // The icon width keeps the texture's aspect ratio. For example, a 128x64 icon at a height
        // of 61 gets a width of 122.
        currentCapWidth = (iconsBarHeight * currentCapTexture.width / currentCapTexture.height);
        GUILayout.Label(currentCapTexture, GUILayout.Width(currentCapWidth), GUILayout.Height(iconsBarHeight));

        GUILayout.BeginHorizontal(GUILayout.Height(iconsBarHeight));
        GUILayout.BeginVertical();
        GUILayout.FlexibleSpace();
        GUILayout.Label((damageStatsAndRow.Key < 0 ? -(int)damageStatsAndRow.Key : (int) damageStatsAndRow.Key).ToString(), _assetHolder.GeneralSubUnitWindowSkin.GetStyle("CapacityLabel"));
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();

        GUILayout.BeginVertical();
        GUILayout.BeginHorizontal();
        // All five rows listed are shown as "1..5", and a first entry of -1 as "+". Otherwise each
        // zero-based row is shown plus one, so [0,2] becomes "1" "3". An empty list shows nothing.
        if (damageStatsAndRow.Value.Count == 5)
            GUILayout.Label("1..5", _assetHolder.GeneralSubUnitWindowSkin.GetStyle("AffectedLinesNumber"));
        else if (damageStatsAndRow.Value.Count > 0 && damageStatsAndRow.Value[0] == -1)
        {
            GUILayout.Label("+", _skin.GetStyle("AffectedLinesNumber"));
        }
        else foreach (int value in damageStatsAndRow.Value) GUILayout.Label((value + 1).ToString(), _assetHolder.GeneralSubUnitWindowSkin.GetStyle("AffectedLinesNumber"));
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
        GUILayout.Label(_subUnit.MovementPoints.ToString() + "/" + _subUnit.MaxMovementPoints.ToString(), _assetHolder.GeneralSubUnitWindowSkin.GetStyle("CapacityLabel"));
        GUILayout.FlexibleSpace();
        GUILayout.EndVertical();
                    
        GUILayout.FlexibleSpace();

        if (!(_subUnit is Personnage)) // Personnages cannot be bought nor upkept
        {
            currentCapTexture = _assetHolder.ItemsBuyButtonTex;
            // The buy icon is scaled to 80% of the bar height, keeping its aspect ratio.
            currentCapWidth = (0.8f * iconsBarHeight * currentCapTexture.width / currentCapTexture.height);
            
            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            GUILayout.Label(currentCapTexture, GUILayout.Width(currentCapWidth), GUILayout.Height(iconsBarHeight*0.8f));
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();

            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            GUILayout.Label(_subUnit.UpKeep.ToString(), _assetHolder.GeneralSubUnitWindowSkin.GetStyle("CapacityLabel"));
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
        }

        GUILayout.FlexibleSpace();


        GUILayout.EndHorizontal();

        GUILayout.EndArea();
        GUI.EndGroup();


        // Barre de vie et valeur de cette dernière
        GUI.DrawTexture(new Rect(216, 378, _assetHolder.SubUnitWindow_LifeBarEmpty.width, _assetHolder.SubUnitWindow_LifeBarEmpty.height), _assetHolder.SubUnitWindow_LifeBarEmpty);
        // The group width clips the full-bar texture to the health fraction. For example, a 200px
        // bar at 30 of 60 hit points shows 100px of the full bar over the empty one.
        GUI.BeginGroup(new Rect(216, 378, _assetHolder.SubUnitWindow_LifeBarEmpty.width * _subUnit.HitPoints / _subUnit.RealMaxHitPoints, _assetHolder.SubUnitWindow_LifeBarEmpty.height));
        GUI.DrawTexture(new Rect(0,0 , _assetHolder.SubUnitWindow_LifeBarEmpty.width, _assetHolder.SubUnitWindow_LifeBarEmpty.height), _assetHolder.SubUnitWindow_LifeBarFull);
        GUI.EndGroup();
        // Hit points are rounded up for display, so 0.2 is shown as 1.
        GUI.Label(new Rect(445, 383, 37, 24), System.Math.Ceiling(_subUnit.HitPoints).ToString(), _skin.GetStyle("SU_Window_Health_Font"));
    

        // The close button has no text or style of its own and sits 75px from the right edge and
        // 65px from the bottom of the window.
        if (GUI.Button(new Rect(_width - 75, _height - 65, 65, 55), string.Empty))
        {
            closeWindow();
        }
    }
}
