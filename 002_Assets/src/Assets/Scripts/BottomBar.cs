/*
 * Draws the selected unit's portraits in a bar along the bottom of the screen. Sub-units with
 * movement left can be toggled into a selection, which the split button passes to SplitClicked.
 * Two clicks on the same portrait within 0.4 seconds raise SubUnitDoubleClicked, and a ship
 * portrait raises ShipClicked. Selection state lives in one flag per sub-unit slot, alongside the
 * last clicked sub-unit and its click time. DisplayUnit sets the unit and clears the flags;
 * DisplayNothingAndHide stops drawing.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.SubUnits;

public class BottomBar : MonoBehaviour
{
	public delegate void SplitHandler(Unit newUnit,List<SubUnit> SubUnitsToSplit);
	public event SplitHandler SplitClicked;
	
	public delegate void SubUnitDoubleClickedHandler(SubUnit su);
	public event SubUnitDoubleClickedHandler SubUnitDoubleClicked;

	private const float _MAX_DELAY_FOR_DOUBLECLICK_SECONDS = 0.4f;

	public delegate void ShipClickedHandler(Ship ship);
	public event ShipClickedHandler ShipClicked;
	
	/// <summary>
	/// Holds one flag per sub-unit slot, using the same indices as the unit's SubUnits list.
	/// </summary>
	private bool[] _togglesValue = new bool[Unit.MAX_SUBUNITS];  // for borderStyle, only 5 maxSu possible for an ennemy
	private Unit _selectedUnit;

	private float _lastCheckTime;
	private SubUnit _previousSelectedSubUnit;
	private BoardGameManager _boardGameManager;
	private AssetHolder _assetHolder;
	
	private float _top;
	private float _left;
	private float _width;
	private float _height;

	private void Start()
	{
		_boardGameManager = GetComponent<BoardGameManager>();
		_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		// The bar is capped at 768 wide, otherwise the screen width minus 128, and its height is
		// 100/512 of its width; 768 gives 150.
		_width = Math.Min(768, Screen.width - 128);
		_height  =_width*100/512;
		
		for(int i = 0; i < _togglesValue.Length; i++)
			_togglesValue[i] = false;
	}
	
	private void OnGUI()
	{
		_top = Screen.height - _height;
		// On screens 800 pixels wide or less the bar is left-aligned instead of centered.
		_left = Screen.width <= 800 ? 0 : (Screen.width - _width)/2;
		
		// All controls are drawn disabled unless the board game manager currently allows actions.
		GUI.enabled = _boardGameManager.PlayAuthorizations == BoardGameManager.Authorization.ACTION_ALLOWED;
		GUI.skin = _boardGameManager.BottomBarSkin;

		if(_selectedUnit != null)
		{
			GUI.BeginGroup(new Rect(_left,_top,_width,_height));
				displaySelectedUnit();
			GUI.EndGroup();
		}
	}
	
	private void displaySelectedUnit()
	{
		// Portraits are 10/65 of the bar width with 1/64 spacing; a 768 bar gives 118 and 12.
		int realSize = Convert.ToInt32((_width * 10)/65);
		int spacing = Convert.ToInt32(_width/64);
		bool hasship = _selectedUnit is Ship;
		int units = hasship ? (1+_selectedUnit.SubUnits.Count) : _selectedUnit.SubUnits.Count;
		int totalSize = hasship ? (realSize + spacing) : (realSize + spacing);
		// Centers the row: three portraits take 3*118 + 2*12 = 378 pixels, so x0 = (768 - 378) / 2
		// = 195.
		int x0 = Convert.ToInt32((_width-(realSize*units+spacing*(units-1)))/2);
		
		// A ship's own portrait takes the first cell, and its sub-units shift right by one cell.
		int shipCorrection = hasship ? realSize + spacing: 0;
		
		Rect splitButton = new Rect(0,0,realSize/4,realSize/4);
		if(_selectedUnit is Ship)
		{
			GUI.BeginGroup(new Rect(x0,16,realSize,realSize+_assetHolder.LifeEmptyTexture.height));
				// The ship portrait turns grayscale once its movement points reach zero.
				string suffix = (_selectedUnit as Ship).MovementPoints > 0 ? "/Bateau":"/Bateau_grayscale";
				if(GUI.Button(new Rect(0,0,realSize,realSize),Resources.Load( "SubUnits/Portraits/" + _selectedUnit.Civilization + suffix) as Texture))
				{
					ShipClicked(_selectedUnit as Ship);
				}
			
				float k = (float) realSize / _assetHolder.LifeEmptyTexture.width;
				float lifeBarW = _assetHolder.LifeEmptyTexture.width * k;
				float lifeBarH = _assetHolder.LifeEmptyTexture.height * k;
				GUI.DrawTexture(new Rect(0, realSize - lifeBarH/5, lifeBarW, lifeBarH), _assetHolder.LifeEmptyTexture);
				// A group clipped to the hit-point ratio reveals only that fraction of the full
				// life bar over the empty one.
				GUI.BeginGroup(new Rect(0, realSize - lifeBarH/5, lifeBarW * (_selectedUnit as Ship).HitPoints/(_selectedUnit as Ship).MaxHitPoints, lifeBarH));
					GUI.DrawTexture(new Rect(0, 0, realSize, lifeBarH), _assetHolder.LifeFullTexture);
				GUI.EndGroup();
			GUI.EndGroup();
		}	
		for(int i = 0; i < _selectedUnit.SubUnits.Count; i++)
		{
			int x = x0 + shipCorrection + totalSize*i;
			// Selected portraits are drawn raised, 8 pixels from the top instead of 16.
			int toggleOffset = _togglesValue[i] ? 8 : 16;
			
			GUI.BeginGroup(new Rect(x , toggleOffset, realSize, realSize + _assetHolder.LifeEmptyTexture.height));
				bool anySubUnitSelected = false;
				for(int k = 0; k < _selectedUnit.SubUnits.Count; k++)
				{
					anySubUnitSelected |= _togglesValue[k];
				}
				
				if(anySubUnitSelected )
				{
					// The split button appears only on a selected portrait, and only if the unit
					// is a ship or has more than one sub-unit.
					if(((_selectedUnit is Ship) || (_selectedUnit.SubUnits.Count > 1)) && _togglesValue[i])
					{
						if(GUI.Button(splitButton,string.Empty))
						{
							List<SubUnit> su = new List<SubUnit>();
							for(int j = 0; j < _selectedUnit.SubUnits.Count; j++)
							{
								if(_togglesValue[j] == true)
									su.Add(_selectedUnit.SubUnits[j]);
							}
							
								SplitClicked(_selectedUnit,su);
								// After a split every flag is cleared, so no stale selection
								// refers to the moved sub-units.
								for(int j = 0; j < _selectedUnit.SubUnits.Count; j++)
									_togglesValue[j] = false;
						}
					}
				}
				
				bool aux = _togglesValue[i];
				// Sub-units with movement become toggles. Exhausted ones are grayscale buttons
				// that only feed double-click detection.
				if(_selectedUnit.SubUnits[i].MovementPoints != 0 )
				{
					aux = GUI.Toggle(new Rect(0,0, realSize, realSize), _togglesValue[i],Resources.Load("SubUnits/Portraits/" + _selectedUnit.Civilization + "/" + (_selectedUnit.SubUnits[i]).GetType().Name) as Texture);
				}
				else if(GUI.Button(new Rect(0,0,realSize, realSize),Resources.Load("SubUnits/Portraits/" + _selectedUnit.Civilization + "/" + (_selectedUnit.SubUnits[i]).GetType().Name + "_grayscale") as Texture))
				{
					// A double click is two clicks on the same sub-unit less than 0.4 seconds
					// apart, measured in real time.
					if(Time.realtimeSinceStartup - _lastCheckTime < _MAX_DELAY_FOR_DOUBLECLICK_SECONDS && _selectedUnit.SubUnits[i] == _previousSelectedSubUnit)
						SubUnitDoubleClicked(_selectedUnit.SubUnits[i]);
					
					_previousSelectedSubUnit = _selectedUnit.SubUnits[i];
					_lastCheckTime = Time.realtimeSinceStartup;
				}
				
				if(_selectedUnit.SubUnits[i].Level > 0 )
					GUI.Label(new Rect(0, 0, realSize, realSize), _assetHolder.LevelTextures[_selectedUnit.SubUnits[i].Level-1]);
				
				float h = (float) realSize / _assetHolder.LifeEmptyTexture.width;
				float lifeBarW = _assetHolder.LifeEmptyTexture.width * h;
				float lifeBarH = _assetHolder.LifeEmptyTexture.height * h;
				GUI.DrawTexture(new Rect(0, realSize - lifeBarH/5, lifeBarW, lifeBarH), _assetHolder.LifeEmptyTexture);
				GUI.BeginGroup(new Rect(0, realSize - lifeBarH/5, lifeBarW * _selectedUnit.SubUnits[i].HitPoints / _selectedUnit.SubUnits[i].RealMaxHitPoints, lifeBarH));
					GUI.DrawTexture(new Rect(0, 0, lifeBarW, lifeBarH), _assetHolder.LifeFullTexture);
				GUI.EndGroup();
				
				// Any change of a toggle counts as a click for double-click detection.
				if(aux != _togglesValue[i])
				{
					if(Time.realtimeSinceStartup - _lastCheckTime < _MAX_DELAY_FOR_DOUBLECLICK_SECONDS && _selectedUnit.SubUnits[i] == _previousSelectedSubUnit)
						SubUnitDoubleClicked(_selectedUnit.SubUnits[i]);
						
					_previousSelectedSubUnit = _selectedUnit.SubUnits[i];
					_lastCheckTime = Time.realtimeSinceStartup;
				}
					
				// A selection is kept only while the sub-unit still has movement points.
				_togglesValue[i] = aux && (_selectedUnit.SubUnits[i].MovementPoints > 0);
				
				bool isAllClicked = true;
				for(int k = 0; k < _selectedUnit.SubUnits.Count; k++)
				{
					isAllClicked &= _togglesValue[k];
				}
				// If every sub-unit of an Army ends up selected, the selection is cut back to the
				// one just drawn, so a split can never take the whole army.
				if(isAllClicked && _selectedUnit is Army)
				{
					for(int k = 0; k < _selectedUnit.SubUnits.Count; k++)
					{
						_togglesValue[k] = k == i ? true : false;
					}
				}
					
				
				if(_togglesValue[i])
					GUI.Label(splitButton, string.Empty, _boardGameManager.BottomBarSkin.GetStyle("SplitButton"));
			GUI.EndGroup();
		}
	}

	public void DisplayUnit(Unit unit)
	{
		_selectedUnit = unit;
		// Only the first Count flags are cleared, matching the slots that the new unit uses.
		for(int i = 0; i < _selectedUnit.SubUnits.Count; i++)
		{
			_togglesValue[i] = false;
		}
		_previousSelectedSubUnit = null;
	}
	
	public void DisplayNothingAndHide()
	{
		_selectedUnit = null;
	}
}
