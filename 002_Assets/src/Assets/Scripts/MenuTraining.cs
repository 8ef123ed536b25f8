/*
 * Builds the training screen, where the player composes two opposing armies under a shared budget,
 * picks an AI difficulty and starts a fight. MenuTraining owns two ArmyBuilder instances, one
 * drawn on the left for the attacker and one on the right for the defender, and redraws the whole
 * screen with Unity's immediate-mode GUI on every OnGUI call. Start must run before OnGUI because
 * it resolves the skin and the AssetHolder and creates both builders. Changing the budget pushes
 * the new limit into both builders, which drop their last sub-units until they fit. The battle
 * button hands both built armies and the difficulty to GameSingleton, registers a high-score
 * handler on the fight's result, and loads the fight scene.
 */
using UnityEngine;
using System;
using System.Text;
using PRIREREN;
using PRIREREN.SubUnits;
using Enums = PRIREREN.Enums;

public class MenuTraining : MonoBehaviour
{
	/// <summary>
	/// Assigned in the inspector, then replaced in Start by the GeneralSkin-normalized copy that
	/// every GUI call in this class and in both builders uses.
	/// </summary>
	public GUISkin _skin;
	/// <summary>
	/// Found in the scene by Start; every texture, icon and sound drawn here comes from it, so
	/// OnGUI fails if none exists.
	/// </summary>
	private AssetHolder _assetHolder;

	private ArmyBuilder _attackerBuilder;
	private ArmyBuilder _defenderBuilder;

	/// <summary>
	/// Starts on Medium; only the three difficulty buttons in OnGUI change it, and it is passed to
	/// the fight and to the high-score entry.
	/// </summary>
	private Enums.Difficulty _difficulty = Enums.Difficulty.Medium;
	/// <summary>
	/// Index into _budgets, so it stays between 0 and 2; the default 0 makes both builders start
	/// with 3500.
	/// </summary>
	private int _budgetNum;
	/// <summary>
	/// The three selectable budgets, shown by index on the budget chooser; none is 0, so the
	/// unlimited case in canBuy is never reached from here.
	/// </summary>
	private int[] _budgets = {3500, 5000, 8000};

	/// <summary>
	/// Nested class handling the building of a squad
	/// </summary>
	private class ArmyBuilder
	{
		/// <summary>
		/// The sub-unit kinds a builder offers, in carousel order; _carrouselPosition indexes this
		/// array and each type must have a constructor taking a CivilizationType, because DoGUI
		/// creates the shown unit by reflection.
		/// </summary>
		private static System.Type[] _subUnitsTypes =
		{
			typeof(Infanterie), typeof(Cavalerie), typeof(Assassin),
			typeof(Artillerie), typeof(Tir), typeof(Mythique),
			typeof(Pretre), typeof(Eclaireur),
			typeof(Special)
		};
		/// <summary>
		/// Only its Length is used: the civilization arrows cast (index ± 1) modulo 5 back to the
		/// enum, so they cycle through the enum's integer values 0 to 4.
		/// </summary>
		private static Enums.CivilizationType[] _civTypes =
		{
			Enums.CivilizationType.Rome, Enums.CivilizationType.Carthage,
			Enums.CivilizationType.Egypte, Enums.CivilizationType.Grece,
			Enums.CivilizationType.Perse
		};
		
		/// <summary>
		/// Current civilization of the squad; it selects unit costs, portraits, the banner texture
		/// by integer index, and the localized name.
		/// </summary>
		private Enums.CivilizationType _civilization;
		/// <summary>
		/// Spending limit applied by canBuy; 0 means no limit there, while SetBudget trims against
		/// it as given.
		/// </summary>
		private int _budget;
		/// <summary>
		/// The army being composed; read by MenuTraining when the battle starts, and replaced by a
		/// new empty Army whenever the civilization changes.
		/// </summary>
		public Army BuiltUnit;

		private AssetHolder _assetHolder;
		private GUISkin _skin;
		/// <summary>
		/// Index of the sub-unit type shown in the centre of the carousel, kept within 0..8 by the
		/// modular arrow steps.
		/// </summary>
		private int _carrouselPosition;
		/// <summary>
		/// True for the attacker builder; mirrors the layout (margins, frame texture, label
		/// alignment, flag side) and decides which civilization arrow is drawn.
		/// </summary>
		private bool _isLeft;

		/// <summary>
		/// Each builder keeps its own army, civilization and carousel position while sharing the
		/// skin and asset holder passed in by MenuTraining.
		/// </summary>
		internal ArmyBuilder(AssetHolder assetHolder, GUISkin skin, Enums.CivilizationType civ, int budget, bool isLeft)
		{
			_civilization = civ;
			_assetHolder = assetHolder;
			// The army starts empty, so the SetBudget call below has nothing to trim for a
			// non-negative budget.
			BuiltUnit = new Army(string.Empty, _civilization);
			_skin = skin;
			_isLeft = isLeft;
			SetBudget(budget);
		}

