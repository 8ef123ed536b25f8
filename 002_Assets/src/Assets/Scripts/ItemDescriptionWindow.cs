/*
 * Shows a centred popup for one item: its picture, name, description and annex text, plus a close
 * button. SetItemToDisplay must be called first; it stores the item, sizes the window from the
 * skin's window background texture, centres it and enables display. DrawPRIRERENWindow then draws
 * it on each GUI pass. Every area is a fraction of the window size, and the name and description
 * go through GUILayout into a screen spot captured inside nested groups.
 */
using UnityEngine;
using System;
using PRIREREN.Items;

public class ItemDescriptionWindow : PRIRERENWindow
{
  #region class_variables

  Item _item;
  #endregion


  #region class_constructor
  public ItemDescriptionWindow()
    : base()
  {

  }
  #endregion

  public void SetItemToDisplay(Item item)
  {
    _item = item;

    // The window takes the pixel size of the background art; a 512x384 background on a 1920x1080
    // screen gives left 704 and top 348.
    _skin = _assetHolder.ItemDescriptionWindowSkin;
    _width = _skin.window.normal.background.width;
    _height = _skin.window.normal.background.height;

    _top = (Screen.height - _height) / 2;
    _left = (Screen.width - _width) / 2;

    allowDisplay();
  }

  public override void DrawPRIRERENWindow()
  {
    GUI.skin = _skin;

    // Drawing needs an item; SetItemToDisplay is what sets it.
    if (_item == null)
    {
      throw new Exception("[SubUnitWindow] No SU rattached");
    }

    GUI.BeginGroup(new Rect(_left, _top, _width, _height),_skin.window);
    ItemDescriptionWindowsDisplay(0);
    GUI.EndGroup();
  }

  void ItemDescriptionWindowsDisplay(int id)
  {
    // Screen position of the window group's origin, kept so the status area's screen position can
    // be turned back into window-relative coordinates.
    Vector2 itemDescriptionWindowTopLeft = GUIUtility.GUIToScreenPoint(new Vector2(0, 0));

    // Content is 48/64 wide and 43/64 high, offset by 9/64 and 13/64; a 512x384 window gives
    // 384x258 content at (72, 78).
    int contentWidth = Convert.ToInt32(_width * 48f / 64f);
    int contentHeight = Convert.ToInt32(_height * 43f / 64f);
    GUI.BeginGroup(new Rect(_width * 9f / 64f, _height * 13f / 64f, contentWidth, contentHeight));

      // Header
      int headerWidth = contentWidth;
	  // The header takes 37/80 of the content height, and the portrait is 15/16 of the header,
	  // centred vertically.
	  int headerHeight = contentHeight*37/80;
    GUI.BeginGroup(new Rect(0, 0, headerWidth, headerHeight));
          // Unit portrait
          int portraitSize = headerHeight * 15 / 16;
          GUI.DrawTexture(new Rect(0, (headerHeight - portraitSize) / 2, portraitSize, portraitSize), Resources.Load("items/" + _item.ItemID.ToString()) as Texture);

          // Unit status
          int unitStatusWidth = headerWidth - portraitSize * 21/20;
          int unitStatusHeight = headerHeight;
        GUI.BeginGroup(new Rect(headerWidth - unitStatusWidth, -(unitStatusHeight * 1 / 32), unitStatusWidth, unitStatusHeight));
          // Captured while inside the status group, because the GUILayout area below is opened
          // after these groups have closed.
          Vector2 unitStatusTopLeft = GUIUtility.GUIToScreenPoint(new Vector2(0, 0));
        GUI.EndGroup(); // Unit status
    GUI.EndGroup(); // Header

    // Unit annex
    int unitAnnexHeight = contentHeight*15/32;
    int unitAnnexWidth = contentWidth;
    GUI.BeginGroup(new Rect(0, contentHeight - unitAnnexHeight, unitAnnexWidth, unitAnnexHeight));
      GUI.Label(new Rect(0, 0, unitAnnexWidth, unitAnnexHeight), _item.ItemAnnex, _skin.GetStyle("ItemDescription"));
    GUI.EndGroup();
    GUI.EndGroup();

    // Subtracting the window origin places the area relative to the outer window group, which is
    // still open here.
    GUILayout.BeginArea(new Rect(unitStatusTopLeft.x - itemDescriptionWindowTopLeft.x, unitStatusTopLeft.y - itemDescriptionWindowTopLeft.y, unitStatusWidth, unitStatusHeight));

      GUILayout.BeginVertical();
        GUILayout.Label(_item.ItemName, _skin.GetStyle("ItemName"));
        GUILayout.Space(headerHeight/8);
        GUILayout.Label(_item.ItemDescription, _skin.GetStyle("ItemDescription"));
      // Unit status
      GUILayout.EndVertical();
    GUILayout.EndArea();

    // A textless button 105 px from the right edge and 65 px from the bottom edge of the window.
    if (GUI.Button(new Rect(_width - 105f, _height - 65f, 65f, 55f), string.Empty))
    {
      closeWindow();
    }
  }
}
