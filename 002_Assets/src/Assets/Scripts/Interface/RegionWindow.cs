/*
 * Shows a centred window for one map region with its picture, name, description and income, plus a
 * build button when the region is an unbuilt city site. SetRegionToDisplay must run first: it
 * stores the region, loads the skin and size, and enables display. DrawPRIRERENWindow draws
 * nothing while the region is still 0. A click on the enabled build button records a trophy,
 * raises BuildClicked with the region and closes the window.
 */
using UnityEngine;
using System;
using PRIREREN;

public class RegionWindow : PRIRERENWindow 
{
	/// <summary>
	/// 0 means no region has been chosen, and drawing is skipped until a nonzero region is set.
	/// </summary>
	private int _region = 0;

	public delegate void BuildHandler(int regionID);

	public event BuildHandler BuildClicked;

	public override void DrawPRIRERENWindow()
	{
		if(_region != 0)
		{
			GUI.skin = _skin;

			GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);
			regionWindowDisplay(0);
			GUI.EndGroup();
		}
	}

	public void SetRegionToDisplay(int region)
	{
		_region = region;
		_skin = _assetHolder.RegionWindowSkin;
		
		_width = _skin.window.normal.background.width;
		_height = _skin.window.normal.background.height;

		_top = (Screen.height - _height) / 2.0f;
		_left = (Screen.width - _width) / 2.0f;
		allowDisplay();
	}

	void regionWindowDisplay(int id)
	{
		if(GUI.Button(new Rect(_width*25.0f/32.0f, _height*25.0f/32.0f, 65.0f, 55.0f), string.Empty))
		{
			closeWindow();
		}
		// Visuals are indexed by the region's display ID minus one, so display ID 1 maps to the
		// first texture.
		Texture regionVisual = _assetHolder.RegionWindowVisuals[MapInfo.Instance.GetRegionDisplayID(_region)-1];
		int visualWidth = Convert.ToInt32(_width);
		// The height keeps the texture's aspect ratio at full window width: an 800x600 texture in
		// a 400-wide window is drawn 300 high.
		int visualHeight = visualWidth * regionVisual.height / regionVisual.width;
		GUI.Label(new Rect(0, _height*10.0f/128.0f, visualWidth, visualHeight), regionVisual);


		int displayHeight = Convert.ToInt32(_height / 3.0f);
		int displayWidth = Convert.ToInt32(_width * 7.0f / 8.0f);
		GUI.BeginGroup(new Rect((_width - displayWidth) / 2, _height * 9 / 20, displayWidth, displayHeight));
		GUI.Label(new Rect(0, 0, displayWidth, displayHeight/4), MapInfo.Instance.GetRegionName(_region), _skin.GetStyle("RegionNameLabel"));
		GUI.Label(new Rect(0, displayHeight/4, displayWidth, displayHeight*3/4), MapInfo.Instance.GetRegionDescription(_region));
		GUI.EndGroup();

		GUI.Label(new Rect(_width*3.0f/16.0f, _height*25.0f/32.0f, _width/8.0f, _height/8.0f), MapInfo.Instance.GetRegionIncome(_region).ToString(), _skin.GetStyle("IncomeLabel"));

		// Building is offered only on city sites whose city is still at level 0.
		if(MapInfo.Instance.IsCitySite(_region) && _boardRulesManager.GetCityForRegion(_region).Level == 0)
		{
			// Build.
			int buildButtonHeight = 75;
			// The width follows the ConstructButton background ratio at a 75-pixel height; a
			// 200x100 background gives a 150-wide button.
			int buildButtonWidth = buildButtonHeight * _skin.GetStyle("ConstructButton").normal.background.width / _skin.GetStyle("ConstructButton").normal.background.height;
			Rect buildButtonRect = new Rect((_width-buildButtonWidth)/2, _height-92.0f, buildButtonWidth, buildButtonHeight);

			if (_boardRulesManager.CanBuildCity(_region))
			{
				if (GUI.Button(buildButtonRect, string.Empty, _skin.GetStyle("ConstructButton")))
				{
					// The trophy reads the level before BuildClicked runs, so level + 1 is the
					// level being built.
					PRIREREN.SaveManager.Instance.Trophies.CityBuiltOrUpgraded((_boardRulesManager.GetCityForRegion(_region).Level + 1));
					BuildClicked(_region);
					// The flag is cleared before closeWindow is called, so the close runs with it
					// already off.
					_playSoundAtEndup = false;
					closeWindow();
				}
			}
			else
			{
				GUI.DrawTexture(buildButtonRect, _assetHolder.BuildButtonDisabled);
			}
		}
	}
}