		/// <summary>
		/// Called when the player picks another budget; removes sub-units from the end of the army,
		/// newest first, until the total cost fits. Example: budget drops to 3500 while the army
		/// costs 4200 and its last unit costs 900; one removal leaves 3300 and the loop stops.
		/// </summary>
		public void SetBudget(int budget)
		{
			_budget = budget;
			while (getCost() > budget)
			{
				BuiltUnit.RemoveSubUnit(BuiltUnit.SubUnits[BuiltUnit.SubUnits.Count - 1]);
			}
		}

		/// <summary>
		/// Sums the cost of every sub-unit as priced for this builder's civilization, looked up by
		/// the unit's runtime type; an empty army costs 0.
		/// </summary>
		private int getCost()
		{
			int cost = 0;
			foreach (SubUnit auxSU in BuiltUnit.SubUnits)
			{
				cost += SubUnitInfo.Instance.Cost(_civilization, auxSU.GetType());
			}
			return cost;
		}


		/// <summary>
		/// A purchase needs a free slot below Unit.MAX_SUBUNITS and, unless _budget is 0, a total
		/// that stays within the budget. Example: budget 3500, current cost 3000, candidate costing
		/// 600 gives 3600 and the portrait is drawn in grayscale.
		/// </summary>
		private bool canBuy(int carrouselPosition)
		{
			return BuiltUnit.SubUnits.Count < Unit.MAX_SUBUNITS &&
				(_budget == 0 || getCost() + SubUnitInfo.Instance.Cost(_civilization, _subUnitsTypes[carrouselPosition]) <= _budget);
		}

