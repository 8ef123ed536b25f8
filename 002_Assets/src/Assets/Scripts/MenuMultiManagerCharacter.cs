/*
 * Drives the squad-building side of the multiplayer lobby: it follows the civilization chosen on a
 * MenuCarrousel, lets the player page through nine sub-unit types and buy them within a balance,
 * and draws budget, timer and squad with immediate-mode GUI. Start must run first to bind the
 * asset holder and carrousel; Update then empties the squad whenever the carrousel's civilization
 * changes, and OnGUI draws everything each frame. Every cost comes from SubUnitInfo for the
 * current civilization, so that civilization's table must be loaded. Once Ready is set, the
 * civilization is frozen and the controls are disabled.
 */
using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.SubUnits;
using PRIREREN.Enums;
using UnityEngine;

/// <summary>
/// Multi player lobby : civilization carrousel and squad building
/// </summary>
public class MenuMultiManagerCharacter
{
	/// <summary>
	/// Order of the purchase carrousel; each type needs a public constructor taking only a
	/// CivilizationType, because ShowSubUnitChoice calls it by reflection, and a SubUnitInfo row
	/// for its cost.
	/// </summary>
	private static Type[]		_subUnitsTypes			=
	{
		typeof(Infanterie), typeof(Cavalerie), typeof(Assassin),
		typeof(Artillerie), typeof(Tir), typeof(Mythique),
		typeof(Pretre), typeof(Eclaireur),
		typeof(Special)
	};
	
	private AssetHolder			_assetHolder;
	private MenuCarrousel		_caroussel;
	
	private CivilizationType	_currentCiv				= CivilizationType.Rome;
	/// <summary>
	/// Bought sub-units, the hero excluded; canBuy keeps the count at most MAX_SUBUNITS - 1.
	/// </summary>
	private List<SubUnit>		_subUnits				= new List<SubUnit>();
	/// <summary>
	/// Index into _subUnitsTypes, kept in range by the modular steps of the arrow buttons.
	/// </summary>
	private int					_carrouselPosition;
	
	private int					_balance;
	private int					_timer;
	private bool				_ready;
	
	public MenuCarrousel				Caroussel
	{
		get { return _caroussel; }
	}
	
	public CivilizationType				CurrentCiv
	{
		get { return _currentCiv; }
	}
	
	public IList<SubUnit>				SubUnits
	{
		get { return _subUnits; }
	}
	
	public int							Balance
	{
		get { return _balance; }
		// Lowering the balance drops sub-units from the end until the squad fits: balance 100 with
		// costs 40, 40, 30 totals 110, so the last one goes and 80 remains.
		set
		{
			_balance = value;
			while (getCost() > _balance)
			{
				_subUnits.RemoveAt(_subUnits.Count - 1);
			}
		}
	}
	
	public int							Timer
	{
		get { return _timer; }
		set { _timer = value; }
	}
	
	public bool							Ready
	{
		get { return _ready; }
		set { _ready = value; }
	}
	
	public void							Start(AssetHolder assetHolder, GameObject carrousselRoot)
	{
		_assetHolder = assetHolder;
		_caroussel = carrousselRoot.GetComponent<MenuCarrousel>();
		_caroussel.SetMultiplayerFlagForPosition();
		_currentCiv = _caroussel.SelectedCiv;
	}
	
	public void							Update()
	{
		if (_ready)
		{
			// The squad has been sent : the civilization can't change anymore
			_caroussel.enabled = false;
			return;
		}
		if (_caroussel.SelectedCiv != _currentCiv)
		{
			// Costs and portraits depend on the civilization, so a change empties the squad.
			_currentCiv = _caroussel.SelectedCiv;
			_subUnits.Clear();
		}
	}
	
	public float						GetWidthRatio(Texture texture, float height)
	{
		// Width that keeps the texture's aspect at the given height; a 200 by 100 texture at
		// height 50 gives 100.
		return height * texture.width / texture.height;
	}
	
	public float						GetHeightRatio(Texture texture, float width)
	{
		// Height that keeps the texture's aspect at the given width; a 200 by 100 texture at width
		// 50 gives 25.
		return width * texture.height / texture.width;
	}
	
	public void							MakeTitle()
	{
		float height = Screen.height * 0.12f;
		float width = GetWidthRatio(_assetHolder.MultiTitle, height);
		GUILayout.Space(Screen.height * 0.036f);
		Rect titleRect = GUILayoutUtility.GetRect(Screen.width, height);
		GUI.DrawTexture(new Rect((titleRect.width - width) * 0.5f, titleRect.y, width, height), _assetHolder.MultiTitle);
		GUI.Label(titleRect, LocalizationManager.Instance.GetString(LocalizationID.UI_MAIN_MENU_MULTI), GUI.skin.GetStyle("Title_D56"));
	}
	
