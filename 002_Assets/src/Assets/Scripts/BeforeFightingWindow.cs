/*
 * Shows the pre-battle window when a hostile encounter starts. It draws the opponent's army
 * picture, a localized description of the fight and a row of retreat, attack and auto-resolve
 * buttons. SetFightParameters must run first: it stores both units and both regions and sends the
 * scenario an encounter event. Until then the draw step renders nothing, because both units are
 * null. On each GUI pass the window chooses the opponent and the text, and enables buttons
 * according to the scenario restrictors. Each button then hands the fight to the board rules, to
 * GameSingleton or to FightAutoResolver, and removes the window.
 */
using UnityEngine;
using System;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
using PRIREREN.Scenarii;
using Scenarii = PRIREREN.Scenarii;

public class BeforeFightingWindow : PRIRERENWindow
{
	/// <summary>
	/// Chosen once per window instance, so every repaint appends the same suffix to the
	/// localization keys and the text does not flicker between variants.
	/// </summary>
	private int _randomText = RandomGenerator.Instance.Next(3);
	public delegate void FightAutoSolvedHandler();
	/// <summary>
	/// Raised only by the auto-resolve button, after the resolver has run and the window has been
	/// closed.
	/// </summary>
	public event FightAutoSolvedHandler FightAutoSolved;
	private Unit _attacker;
	private Unit _defender;
	private int _defenderRegion;
	private int _attackerRegion;

	public BeforeFightingWindow() { }

	private void Start()
	{
		_skin = _assetHolder.BeforeFightingWindowSkin;
		_width = _skin.window.normal.background.width;
		_height = _skin.window.normal.background.height;
		// The window is centered once at Start, so it stays put if the screen is resized later.
		_top = (Screen.height - _height) / 2;
		_left = (Screen.width - _width) / 2;
		allowDisplay();
	}

	public override void DrawPRIRERENWindow()
	{
		GUI.skin = _skin;
		GUILayout.BeginArea(new Rect(_left, _top, _width, _height), _skin.window);
		beforeFightingWindowDisplay(0);
		GUILayout.EndArea();
	}