		/// <summary>
		/// Draws the whole builder inside area and applies clicks in the same pass: civilization
		/// arrows reset the army, carousel arrows move the selection, the central portrait buys a
		/// unit, the details button opens a window, and the composition row removes units.
		/// Begin/End group calls must stay balanced, since later rectangles are relative to the
		/// open group.
		/// </summary>
		internal void DoGUI(Rect area)
		{
			// Icon size follows the screen height (4%), so labels and icons scale with resolution.
			float iconSmallSize = Screen.height * 0.04f;
			// Cost is taken once before any click of this pass, so the remaining budget shown can
			// lag one GUI event behind a purchase.
			int cost = getCost();
			
			GUI.BeginGroup(area);
			
			//Group for left / right margin
			Rect group = new Rect(_isLeft?area.width * 0.06f:0, 0, area.width * 0.94f, area.height);
			// The left builder is shifted right by 6% of its width and the right one is not,
			// leaving a margin on the outer side of each.
			GUI.BeginGroup(group);
				// Arrow button sizes come from the skin's background textures, so the carousel
				// buttons are drawn at their texture's pixel size.
				int arrowWidth = _skin.GetStyle("LeftCarrouselButton").normal.background.width;
				int arrowHeight = _skin.GetStyle("LeftCarrouselButton").normal.background.height;
				int arrowWidth2 = _skin.GetStyle("RightCarrouselButton").normal.background.width;
				int arrowHeight2 = _skin.GetStyle("RightCarrouselButton").normal.background.height;
			
				//Frame around all the UI
				Rect frameArea = _isLeft?new Rect(group.width * 0.087f, group.height * 0.194f, group.width * 0.91f, group.height * 0.76f):new Rect(0, group.height * 0.194f, group.width * 0.91f, group.height * 0.76f);

				// Distinct frame textures are used for each side so both frames face the centre.
				GUI.DrawTexture(frameArea, _isLeft?_assetHolder.CadreGauche:_assetHolder.CadreDroite);
			
			
				Rect squadInfoArea = new Rect(0, 0, group.width, group.height * 0.442f);
				//Group for squad name & flag
				GUI.BeginGroup(squadInfoArea);
					// The side label differs for the attacker and the defender; the civilization
					// name below it is looked up with the key civilization + "/Name".
					string budgetString = LocalizationManager.Instance.GetString(_isLeft?LocalizationID.TRAITEMENT_LEFT:LocalizationID.TRAITEMENT_RIGHT);
					if (_isLeft)
					{
						GUI.Label(new Rect(0, 0, squadInfoArea.width * 0.23f, iconSmallSize), LocalizationManager.Instance.GetString(LocalizationID.COST), _skin.GetStyle("StandardFontRight_D20"));
						Rect paRect = new Rect(0,  iconSmallSize * 0.9f, squadInfoArea.width * 0.23f - iconSmallSize, iconSmallSize);
						// Shows the budget still available, _budget minus the army's current cost.
						GUI.Label(paRect, (_budget - cost).ToString(), _skin.GetStyle("StandardFontRight_D20"));
						GUI.DrawTexture(new Rect(squadInfoArea.width * 0.23f - iconSmallSize, iconSmallSize, iconSmallSize, iconSmallSize), _assetHolder.IconMoney);

						GUI.Label(new Rect(squadInfoArea.width * 0.22f, squadInfoArea.height * 0.39f, squadInfoArea.width, squadInfoArea.height / 4), budgetString, _skin.GetStyle("SubTitleFont_D16"));
						GUI.Label(new Rect(squadInfoArea.width * 0.22f, squadInfoArea.height * 0.49f, squadInfoArea.width, squadInfoArea.height / 4), LocalizationManager.Instance.GetString(_civilization + "/Name"), _skin.GetStyle("MediumTitleFont_D36"));
					}
					else
					{
						GUI.Label(new Rect(squadInfoArea.width * 0.75f, 0, squadInfoArea.width * 0.25f, iconSmallSize), LocalizationManager.Instance.GetString(LocalizationID.COST), _skin.GetStyle("StandardFontRight_D20"));
						Rect paRect = new Rect(squadInfoArea.width * 0.75f,  iconSmallSize * 0.9f, squadInfoArea.width * 0.25f - iconSmallSize, iconSmallSize);
						GUI.Label(paRect, (_budget - cost).ToString(), _skin.GetStyle("StandardFontRight_D20"));
						GUI.DrawTexture( new Rect(squadInfoArea.width - iconSmallSize, iconSmallSize, iconSmallSize, iconSmallSize), _assetHolder.IconMoney);

						GUI.Label(new Rect(0, squadInfoArea.height * 0.39f, squadInfoArea.width * 0.78f, squadInfoArea.height / 4), budgetString, _skin.GetStyle("SubTitleFontRight_D16"));
						GUI.Label(new Rect(0, squadInfoArea.height * 0.49f, squadInfoArea.width * 0.78f, squadInfoArea.height / 4), LocalizationManager.Instance.GetString(_civilization + "/Name"), _skin.GetStyle("MediumTitleFontRight_D36"));
					}
					
					// Banner textures are indexed by the civilization's integer value.
					Texture flag = _assetHolder.CivBannerTex[(int)_civilization];
					// The flag fills the squad info height minus 1.4 icon sizes and keeps the
					// texture's aspect ratio. Example: a 200-pixel area with 20-pixel icons gives
					// a 172-pixel flag height and a width of 172 times the texture's width/height.
					float flagWidth = (squadInfoArea.height - 1.4f*iconSmallSize) * flag.width / flag.height;
					float flagHeight = squadInfoArea.height - 1.4f*iconSmallSize;
					// The right builder's flag is aligned to the group's right edge, mirroring the
					// left one.
					Rect flagArea = _isLeft?new Rect(0, iconSmallSize*1.4f, flagWidth, flagHeight):new Rect(group.width - flagWidth, iconSmallSize*1.4f, flagWidth, flagHeight);

					GUI.DrawTexture(flagArea, flag);
					
				GUI.EndGroup();
				
			GUI.EndGroup();
			
			//Buttons to change the civilization
			if (_isLeft)
			{
				// Drawn after its groups are closed, so it sits in the builder area's coordinates;
				// it reuses the flag rectangle only to centre itself vertically on the flag.
				if (GUI.Button(new Rect(area.width * 0.03f, flagArea.yMin + (flagArea.height - arrowHeight) / 2, arrowWidth, arrowHeight), string.Empty, _skin.GetStyle("LeftCarrouselButton")))
				{
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
					// Adding Length - 1 before the modulo keeps the value non-negative. Example:
					// from 0, (0 + 5 - 1) % 5 gives 4, wrapping to the last civilization.
					_civilization = (Enums.CivilizationType)(((int)_civilization + _civTypes.Length - 1) % _civTypes.Length);
					// The old composition is discarded because its units were created and priced
					// for the previous civilization.
					BuiltUnit = new Army(String.Empty, _civilization);
				}
			}
			else
			{
				if (GUI.Button(new Rect(area.width * 0.98f - arrowWidth2, flagArea.yMin + (flagArea.height - arrowHeight2) / 2, arrowWidth2, arrowHeight2), string.Empty, _skin.GetStyle("RightCarrouselButton")))
				{
					_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
					// The right builder only steps forward. Example: from 4, (4 + 1) % 5 gives 0.
					_civilization = (Enums.CivilizationType)(((int)_civilization + 1) % _civTypes.Length);
					BuiltUnit = new Army(String.Empty, _civilization);
				}
			}
			
			GUI.BeginGroup(group);
				// A fresh instance of the selected type for the current civilization is built on
				// every GUI call; it supplies the name, cost, stats, token and details window, and
				// is the object added to the army on purchase.
				SubUnit CarrouselSubUnit = (SubUnit) _subUnitsTypes[_carrouselPosition].GetConstructor(new Type[] {typeof(Enums.CivilizationType)}).Invoke(new object[]{_civilization});
				GUI.BeginGroup(frameArea);
				// The carousel sits in the upper middle of the frame, 70% of its width and 35% of
				// its height.
				squadInfoArea = new Rect(frameArea.width * 0.15f, frameArea.height * 0.17f, frameArea.width * 0.7f, frameArea.height * 0.35f);
				GUI.BeginGroup(squadInfoArea);
					//Two buttons to change current unit
					if (GUI.Button(new Rect(0, (squadInfoArea.height - arrowHeight) / 2, arrowWidth, arrowHeight), string.Empty, _skin.GetStyle("LeftCarrouselButton")))
					{
						_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
						// Same wrap-around as the civilization arrows, over the 9 sub-unit kinds.
						_carrouselPosition = (_carrouselPosition + _subUnitsTypes.Length - 1) % _subUnitsTypes.Length;
					}
					if (GUI.Button(new Rect(squadInfoArea.width - arrowWidth2, (squadInfoArea.height - arrowHeight) / 2, arrowWidth2, arrowHeight2), string.Empty, _skin.GetStyle("RightCarrouselButton")))
					{
						_assetHolder.audio.PlayOneShot(_assetHolder.SoundStandardPressButton, SaveManager.Instance.SoundVolume);
						_carrouselPosition = (_carrouselPosition + 1) % _subUnitsTypes.Length;
					}
		
					//Central button corresponds to the unit we can add & its name
					float SU_bgSize = squadInfoArea.height;
					// The neighbouring portraits are drawn at 75% of the central one's size and
					// tucked partly behind its edges.
					float SU_bgMiniSize = SU_bgSize * 0.75f;
					Rect SU_bg = new Rect((squadInfoArea.width - SU_bgSize) / 2, (squadInfoArea.height - SU_bgSize) / 2, SU_bgSize, SU_bgSize);
				
					// Index of the previous kind, wrapping from 0 to the last one.
					int previousIndex = _carrouselPosition == 0?_subUnitsTypes.Length-1:_carrouselPosition - 1;
					// Portraits are loaded from Resources by civilization and type name; the
					// "_grayscale" variant marks a kind that canBuy rejects.
					Texture previousPortrait = Resources.Load("SubUnits/Portraits/" + _civilization + "/" + _subUnitsTypes[previousIndex].Name + (canBuy(previousIndex)?"":"_grayscale")) as Texture;
				
					GUI.DrawTexture(new Rect(SU_bg.xMin - SU_bgMiniSize * 0.33f, (squadInfoArea.height - SU_bgMiniSize) / 2, SU_bgMiniSize, SU_bgMiniSize), previousPortrait);
				
					// Index of the next kind, wrapping from the last back to 0.
					int followingIndex = _carrouselPosition == _subUnitsTypes.Length-1?0:_carrouselPosition + 1;
					Texture followingPortrait = Resources.Load("SubUnits/Portraits/" + _civilization + "/" + _subUnitsTypes[followingIndex].Name + (canBuy(followingIndex)?"":"_grayscale")) as Texture;
				
					GUI.DrawTexture(new Rect(SU_bg.xMax - SU_bgMiniSize + SU_bgMiniSize * 0.33f, (squadInfoArea.height - SU_bgMiniSize) / 2, SU_bgMiniSize, SU_bgMiniSize), followingPortrait);
				
					// The central portrait is a clickable button only when the unit fits both the
					// slot limit and the budget; otherwise it is drawn as a grayscale texture.
					if (canBuy(_carrouselPosition))
					{
						if (GUI.Button(SU_bg, Resources.Load("SubUnits/Portraits/" + _civilization + "/" + _subUnitsTypes[_carrouselPosition].Name) as Texture))
						{
							// The reflection-built instance becomes part of the army, and the next
							// GUI call creates a new one for the carousel.
							BuiltUnit.AddSubUnit(CarrouselSubUnit);
						}
					}
					else
					{
							GUI.DrawTexture(SU_bg, Resources.Load("SubUnits/Portraits/" + _civilization + "/" + _subUnitsTypes[_carrouselPosition].Name + "_grayscale") as Texture);
					}
					// The required token icon is overlaid on the top-right third of the portrait.
					GUI.DrawTexture(new Rect(SU_bg.x + 2 * SU_bg.width / 3, SU_bg.y, SU_bg.width / 3, SU_bg.height / 3), _assetHolder.TokenTextures[(int)CarrouselSubUnit.RequiredToken]);
					
				GUI.EndGroup();
				
					//Details button
					if (GUI.Button(_isLeft?new Rect(frameArea.width * 0.15f, frameArea.height * 0.52f - iconSmallSize * 1.2f, iconSmallSize * 1.2f, iconSmallSize * 1.2f):new Rect(frameArea.width * 0.85f - iconSmallSize * 1.2f, frameArea.height * 0.52f - iconSmallSize * 1.2f, iconSmallSize * 1.2f, iconSmallSize * 1.2f), string.Empty, _skin.GetStyle("DetailsButton_D14")))
					{
						// The details window lives on its own GameObject, which is destroyed when
						// the window raises WindowClosed; while it exists, MenuTraining's OnGUI
						// disables the rest of the GUI.
						GameObject go = new GameObject();
						SubUnitWindow suWindow = go.AddComponent<SubUnitWindow>();
						suWindow.WindowClosed += delegate() {
							Destroy(go);
						};
						suWindow.SetSUToDisplay(CarrouselSubUnit);
					}
					
					//Current unit name, cost & caracteristics
					squadInfoArea = new Rect(frameArea.width * 0.15f, frameArea.height * 0.52f, frameArea.width * 0.7f, iconSmallSize * 3f);
					GUI.BeginGroup(squadInfoArea);
						
						// Name, cost and the two stats are drawn in a block three icon sizes high
						// just below the carousel.
						GUI.Label(new Rect(0, 0, squadInfoArea.width, iconSmallSize), CarrouselSubUnit.Name, _skin.GetStyle("StandardFontCentered_D18"));
						
						float width1 = iconSmallSize;
						// Icons are placed 2% of the block's height lower than the text labels,
						// which use width1 as their top.
						float height1 = width1 + squadInfoArea.height * 0.02f;
						float width2 = squadInfoArea.width * 0.25f;
						GUI.Label(new Rect(0, width1, width2, iconSmallSize), CarrouselSubUnit.Cost.ToString(), _skin.GetStyle("StandardFontRight_D20"));
						GUI.DrawTexture(new Rect(width2, height1, iconSmallSize, iconSmallSize), _assetHolder.IconMoney);
						
						float width3 = squadInfoArea.width * 0.45f;
						// The sign of the damage stat chooses the icon: a negative value is drawn
						// with IconBouclier as its absolute value, otherwise IconSoin is used.
						// Example: -3 is shown as 3 next to IconBouclier.
						float damageCaractVal = CarrouselSubUnit.GetDamagesStats().Key;
						if (damageCaractVal < 0)
						{
							damageCaractVal = -damageCaractVal;
							GUI.DrawTexture(new Rect(width3, height1, iconSmallSize, iconSmallSize), _assetHolder.IconBouclier);
						}
						else
							GUI.DrawTexture(new Rect(width3, height1, iconSmallSize, iconSmallSize), _assetHolder.IconSoin);

						GUI.Label(new Rect(width3 + iconSmallSize, width1, squadInfoArea.width / 4, iconSmallSize), damageCaractVal.ToString(), _skin.GetStyle("StandardFont_D20"));
					
						float width4 = squadInfoArea.width * 0.7f;
						GUI.DrawTexture( new Rect(width4, height1, iconSmallSize, iconSmallSize), _assetHolder.IconCoeur);
						GUI.Label(new Rect(width4 + iconSmallSize, width1, squadInfoArea.width / 4, iconSmallSize), CarrouselSubUnit.HitPoints.ToString(), _skin.GetStyle("StandardFont_D20"));
						
					GUI.EndGroup();

				//Army composition in the frame
				float armyCompHeight = frameArea.height * 0.18f;
				// The composition row is 18% of the frame's height and placed 1.6 row heights
				// above the frame's bottom.
				Rect armyCompArea = new Rect(0, frameArea.height - armyCompHeight * 1.6f, frameArea.width, armyCompHeight);
				drawUnit(armyCompArea, BuiltUnit);
				// Closes, in order, the frame group, the margin group and the builder area group
				// opened at the start.
				GUI.EndGroup();
			GUI.EndGroup();
			GUI.EndGroup();
		}