	public void							OnGUI()
	{
		// The carrousel takes the left of the 4/3 interface (see MenuCarrousel in multiplayer), the squad the right
		float interfaceWidth = Screen.height * 4 / 3;
		// The centred interface starts at (screen width - interface width) / 2 and the carrousel
		// covers (8 + 161)/256 of it; at 1366 by 768 this is 171 + 676 = 847.
		float carrouselEnd = (Screen.width - interfaceWidth) * 0.5f + interfaceWidth * (8 + 161) / 256;
		// The remaining 87/256 of the interface, shrunk to 95%; at height 768 this is 348 * 0.95 =
		// 330.6.
		float width = interfaceWidth * (256 - 8 - 161) / 256 * 0.95f;
		// Saved so the ready-time disabling below can be undone without overriding a state set by
		// the caller.
		bool enabled = GUI.enabled;
		
		GUILayout.Space(Screen.height * 0.04f);
		GUILayout.BeginHorizontal();
			GUILayout.Space(carrouselEnd);
			GUILayout.BeginVertical(GUILayout.Width(width));
				GUI.enabled = enabled && !_ready;
				ShowCivilization();
				GUILayout.FlexibleSpace();
				ShowBudgetAndTimer(width);
				GUILayout.FlexibleSpace();
				ShowSubUnitChoice(width);
				GUILayout.FlexibleSpace();
				ShowSquad(width);
				GUI.enabled = enabled;
				if (_ready)
				{
					GUILayout.BeginHorizontal();
						GUILayout.FlexibleSpace();
						GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.NetworkAwaitingOponent), GUI.skin.GetStyle("List_D16"));
						GUILayout.FlexibleSpace();
					GUILayout.EndHorizontal();
				}
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.FlexibleSpace();
	}
	
	void								ShowCivilization()
	{
		// The enum's integer value indexes the banners, so CivBannerTex must follow
		// CivilizationType's order.
		Texture banner = _assetHolder.CivBannerTex[(int)_currentCiv];
		float height = Screen.height * 0.08f;
		GUILayout.BeginHorizontal();
			GUILayout.Label(banner, GUIStyle.none, GUILayout.Width(GetWidthRatio(banner, height)), GUILayout.Height(height));
			GUILayout.BeginVertical(GUILayout.Height(height));
				GUILayout.FlexibleSpace();
				GUILayout.Label(LocalizationManager.Instance.GetString(_currentCiv + "/Name"), GUI.skin.GetStyle("Filter_D24"));
				GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	void								ShowBudgetAndTimer(float width)
	{
		GUIStyle style = GUI.skin.GetStyle("BudgetArea");
		float areaWidth = width * 0.48f;
		float areaHeight = GetHeightRatio(style.normal.background, areaWidth);
		float iconSize = Screen.height * 0.03f;
		GUILayout.BeginHorizontal();
			GUILayout.BeginVertical(style, GUILayout.Width(areaWidth), GUILayout.Height(areaHeight));
				GUILayout.FlexibleSpace();
				GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.NetworkFilterBudget), GUI.skin.GetStyle("Budget_D16"));
				GUILayout.BeginHorizontal();
					GUILayout.FlexibleSpace();
					// Remaining budget, the balance minus the current squad's total cost.
					GUILayout.Label((_balance - getCost()).ToString(), GUI.skin.GetStyle("BudgetWhite_D16"));
					GUILayout.Label(_assetHolder.IconMoney, GUIStyle.none, GUILayout.Width(iconSize), GUILayout.Height(iconSize));
					GUILayout.FlexibleSpace();
				GUILayout.EndHorizontal();
				GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical(style, GUILayout.Width(areaWidth), GUILayout.Height(areaHeight));
				GUILayout.FlexibleSpace();
				GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.NetworkFilterDuration), GUI.skin.GetStyle("Budget_D16"));
				GUILayout.Label(_timer + " " + LocalizationManager.Instance.GetString(LocalizationID.Seconds), GUI.skin.GetStyle("BudgetWhite_D16"));
				GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}
	
	void								ShowSubUnitChoice(float width)
	{
		// A new instance is built by reflection on every GUI call to read its name, cost and
		// token; the same object is what gets added when the portrait is clicked.
		SubUnit carrouselSubUnit = (SubUnit)_subUnitsTypes[_carrouselPosition].GetConstructor(new Type[] { typeof(CivilizationType) }).Invoke(new object[] { _currentCiv });
		float portraitSize = width * 0.4f;
		float arrowHeight = portraitSize * 0.4f;
		float iconSize = Screen.height * 0.03f;
		GUIStyle leftArrow = GUI.skin.GetStyle("LeftCarrouselButton");
		GUIStyle rightArrow = GUI.skin.GetStyle("RightCarrouselButton");
		string portraitPath = "SubUnits/Portraits/" + _currentCiv + "/" + _subUnitsTypes[_carrouselPosition].Name;
		
		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical(GUILayout.Height(portraitSize));
				GUILayout.FlexibleSpace();
				if (GUILayout.Button(string.Empty, leftArrow, GUILayout.Width(GetWidthRatio(leftArrow.normal.background, arrowHeight)), GUILayout.Height(arrowHeight)))
				{
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
					// Adding Length - 1 before the modulo keeps the index non-negative: from 0
					// with nine types it wraps to 8.
					_carrouselPosition = (_carrouselPosition + _subUnitsTypes.Length - 1) % _subUnitsTypes.Length;
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
			// When the squad is full or the type is too expensive, the grayscale portrait is drawn
			// as a plain label, so nothing can be added.
			if (canBuy(_carrouselPosition))
			{
				if (GUILayout.Button(Resources.Load(portraitPath) as Texture, GUILayout.Width(portraitSize), GUILayout.Height(portraitSize)))
				{
					_subUnits.Add(carrouselSubUnit);
				}
			}
			else
			{
				GUILayout.Label(Resources.Load(portraitPath + "_grayscale") as Texture, GUIStyle.none, GUILayout.Width(portraitSize), GUILayout.Height(portraitSize));
			}
			// Rect of the portrait just drawn, button or label, used to place the token icon over
			// its top-right third.
			Rect portraitRect = GUILayoutUtility.GetLastRect();
			// The token enum's integer value indexes TokenTextures, so that array must follow
			// TokenType's order.
			GUI.DrawTexture(new Rect(portraitRect.x + 2 * portraitRect.width / 3, portraitRect.y, portraitRect.width / 3, portraitRect.height / 3), _assetHolder.TokenTextures[(int)carrouselSubUnit.RequiredToken]);
			GUILayout.FlexibleSpace();
			GUILayout.BeginVertical(GUILayout.Height(portraitSize));
				GUILayout.FlexibleSpace();
				if (GUILayout.Button(string.Empty, rightArrow, GUILayout.Width(GetWidthRatio(rightArrow.normal.background, arrowHeight)), GUILayout.Height(arrowHeight)))
				{
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
					_carrouselPosition = (_carrouselPosition + 1) % _subUnitsTypes.Length;
				}
				GUILayout.FlexibleSpace();
			GUILayout.EndVertical();
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		
		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(carrouselSubUnit.Name, GUI.skin.GetStyle("List_D16"));
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(carrouselSubUnit.Cost.ToString(), GUI.skin.GetStyle("BudgetWhite_D16"));
			GUILayout.Label(_assetHolder.IconMoney, GUIStyle.none, GUILayout.Width(iconSize), GUILayout.Height(iconSize));
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	void								ShowSquad(float width)
	{
		// The hero always leads the squad (added by MenuMultiManager), the player picks the others
		float size = width / Unit.MAX_SUBUNITS * 0.9f;
		GUILayout.BeginHorizontal();
			GUILayout.FlexibleSpace();
			GUILayout.Label(Resources.Load("SubUnits/Portraits_thumbs/" + _currentCiv + "/" + typeof(Hero).Name) as Texture, GUIStyle.none, GUILayout.Width(size), GUILayout.Height(size));
			for (int i = 0; i < Unit.MAX_SUBUNITS - 1; i++)
			{
				if (i < _subUnits.Count)
				{
					// Clicking a bought sub-unit's thumbnail sells it back; later sub-units move
					// one slot left.
					if (GUILayout.Button(Resources.Load("SubUnits/Portraits_thumbs/" + _subUnits[i].Civilization + "/" + _subUnits[i].GetType().Name) as Texture, GUILayout.Width(size), GUILayout.Height(size)))
					{
						_subUnits.RemoveAt(i);
					}
				}
				else
				{
					GUILayout.Label(_assetHolder.IconCadreComposition, GUIStyle.none, GUILayout.Width(size), GUILayout.Height(size));
				}
			}
			GUILayout.FlexibleSpace();
		GUILayout.EndHorizontal();
	}
	
	private int							getCost()
	{
		// Sums the SubUnitInfo cost of each sub-unit's type for the current civilization.
		int cost = 0;
		foreach (SubUnit auxSU in _subUnits)
		{
			cost += SubUnitInfo.Instance.Cost(_currentCiv, auxSU.GetType());
		}
		return cost;
	}
	
	private bool						canBuy(int carrouselPosition)
	{
		// True only while a slot is free and the added cost keeps the total within the balance:
		// with balance 100 and 70 spent, a type costing 30 is allowed and one costing 31 is not.
		return _subUnits.Count < Unit.MAX_SUBUNITS - 1 &&
			getCost() + SubUnitInfo.Instance.Cost(_currentCiv, _subUnitsTypes[carrouselPosition]) <= _balance;
	}
}
