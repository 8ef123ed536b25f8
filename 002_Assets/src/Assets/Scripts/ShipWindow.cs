/*
 * Shows one ship's details in a centred IMGUI window. SetShipToDisplay must run first: it stores
 * the ship, takes the sub-unit window skin, sizes the window to that skin's wallpaper texture,
 * centres it and enables display. DrawPRIRERENWindow then lays out nested groups. These hold the
 * ship portrait, a column of type, name and description, a three-cell footer of icon and value, a
 * life bar clipped to the hit-point ratio, and a close button. Drawing throws while no ship is
 * set.
 */
using System;
using System.Text;
using UnityEngine;

using PRIREREN;

public class ShipWindow : PRIRERENWindow
{
	#region Members
	/// <summary>
	/// Only SetShipToDisplay assigns this, and DrawPRIRERENWindow throws while it is still null.
	/// </summary>
	private Ship _ship;
	#endregion Members


	#region Methods
	public ShipWindow()
	{

	}

	/// <summary>
	/// The window takes the exact pixel size of the wallpaper background and is centred: a
	/// 1280-wide screen and an 800-wide wallpaper give _left = (1280 - 800) / 2 = 240.
	/// </summary>
	public void SetShipToDisplay(Ship ship)
	{
		_ship = ship;
		_skin = _assetHolder.GeneralSubUnitWindowSkin;
		_width = _skin.GetStyle("SU_Window_Wallpaper").normal.background.width;
		_height = _skin.GetStyle("SU_Window_Wallpaper").normal.background.height;
		_top = (Screen.height - _height) / 2;
		_left = (Screen.width - _width) / 2;
		allowDisplay();
	}

