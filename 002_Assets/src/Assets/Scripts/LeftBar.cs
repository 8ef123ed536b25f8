/*
 * Draws a bar on the left of the screen for the current player when that player is not CPU-driven.
 * It holds a hero portrait, one portrait per general, and a button that cycles through that
 * player's units with movement left. Clicks raise Recentred with the chosen unit, and a second
 * portrait click within 0.4 s also raises UnitPortraitDoubleClicked. Start caches the board
 * managers from the same GameObject. The bar's controls are enabled only while actions are
 * allowed. The last click time and the cycling index persist across frames.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using PRIREREN;
using PRIREREN.SubUnits;

public class LeftBar : MonoBehaviour
{
  #region delegate_mechanism

  public delegate void UnitVisualRecentredHandler(Unit unit,
                                                  bool selectUnit);


  public delegate void UnitPortraitDoubleClickedHandler(SubUnit subUnit);
  #endregion

  //constants
  //one click && 2nd click inside this range = double click
  const float _MAX_DELAY_FOR_DOUBLECLICK_SECONDS = 0.4f;


  //class variables

  float _top;
  float _left;
  float _width;
  float _height;
  /// <summary>
  /// Real time of the last portrait click, shared by the hero and general portraits, so two quick
  /// clicks on different portraits also count as a double click.
  /// </summary>
  float _lastClickDate;

  /// <summary>
  /// Index into this frame's list of units that can still move; it is clamped on each draw because
  /// the list can shrink.
  /// </summary>
  int _selectedUnitIndex;

  BoardGameManager _boardGameManager;
  BoardRulesManager _boardRulesManager;

  //Events
  public event UnitVisualRecentredHandler Recentred;
  public event UnitPortraitDoubleClickedHandler UnitPortraitDoubleClicked;


  void Start()
  {
    _boardGameManager = GetComponent<BoardGameManager>();
    _boardRulesManager = _boardGameManager.RulesManager;

    int top = 16;
    int left = 16;

    // The bar is a sixth of the screen height wide, which is 180 px on a 1080-high screen.
    _width = Screen.height / 6;
    _height = Screen.height;

    _top = top;
    _left = left;
  }

  void OnGUI()
  {
    // With GUI disabled, every button in the bar is drawn inactive until actions are allowed
    // again.
    GUI.enabled = _boardGameManager.PlayAuthorizations  == BoardGameManager.Authorization.ACTION_ALLOWED;
    GUI.skin = _boardGameManager.LeftBarSkin;
    
    if (!_boardRulesManager.GetCurrentPlayer().CPUDriven)
    {
      // The window is identified by id 32 and spans the full screen height from 16 px down.
      GUI.Window(32, new Rect(_left, _top, _width, _height), leftBarDisplay, string.Empty);
    }
  }

  void leftBarDisplay(int id)
  {
    //  Get list to display
    List<General> listToDisplay = new List<General>();

    foreach (General general in _boardRulesManager.GetGeneralListForPlayer(_boardRulesManager.GetCurrentPlayer()))
    {
      listToDisplay.Add(general);
    }

    int globalWidth = Convert.ToInt32(_width);
    int globalHeight = globalWidth;
    int generalPortraitSide = globalHeight * 3 / 4;
    int generalSpacing = globalHeight / 16;
    int buttonHeight = globalHeight / 2;
    // Height stacks the hero square, each general row plus its spacing, and the button; a 180-wide
    // bar with 2 generals gives 2*135 + 180 + 2*11 + 90 = 562.
    int barHeight = listToDisplay.Count * generalPortraitSide + globalHeight + listToDisplay.Count * generalSpacing + buttonHeight;
    GUI.BeginGroup(new Rect(0, 0, globalWidth, barHeight));

      // Display hero
      int heroPortraitSide = globalHeight;
      Rect heroPortraitRect = new Rect(0, 0, heroPortraitSide, heroPortraitSide);
      // When the player has no hero unit, a grayscale picture is drawn with no click handling.
      if(_boardRulesManager.GetHeroUnitForPlayer(_boardRulesManager.GetCurrentPlayer()) != null)
      {
        if (GUI.Button(heroPortraitRect,Resources.Load("SubUnits/Portraits/" +
                                                            _boardRulesManager.GetCurrentPlayer().Civilization +
                                                            "/Hero") as Texture
                                                  )
                        )
        {
          // A single click recentres on the hero's unit and selects it. The double-click test
          // compares against the previous click time, so it has to run before _lastClickDate is
          // updated.
          Recentred(_boardRulesManager.GetHeroUnitForPlayer(_boardRulesManager.GetCurrentPlayer()), true);
          if (Time.realtimeSinceStartup - _lastClickDate < _MAX_DELAY_FOR_DOUBLECLICK_SECONDS)
          {
            // The double-click event carries the hero sub-unit rather than its unit.
            UnitPortraitDoubleClicked(_boardRulesManager.GetHeroForPlayer(_boardRulesManager.GetCurrentPlayer()));
          }
          _lastClickDate = Time.realtimeSinceStartup;
        }
      }
      else
      {
        GUI.DrawTexture(heroPortraitRect, Resources.Load("SubUnits/Portraits/" +
                                                    _boardRulesManager.GetCurrentPlayer().Civilization +
                                                    "/Hero_grayscale") as Texture);
      }

      // Generals
      for (int i = 0; i < listToDisplay.Count; ++i)
      {
        // Row i starts at globalHeight + spacing + (portrait + spacing) * i; at width 180 that is
        // y 191 for i = 0 and 337 for i = 1. The texture path uses the general's civilization and
        // its runtime class name.
        if (GUI.Button(new Rect(0, globalHeight + globalHeight/16 + (globalHeight * 3 / 4 + globalHeight / 16) * i, globalHeight * 3 / 4, globalHeight * 3 / 4), Resources.Load("SubUnits/Portraits/" + listToDisplay[i].Civilization + "/" + listToDisplay[i].GetType().Name) as Texture))
        {
          Recentred(_boardRulesManager.GetSubUnitUnit(listToDisplay[i]), true);
          if (Time.realtimeSinceStartup - _lastClickDate < _MAX_DELAY_FOR_DOUBLECLICK_SECONDS)
          {
            UnitPortraitDoubleClicked(listToDisplay[i]);
          }
          _lastClickDate = Time.realtimeSinceStartup;
        }
      }

      // Next unit recentrer button
      Texture disabledBackgroundTexture = (FindObjectOfType(typeof(AssetHolder)) as AssetHolder).UnitToUnitButtonDisabledTex[(int)_boardRulesManager.GetCurrentPlayer().Civilization];
      int buttonWidth = buttonHeight * disabledBackgroundTexture.width / disabledBackgroundTexture.height;
      GUI.BeginGroup(new Rect(0, barHeight - buttonHeight, globalWidth, buttonHeight));

      List<Unit> listOfAvailableUnits = new List<Unit>();
      // Keeps the units of the current player's civilization that still have movement points.
      foreach (Unit u in _boardRulesManager.BoardState.Units)
      {
        if (u.Civilization == _boardRulesManager.GetCurrentPlayer().Civilization && u.MovementPoints > 0)
        {
          listOfAvailableUnits.Add(u);
        }
      }

      Rect buttonClickRect = new Rect(0, 0, buttonWidth, buttonHeight);
      if (listOfAvailableUnits.Count > 0)
      {
        // Pulls the index back into range when units have run out of moves since the last draw.
        if (_selectedUnitIndex >= listOfAvailableUnits.Count)
        {
          _selectedUnitIndex = listOfAvailableUnits.Count-1;
        }
        if (GUI.Button(buttonClickRect, string.Empty, _boardGameManager.LeftBarSkin.GetStyle(_boardRulesManager.GetCurrentPlayer().Civilization.ToString() + "UnitToUnitButton")))
        {
          // The index advances before recentring, so from index 0 the first click goes to the
          // second unit. It wraps around, so with 3 units index 2 becomes 0.
          _selectedUnitIndex = (_selectedUnitIndex + 1) % listOfAvailableUnits.Count;
          Recentred(listOfAvailableUnits[_selectedUnitIndex], true);
        }
      }
      else
      {
        // The result is ignored, so this button only shows the disabled texture.
        GUI.Button(buttonClickRect, disabledBackgroundTexture);
      }

      GUI.EndGroup();

    GUI.EndGroup();
  }
}