	public void SetFightParameters(Unit attacker, Unit defender, int defenderRegion, int attackerRegion)
	{
		_attacker = attacker;
		_defender = defender;
		_defenderRegion = defenderRegion;
		_attackerRegion = attackerRegion;

		// The event carries only the defender's region, which is where the encounter is reported
		// to the scenario.
		ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new HostileEncounteringAtRegionEvent(_defenderRegion));
	}

	private void beforeFightingWindowDisplay(int id)
	{
		if(_attacker!=null && _defender!=null)
		{
			// The player counts as the attacker only when the current player is human and owns the
			// attacking unit's civilization.
			bool isPlayerAttacker = (!(_boardRulesManager.GetCurrentPlayer().CPUDriven) && (_attacker.Civilization==_boardRulesManager.GetCurrentPlayer().Civilization));
			bool isOpponentIsHuman = !(_boardRulesManager.BoardState.IsCPUDrivenCivilization(_defender.Civilization));

			// The enemy composition is revealed if the human attacker has an Eclaireur sub-unit,
			// or if the defender is human-controlled and has one.
			bool isAttackerUnitKnownFromDefender = (isPlayerAttacker && (_attacker.SubUnits.FindAll(x => x is Eclaireur).Count != 0)) || ((isOpponentIsHuman) && (_defender.SubUnits.FindAll(x => x is Eclaireur).Count != 0));

			Unit opponentUnit = isPlayerAttacker?((_attacker.Civilization==_boardRulesManager.GetCurrentPlayer().Civilization)?_defender:_attacker):(isOpponentIsHuman?_attacker:null);

			// Reached when neither side is judged human, since no one would be looking at the
			// window.
			if(opponentUnit==null)
				throw new System.Exception("[BeforeFightingWindow] no human is playing during this fight and you want despite display a window!");

			Texture texture = null;
			BoardRulesManager manager = GameSingleton.Instance.BoardRulesManager;
			// A Barbare defender standing in a southern barbarian region uses the "_south" army
			// art; every other case loads the plain "_army" texture.
			if(opponentUnit == _defender && opponentUnit.Civilization == CivilizationType.Barbare && manager != null && MapInfo.Instance.IsSouthernBarbarianRegion(manager.GetRegionForUnit(opponentUnit)))
				texture = Resources.Load("Windows/BeforeFightingWindow/" + opponentUnit.Civilization + "_army_south") as Texture;
			else
				texture = Resources.Load("Windows/BeforeFightingWindow/" + opponentUnit.Civilization + "_army") as Texture;
			 
			// The picture is 53/192 of the window height, and its width keeps the texture's aspect
			// ratio. For example, height 384 gives 106, and a 200x100 texture then gets width 212.
			int textureH = Convert.ToInt32((_height*53)/192);
			int textureW = textureH*texture.width/texture.height;
			GUI.DrawTexture(new Rect((_width-textureW)/2, _height*18/192, textureW, textureH), texture);
			GUI.Label(new Rect(_width/12, (_height*11)/30, (_width*10)/12, _height/8), LocalizationManager.Instance.GetString(LocalizationID.HostileEncounter), _skin.GetStyle("Title"));

			string description = string.Empty;

			if(isPlayerAttacker)
			{
				string regionName = MapInfo.Instance.GetRegionName(_defenderRegion);
				string opponentName = _defender.Civilization.ToString();
				string cityName = string.Empty;
				string cityDefenceLevel = string.Empty;
				
				// The city text is used only for a built city (Level above 0). The defense level
				// is shown as ten times its value, so DefenseLevel 3 becomes "30%".
				if(MapInfo.Instance.IsCitySite(_defenderRegion) && _boardRulesManager.BoardState.CityForRegion(_defenderRegion).Level > 0)
				{
					cityName = MapInfo.Instance.GetCityName(_defenderRegion);
					cityDefenceLevel = ((_boardRulesManager.BoardState.CityForRegion(_defenderRegion).DefenseLevel)*10).ToString() + "%";
					description = LocalizationManager.Instance.GetString("AttackDescription/City" + _randomText,opponentName, regionName, cityName, cityDefenceLevel);
				}
				else if(MapInfo.Instance.IsSea(_defenderRegion))
				{
					// The naval and field variants still pass the empty city name and defense
					// strings, so every key gets the same four format arguments.
					description = LocalizationManager.Instance.GetString("AttackDescription/Naval" + _randomText, opponentName, regionName, cityName, cityDefenceLevel);
				}
				else if(_defender.Civilization == CivilizationType.Barbare)
				{
					if(!isAttackerUnitKnownFromDefender)
						description = LocalizationManager.Instance.GetString("AttackDescription/BarbarianBlind" + _randomText, opponentName, regionName, cityName, cityDefenceLevel);
					else
						description = LocalizationManager.Instance.GetString("AttackDescription/BarbarianScout" + _randomText, opponentName, regionName, cityName, cityDefenceLevel);
				}
				else
				{
					if(!isAttackerUnitKnownFromDefender)
						description = LocalizationManager.Instance.GetString("AttackDescription/Blind" + _randomText, opponentName, regionName, cityName, cityDefenceLevel);
					else
						description = LocalizationManager.Instance.GetString("AttackDescription/Scout" + _randomText, opponentName, regionName, cityName, cityDefenceLevel);
				}
			}
			else
				description = LocalizationManager.Instance.GetString("DefenseDescription/Default" + _randomText);
			// Defenders always get the default defense text, with no region or opponent details.
			GUI.Label(new Rect(_width/12, (_height*12)/30 + _height/12, (_width*10)/12, _height/5), description);

			int unitWidth = Convert.ToInt32((_width*4)/5);
			GUI.BeginGroup(new Rect(_width/12, (_height*21)/32, unitWidth, _height/4));
				// Each portrait cell is one sixth of the window width, so cells are laid out side
				// by side inside the group.
				int cellSize = Convert.ToInt32(_width/6);
				for(int i = 0 ; i < opponentUnit.SubUnits.Count ; i++)
				{
					// The unknown-unit placeholder is indexed by the civilization's enum value. It
					// is replaced by the real portrait only when scouting reveals the units.
					Texture unitTex = _assetHolder.UnknowUnitTex[(int)(opponentUnit.Civilization)];
					if (isAttackerUnitKnownFromDefender)
					{
						if(opponentUnit.Civilization == CivilizationType.Barbare)
						{
							if(MapInfo.Instance.IsSouthernBarbarianRegion(_defenderRegion))
								unitTex = Resources.Load("SubUnits/Portraits_thumbs/" + opponentUnit.Civilization + "/" + opponentUnit.SubUnits[i].GetType().Name + "_south") as Texture;
							else
								unitTex = Resources.Load("SubUnits/Portraits_thumbs/" + opponentUnit.Civilization + "/" + opponentUnit.SubUnits[i].GetType().Name) as Texture;
						}
						else
							unitTex = Resources.Load("SubUnits/Portraits_thumbs/" + opponentUnit.Civilization + "/" + opponentUnit.SubUnits[i].GetType().Name) as Texture;
					}
					GUI.Label(new Rect(cellSize*i + (_width - 5*cellSize)*0, 0, cellSize, cellSize), unitTex);
				}
			GUI.EndGroup();
			
			// The three buttons sit in a strip covering the bottom 3/16 of the window, aligned to
			// its lower edge.
			int bounds = Convert.ToInt32((_height*3)/16);
			GUI.BeginGroup(new Rect(0, _height - bounds, _width, bounds));
			// bouton retraite
			float escapeButtonScale = 2.3f;
			// These button sizes are inversely proportional to the window width, so a wider skin
			// background gives smaller buttons.
			int escapeButtonWidth = Convert.ToInt32(84681/(_width*escapeButtonScale));
			int escapeButtonHeight = Convert.ToInt32(64893/(_width*escapeButtonScale));
			// Retreat is offered only to a human attacker whose scenario allows it; otherwise a
			// disabled image takes its place.
			if(isPlayerAttacker && ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new FightingRetreatEvent(), false))
			{
				if(GUI.Button(new Rect(_width * 1 / 12, bounds - escapeButtonHeight, escapeButtonWidth, escapeButtonHeight), string.Empty, _skin.GetStyle("EscapeButton")))
				{
					_boardRulesManager.EscapeFight(_attacker, _defender, _attackerRegion);
					// The component is destroyed right after handing off, so it cannot fire a
					// second action on a later pass.
					Destroy(this);
				}
			}
			else
				GUI.Label(new Rect(_width * 1 / 12, bounds - escapeButtonHeight, escapeButtonWidth, escapeButtonHeight), string.Empty, _skin.GetStyle("EscapeButtonDisabled"));
			// bouton attaque
			float attackButtonScale = 2.6f;
			int attackButtonWidth = Convert.ToInt32(99225/(_width*attackButtonScale));
			int attackButtonHeight = Convert.ToInt32(75600/(_width*attackButtonScale));
			if(GUI.Button(new Rect(_width * 8 / 24, bounds - attackButtonHeight, attackButtonWidth, attackButtonHeight), string.Empty, _skin.GetStyle("AttackButton")))
			{
				GameSingleton.Instance.StartFight(_boardRulesManager.Difficulty, _attacker, _defender, _attackerRegion);
				Destroy(this);
			}
			// bouton auto
			float autoButtonScale = 1.75f;
			int autoButtonWidth = Convert.ToInt32(57600/(_width*autoButtonScale));
			int autoButtonHeight = Convert.ToInt32(53520/(_width*autoButtonScale));
			Rect autoButtonRect = new Rect(_width * 7 / 12, bounds - autoButtonHeight, autoButtonWidth, autoButtonHeight); 
			// Auto-resolve is shown for attackers and defenders alike, as long as the scenario
			// permits it.
			if(ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new FightingAutoResolverEvent(), false))
			{
				if(GUI.Button(autoButtonRect, string.Empty, _skin.GetStyle("AutoButton")))
				{
					GameSingleton.Instance.InitFight(_boardRulesManager.Difficulty, _attacker , _defender, _attackerRegion);
					// The resolver is given the defender when the current player is CPU-driven,
					// and the attacker otherwise.
					new FightAutoResolver(GameSingleton.Instance.PuzzleRuleManager, _boardRulesManager.GetCurrentPlayer().CPUDriven ? _defender : _attacker);
					// The window closes before the event fires, so listeners see it already gone.
					closeWindow();
					FightAutoSolved();
				}
			}
			else
				GUI.DrawTexture(autoButtonRect, _assetHolder.AutoButtonDisabledTex);
			GUI.EndGroup();
		}
	}
}