	public override void DrawPRIRERENWindow()
	{
		GUI.skin = _skin;

		// Fails loudly so a window that was drawn before SetShipToDisplay is not silently rendered
		// empty.
		if (_ship == null)
			throw new Exception("[SubUnitWindow] No SU rattached");
		GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.GetStyle("SU_Window_Wallpaper"));
		subUnitWindowsDisplay(0);
		GUI.EndGroup();
	}

	private void subUnitWindowsDisplay(int id)
	{
		// The portrait is looked up by the ship's civilization under the Resources folder, at a
		// fixed rectangle in window coordinates.
		GUI.DrawTexture(new Rect(40, 34, 190, 404), Resources.Load("SubUnits/Full/" + _ship.Civilization + "/bateau") as Texture);

		// Draw subUnit description
		int infoWidth = Convert.ToInt32(_width * 3 / 5 - _width / 16);
		int infoHeight = Convert.ToInt32(_height * 2 / 3);
		// Every rectangle until the matching EndGroup is relative to this column's top-left
		// corner, not to the window.
		GUI.BeginGroup(new Rect(_width * 13 / 30, _height * 7 / 96, infoWidth, infoHeight));

		// Type
		GUI.Label(new Rect(0, infoHeight / 12, infoWidth, infoHeight / 12), LocalizationManager.Instance.GetString(_ship.GetType().Name + "/TypeName"), _skin.GetStyle("SU_Window_Type_Font"));

		// Title
		GUI.Label(new Rect(0, infoHeight * 7 / 48, infoWidth, infoHeight / 12), _ship.Name, _skin.GetStyle("SU_Window_Title_Font"));

		// Centres the first detail-level texture horizontally in the column: (infoWidth -
		// textureWidth) / 2.
		GUI.DrawTexture(new Rect((infoWidth - _assetHolder.DetailLevelTextures[0].width) / 2, infoHeight * 12 / 48, _assetHolder.DetailLevelTextures[0].width, _assetHolder.DetailLevelTextures[0].height), _assetHolder.DetailLevelTextures[0]);

		// Description
		GUI.Label(new Rect(0, infoHeight * 17 / 48, infoWidth, infoHeight * 15 / 24), _ship.Description, _skin.GetStyle("SU_Window_Description_Font"));

		// Footer
		int footerHeight = infoHeight * 9 / 64;
		int footerWidth = infoWidth;
		GUI.BeginGroup(new Rect(0, infoHeight - footerHeight, footerWidth, footerHeight));

		int subGroupHeight = footerHeight;
		// The three cells start at 0, 20/64 and 42/64 of the footer width, with widths 16/64,
		// 22/64 and 22/64, so the last cell ends exactly at the right edge.
		int subGroupWidth = footerWidth * 16 / 64;

		GUI.BeginGroup(new Rect(0, 0, subGroupWidth, subGroupHeight));
		int visualHeight = subGroupHeight;
		// The icon fills the cell height and keeps its aspect ratio; the label gets the remaining
		// width.
		int visualWidth = visualHeight * _assetHolder.IconBouclier.width / _assetHolder.IconBouclier.height;
		GUI.DrawTexture(new Rect(0, 0, visualWidth, visualHeight), _assetHolder.IconBouclier);
		Rect labelRect = new Rect(visualWidth, 0, subGroupWidth - visualWidth, visualHeight);
		GUI.Label(labelRect, "0", _assetHolder.GeneralSubUnitWindowSkin.GetStyle("CapacityLabel"));
		GUI.EndGroup();

		subGroupHeight = footerHeight;
		subGroupWidth = footerWidth * 22 / 64;
		GUI.BeginGroup(new Rect(footerWidth * 20 / 64, 0, subGroupWidth, subGroupHeight));
		visualHeight = subGroupHeight;
		visualWidth = visualHeight * _assetHolder.IconMovement.width / _assetHolder.IconMovement.height;
		GUI.DrawTexture(new Rect(0, 0, visualWidth, visualHeight), _assetHolder.IconMovement);
		GUI.Label(new Rect(visualWidth, 0, subGroupWidth - visualWidth, visualHeight), _ship.MovementPoints + "/" + _ship.MaxMovementPoints, _assetHolder.GeneralSubUnitWindowSkin.GetStyle("CapacityLabel"));
		GUI.EndGroup();

		subGroupHeight = footerHeight;
		subGroupWidth = footerWidth * 22 / 64;
		GUI.BeginGroup(new Rect(footerWidth * 42 / 64, 0, subGroupWidth, subGroupHeight));
		visualHeight = subGroupHeight;
		visualWidth = visualHeight * _assetHolder.IconUpkeep.width / _assetHolder.IconUpkeep.height;
		GUI.DrawTexture(new Rect(0, 0, visualWidth, visualHeight), _assetHolder.IconUpkeep);
		GUI.Label(new Rect(visualWidth, 0, subGroupWidth - visualWidth, visualHeight), "0", _assetHolder.GeneralSubUnitWindowSkin.GetStyle("CapacityLabel"));
		GUI.EndGroup();

		// The first EndGroup closes the footer and the second closes the info column, so the later
		// life bar is placed in window coordinates again.
		GUI.EndGroup();

		GUI.EndGroup();

		// Life
		GUI.DrawTexture(new Rect(216, 378, _assetHolder.SubUnitWindow_LifeBarEmpty.width, _assetHolder.SubUnitWindow_LifeBarEmpty.height), _assetHolder.SubUnitWindow_LifeBarEmpty);
		// The clipping group's width is the empty bar's width times HitPoints / MaxHitPoints, so
		// only that share of the full bar shows: a 200-wide bar at 30/40 HP reveals 150 pixels.
		GUI.BeginGroup(new Rect(216, 378, _assetHolder.SubUnitWindow_LifeBarEmpty.width * _ship.HitPoints / _ship.MaxHitPoints, _assetHolder.SubUnitWindow_LifeBarEmpty.height));
		GUI.DrawTexture(new Rect(0, 0, _assetHolder.SubUnitWindow_LifeBarEmpty.width, _assetHolder.SubUnitWindow_LifeBarEmpty.height), _assetHolder.SubUnitWindow_LifeBarFull);
		GUI.EndGroup();
		GUI.Label(new Rect(445, 383, 37, 24), _ship.HitPoints.ToString(), _skin.GetStyle("SU_Window_Health_Font"));

		// Close button
		if (GUI.Button(new Rect(_width - 75, _height - 65, 65, 55), string.Empty))
			closeWindow();

	}
	#endregion Methods
}