		/// <summary>
		/// Draws Unit.MAX_SUBUNITS square slots centred in area, one per possible sub-unit; filled
		/// slots are buttons that remove their unit when clicked, empty slots show the composition
		/// frame icon.
		/// </summary>
		private void drawUnit(Rect area, Unit unit)
		{
			GUI.BeginGroup(area);
			for (int i = 0; i < Unit.MAX_SUBUNITS; i++)
			{
				// Slots are as wide as the row is high and the row is centred. Example: width 400,
				// height 50 and 6 slots give a left offset of (400 - 300) / 2 = 50, so slot i
				// starts at 50 + 50i.
				Rect buttonArea = new Rect((area.width - Unit.MAX_SUBUNITS * area.height) / 2 + i * area.height, 0, area.height, area.height);
				if (i < unit.SubUnits.Count)
				{
					if (GUI.Button(buttonArea, Resources.Load("SubUnits/Portraits_thumbs/" + unit.SubUnits[i].Civilization + "/" + unit.SubUnits[i].GetType().Name) as Texture))
					{
						// Removes the unit straight from the sub-unit list, without the army's
						// RemoveSubUnit call that SetBudget uses.
						unit.SubUnits.RemoveAt(i);
					}
					else
						GUI.DrawTexture(new Rect(buttonArea.x + 2 * buttonArea.width / 3, buttonArea.y, buttonArea.width / 3, buttonArea.height / 3), _assetHolder.TokenTextures[(int)unit.SubUnits[i].RequiredToken]);
				}
				else
				{
					GUI.DrawTexture(buttonArea, _assetHolder.IconCadreComposition);
				}
			}
			GUI.EndGroup();
		}
	}

	/// <summary>
	/// When false, all six chooser options are drawn as plain textures and cannot be clicked.
	/// </summary>
	private bool _interactionEnabled = true;
	private void Start()
	{
		GeneralSkin normalizer = FindObjectOfType (typeof(GeneralSkin)) as GeneralSkin;
		// The normalized skin is the one handed to both builders, so this has to happen before
		// they are created.
		_skin = normalizer.NormalizeSkin(_skin);

		_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;		
		
		// The attacker starts as Rome on the left and the defender as Egypte on the right, both
		// with the budget at _budgetNum (3500 by default).
		_attackerBuilder = new ArmyBuilder(_assetHolder, _skin, Enums.CivilizationType.Rome, _budgets[_budgetNum], true);
		_defenderBuilder = new ArmyBuilder(_assetHolder, _skin, Enums.CivilizationType.Egypte, _budgets[_budgetNum], false);
		// A result window is added only when GameSingleton already holds a puzzle rule manager
		// when this screen starts.
		if (GameSingleton.Instance.PuzzleRuleManager != null)
		{
			gameObject.AddComponent<FightingResultWindow>();
		}
	}
	
	void OnGUI ()
	{
		GUI.skin = _skin;
		// Every control is disabled while a SubUnitWindow exists, so the details window opened by
		// a builder blocks the rest of the screen.
		GUI.enabled = FindObjectOfType(typeof(SubUnitWindow)) == null;
		
		float titleHeight = Screen.height * 0.18f;
		float titleWidth = titleHeight * _assetHolder.RightTitlePictureTex.height / _assetHolder.RightTitlePictureTex.width;
		// Both title pictures use the same texture; the negative width makes the left one's
		// rectangle extend leftwards from its x, giving the left-hand counterpart of the right
		// picture on either side of the title.
		GUI.DrawTexture(new Rect(Screen.width/2 - Screen.height * 0.22f, Screen.height * 0.036f, -titleHeight, titleWidth), _assetHolder.RightTitlePictureTex);
		GUI.DrawTexture(new Rect(Screen.width/2 + Screen.height * 0.22f, Screen.height * 0.036f, titleHeight, titleWidth), _assetHolder.RightTitlePictureTex);
		GUI.Label(new Rect(0, Screen.height * 0.05f, Screen.width, titleWidth) , LocalizationManager.Instance.GetString(LocalizationID.TRAINING), _skin.GetStyle("BigTitleFont_D56"));

		//Buttons to set difficulty
		Rect chooseRect = new Rect(0, 0, Screen.height * _assetHolder.CarrouselDifficultyChoiceTex.width * 1.17f /10 / _assetHolder.CarrouselDifficultyChoiceTex.height, Screen.height * 1.17f / 10);
		// The difficulty chooser spans from 1.35 to 0.35 chooser widths left of the screen centre,
		// and the budget chooser mirrors it from 0.35 to 1.35 widths right of centre.
		Rect difficultyChoiceArea = new Rect(Screen.width/2 - chooseRect.width * (1f + 0.35f),Screen.height * 1.46f / 10 + chooseRect.height / 3,  chooseRect.width,chooseRect.height);
		
	 	GUI.BeginGroup(difficultyChoiceArea);
		GUI.DrawTexture(chooseRect, _assetHolder.CarrouselDifficultyChoiceTex);
		GUI.Label(new Rect(0, -0.16f * chooseRect.height, chooseRect.width, chooseRect.height) , LocalizationManager.Instance.GetString(LocalizationID.DIFFICULTY), _skin.GetStyle("StandardFontCentered_D18"));
		// The difficulty label is localized with the key "AILevel/" followed by the enum's integer
		// value.
		GUI.Label(new Rect(0, 0.09f * chooseRect.height, chooseRect.width, chooseRect.height) , LocalizationManager.Instance.GetString("AILevel/" + (int)_difficulty), _skin.GetStyle("WhiteFontCentered_D16"));
		GUI.EndGroup();

		// Shared vertical centre for the difficulty buttons and the budget buttons.
		float difficultyChoiceY = difficultyChoiceArea.yMax + chooseRect.height *0.3f;
		//First button : Easy
		if (_difficulty == Enums.Difficulty.Easy || !_interactionEnabled)
		{
			// The selected option is drawn as a plain texture, so only the other two options are
			// clickable buttons.
			float buttonSize = chooseRect.height * 0.6f;
			float buttonWidth = buttonSize  * _assetHolder.CarrouselEasyButtonTex.width / _assetHolder.CarrouselEasyButtonTex.height;
			GUI.DrawTexture(new Rect(difficultyChoiceArea.xMin + buttonWidth * 0.5f, difficultyChoiceY - buttonSize / 2, buttonWidth, buttonSize), _assetHolder.CarrouselEasyButtonTex);
		}
		else
		{
			float buttonSize = chooseRect.height * 0.6f;
			float buttonWidth = buttonSize  * _assetHolder.CarrouselEasyButtonDisabledTex.width / _assetHolder.CarrouselEasyButtonDisabledTex.height;
			
			if (GUI.Button(new Rect(difficultyChoiceArea.xMin + buttonWidth * 0.5f, difficultyChoiceY - buttonSize / 2, buttonWidth, buttonSize), _assetHolder.CarrouselEasyButtonDisabledTex))
			{
				_difficulty = Enums.Difficulty.Easy;
			}
		}
		
		//Second button : Medium
		if (_difficulty == Enums.Difficulty.Medium || !_interactionEnabled)
		{
			float buttonSize = chooseRect.height * 0.6f;
			float buttonWidth = buttonSize  * _assetHolder.CarrouselMediumButtonTex.width / _assetHolder.CarrouselMediumButtonTex.height;
			// The middle option is centred horizontally within the chooser.
			GUI.DrawTexture(new Rect((difficultyChoiceArea.xMin + difficultyChoiceArea.xMax - buttonWidth) / 2, difficultyChoiceY - buttonSize / 2, buttonWidth, buttonSize), _assetHolder.CarrouselMediumButtonTex);
		}
		else
		{
			float buttonSize = chooseRect.height * 0.6f;
			float buttonWidth = buttonSize  * _assetHolder.CarrouselMediumButtonDisabledTex.width / _assetHolder.CarrouselMediumButtonDisabledTex.height;
			
			if (GUI.Button(new Rect((difficultyChoiceArea.xMin + difficultyChoiceArea.xMax - buttonWidth) / 2, difficultyChoiceY - buttonSize / 2, buttonWidth, buttonSize), _assetHolder.CarrouselMediumButtonDisabledTex))
			{
				_difficulty = Enums.Difficulty.Medium;
			}
		}
		
		//Third button : Hard
		if (_difficulty == Enums.Difficulty.Hard || !_interactionEnabled)
		{
			float buttonSize = chooseRect.height * 0.6f;
			float buttonWidth = buttonSize  * _assetHolder.CarrouselHardButtonTex.width / _assetHolder.CarrouselHardButtonTex.height;
			// The third option is inset 1.5 button widths from the chooser's right edge, mirroring
			// the first one.
			GUI.DrawTexture(new Rect(difficultyChoiceArea.xMax - buttonWidth * 1.5f, difficultyChoiceY - buttonSize / 2, buttonWidth, buttonSize), _assetHolder.CarrouselHardButtonTex);
		}
		else
		{
			float buttonSize = chooseRect.height * 0.6f;
			float buttonWidth = buttonSize  * _assetHolder.CarrouselHardButtonDisabledTex.width / _assetHolder.CarrouselHardButtonDisabledTex.height;
			
			if (GUI.Button(new Rect(difficultyChoiceArea.xMax - buttonWidth * 1.5f, difficultyChoiceY - buttonSize / 2, buttonWidth, buttonSize), _assetHolder.CarrouselHardButtonDisabledTex))
			{
				_difficulty = Enums.Difficulty.Hard;
			}
		}



		//Buttons to set budget
		difficultyChoiceArea = new Rect(Screen.width/2 + chooseRect.width * 0.35f,Screen.height * 1.46f / 10 + chooseRect.height / 3,  chooseRect.width,chooseRect.height);
		
	 	GUI.BeginGroup(difficultyChoiceArea);
		GUI.DrawTexture(chooseRect, _assetHolder.CarrouselVictoryChoiceTex);
		GUI.Label(new Rect(0, -0.16f * chooseRect.height, chooseRect.width, chooseRect.height) , LocalizationManager.Instance.GetString(LocalizationID.TRAININGBUDGET), _skin.GetStyle("StandardFontCentered_D18"));
		// Shows the selected budget amount itself rather than a localized label.
		GUI.Label(new Rect(0, 0.09f * chooseRect.height, chooseRect.width, chooseRect.height) , _budgets[_budgetNum].ToString(), _skin.GetStyle("WhiteFontCentered_D16"));

		GUI.EndGroup();
		
		//First button : Easy
		if (_budgetNum == 0 || !_interactionEnabled)
		{
			float buttonSize = chooseRect.height * 0.4f;
			float buttonWidth = buttonSize  * _assetHolder.IconMoney.width / _assetHolder.IconMoney.height;
			GUI.DrawTexture(new Rect(difficultyChoiceArea.xMin + buttonWidth * 0.5f, difficultyChoiceY - buttonSize / 2, buttonWidth, buttonSize), _assetHolder.IconMoney);
		}
		else
		{
			float buttonSize = chooseRect.height * 0.4f;
			float buttonWidth = buttonSize  * _assetHolder.IconMoneyDisabled.width / _assetHolder.IconMoneyDisabled.height;
			
			if (GUI.Button(new Rect(difficultyChoiceArea.xMin + buttonWidth * 0.5f, difficultyChoiceY - buttonSize / 2, buttonWidth, buttonSize), _assetHolder.IconMoneyDisabled))
			{
				_budgetNum = 0;
				// Both builders receive the new budget at once, trimming either army that now
				// costs too much.
				_attackerBuilder.SetBudget(_budgets[_budgetNum]);
				_defenderBuilder.SetBudget(_budgets[_budgetNum]);
				
			}
		}
		
		//Second button : Medium
		if (_budgetNum == 1 || !_interactionEnabled)
		{
			// The three budget icons use different heights (40%, 60% and 50% of the chooser
			// height), each keeping its texture's aspect ratio.
			float buttonSize = chooseRect.height * 0.6f;
			float buttonWidth = buttonSize  * _assetHolder.IconUpkeep.width / _assetHolder.IconUpkeep.height;
			GUI.DrawTexture(new Rect((difficultyChoiceArea.xMin + difficultyChoiceArea.xMax - buttonWidth) / 2, difficultyChoiceY - buttonSize / 2, buttonWidth, buttonSize), _assetHolder.IconUpkeep);
		}
		else
		{
			float buttonSize = chooseRect.height * 0.6f;
			float buttonWidth = buttonSize  * _assetHolder.IconUpkeepDisabled.width / _assetHolder.IconUpkeepDisabled.height;
			Rect buttonArea = new Rect((difficultyChoiceArea.xMin + difficultyChoiceArea.xMax - buttonWidth) / 2, difficultyChoiceY - buttonSize / 2, buttonWidth, buttonSize);
			if (GUI.Button(buttonArea, _assetHolder.IconUpkeepDisabled))
			{
				_budgetNum = 1;
				_attackerBuilder.SetBudget(_budgets[_budgetNum]);
				_defenderBuilder.SetBudget(_budgets[_budgetNum]);
			}
		}
		
		//Third button : Hard
		if (_budgetNum == 2 || !_interactionEnabled)
		{
			float buttonSize = chooseRect.height * 0.5f;
			float buttonWidth = buttonSize  * _assetHolder.MoneyLootVisualTex.width / _assetHolder.MoneyLootVisualTex.height;
			GUI.DrawTexture(new Rect(difficultyChoiceArea.xMax - buttonWidth * 1.35f, difficultyChoiceY - buttonSize / 2, buttonWidth, buttonSize), _assetHolder.MoneyLootVisualTex);
		}
		else
		{
			float buttonSize = chooseRect.height * 0.5f;
			float buttonWidth = buttonSize  * _assetHolder.MoneyLootVisualTexDisabled.width / _assetHolder.MoneyLootVisualTexDisabled.height;
			
			if (GUI.Button(new Rect(difficultyChoiceArea.xMax - buttonWidth * 1.35f, difficultyChoiceY - buttonSize / 2, buttonWidth, buttonSize), _assetHolder.MoneyLootVisualTexDisabled))
			{
				_budgetNum = 2;
				_attackerBuilder.SetBudget(_budgets[_budgetNum]);
				_defenderBuilder.SetBudget(_budgets[_budgetNum]);
			}
		}



		// Screen.height * 4 is divided by 3 in integer arithmetic before the float factor is
		// applied. Example: a height of 768 gives 1024, so each builder is 512 wide and 481.28
		// high before the 1.1 stretch.
		float armyBuilderWidth = Screen.height * 4 / 3 * 0.5f;
		float armyBuilderHeight = Screen.height * 4 / 3 * 0.47f;
		Rect armyBuilderArea = new Rect(Screen.width / 2 - armyBuilderWidth, Screen.height*0.27f, armyBuilderWidth, armyBuilderHeight * 1.1f);
		// The attacker builder is drawn just left of the screen centre and the defender builder
		// just right of it.
		_attackerBuilder.DoGUI(armyBuilderArea);
		Rect defenderBuilderArea = new Rect(Screen.width / 2, Screen.height*0.27f, armyBuilderWidth, armyBuilderHeight * 1.1f);
		_defenderBuilder.DoGUI(defenderBuilderArea);
		
		
		float buttonRatio = (float)_skin.GetStyle("PlayButton_D28").normal.background.width / _skin.GetStyle("PlayButton_D28").normal.background.height;
		// Integer division, so the play button's width is a whole number of pixels; its height
		// follows the skin background's aspect ratio.
		float buttonHeight = Screen.height / 5;
		// The button is evaluated first, so it is always drawn; a click is ignored unless both
		// armies contain at least one sub-unit.
		if (GUI.Button(new Rect((Screen.width  -  buttonHeight) / 2, Screen.height * 0.35f , buttonHeight, (buttonHeight/ buttonRatio)), LocalizationManager.Instance.GetString(LocalizationID.BATTLE), _skin.GetStyle("PlayButton_D28")) && _attackerBuilder.BuiltUnit.SubUnits.Count > 0 && _defenderBuilder.BuiltUnit.SubUnits.Count > 0)
		{
			MusicPlayer _musicPlayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
			_musicPlayer.StopPlaying();
			
			// Hands over the difficulty and both built armies, the attacker first.
			GameSingleton.Instance.InitPuzzleFight(_difficulty, _attackerBuilder.BuiltUnit, false, _defenderBuilder.BuiltUnit, true, -1, 0, 0);
			// The handler is attached to the rule manager GameSingleton holds after
			// InitPuzzleFight; it records the final score under the profile name, the attacker's
			// civilization and the difficulty.
			GameSingleton.Instance.PuzzleRuleManager.PuzzleFinished += delegate() {
				int finalScore = GameSingleton.Instance.PuzzleRuleManager.Result.Score;
				bool addedToScores = SaveManager.Instance.HighScores.AddEntry(SaveManager.Instance.GetProfileName(),
					_attackerBuilder.BuiltUnit.Civilization, _difficulty, finalScore);
				// Global save data is written only when the high-score table accepted the entry.
				if (addedToScores)
				{
					SaveManager.Instance.SaveGlobal();
				}
				Debug.Log("Score is " + finalScore + " (" + (addedToScores ? "" : "not ") + "added)");
			};
			Application.LoadLevel("PuzzleGame");
		}

		// The return button's height scales its skin texture from a 768-pixel reference height, in
		// integer arithmetic, and its width keeps the texture's aspect ratio.
		float returnHeight = _skin.GetStyle("ReturnButton_D36").normal.background.height * Screen.height / 768;
		float returnWidth = _skin.GetStyle("ReturnButton_D36").normal.background.width * returnHeight / _skin.GetStyle("ReturnButton_D36").normal.background.height;
		// Its x is the left edge of a centred 4:3 region of the screen.
		Rect groupRect = new Rect((Screen.width - Screen.height * 4 / 3)/2, Screen.height - returnWidth, returnWidth, returnHeight);
		if(GUI.Button(groupRect, string.Empty, _skin.GetStyle("ReturnButton_D36")))
		{
			// GameSingleton is reset before returning to the main menu.
			GameSingleton.Instance.Reset();
			GameSingleton.Instance.GotoMainMenu();
		}
		
	}
}
