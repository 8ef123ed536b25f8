/*
 * Provides a setup screen that builds an attacker army and a defender army from sub-unit types,
 * runs a puzzle fight between them, and edits and saves per-civilization sub-unit stats. Awake
 * resets the game singleton, loads each civilization's tab-separated definition file into
 * SubUnitInfo and creates the two ArmyBuilder instances. Each OnGUI pass, while no fight is
 * running, draws both builders side by side, then the battle options and the Fight button. Fight
 * hands both units to GameSingleton, adds the PuzzleGame scene and hides this screen; when the
 * puzzle finishes, the current level is reloaded, which runs Awake again and starts over.
 */
using UnityEngine;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Globalization;
using System.IO;
using PRIREREN.Effects;

public class UnitTweakerManager : PuzzleGameManager {

    /// <summary>
    /// Indexed by the civilization's integer value, so it needs an entry for each value reachable
    /// between Rome and Perse.
    /// </summary>
    public Texture[] BannerTextures;
    public GameObject GridPrefab;

    private ArmyBuilder _attackerBuilder;
    private bool _attackerIsCPU;

    private ArmyBuilder _defenderBuilder;
    private Difficulty _difficulty = Difficulty.Medium;
    private bool _defenderIsCPU = true;

    private bool _navalBattle;
    private bool _cityBattle;
    private string _defenseBonusText = "0";
    private Color _defenseBonusTextColor = Color.black;

    /// <summary>
    /// Set once Fight is pressed and never cleared here; the level reload on puzzle end recreates
    /// this component with it false.
    /// </summary>
    private bool _inGame;

    /// <summary>
    /// Holds one side's army and draws its editor: the civilization picker, the buttons that add
    /// sub-units, the list of added sub-units, and an optional stat editor for one sub-unit type
    /// that can save to the civilization's definition file.
    /// </summary>
    class ArmyBuilder {
        private Unit _unit;

        private UnitTweakerManager _trainingGameManager;

        public Unit Unit { get { return _unit; } }

        public ArmyBuilder(UnitTweakerManager trainingGameManager, string name) {
            _trainingGameManager = trainingGameManager;
            _unit = new Army(name, CivilizationType.Rome);
        }

        /// <summary>
        /// Rebuilds the army for another civilization by creating a fresh instance of each current
        /// sub-unit's type through its public constructor taking a CivilizationType. Sub-unit types
        /// without that constructor make GetConstructor return null, and Invoke then throws.
        /// </summary>
        private void refreshUnit(CivilizationType civilization) {
            Unit newUnit = new Army(_unit.Label, civilization);
            foreach (SubUnit subUnit in _unit.SubUnits) {
                newUnit.AddSubUnit((SubUnit)subUnit.GetType().GetConstructor(new Type[] { typeof(CivilizationType) }).Invoke(new object[] { newUnit.Civilization}));
            }
            _unit = newUnit;
        }

        /// <summary>
        /// Sub-unit type whose stats are open in the editor, or null when the editor is closed; the
        /// four fields below hold the editor's text, seeded when it opens and after each save.
        /// </summary>
        private Type _editType = null;
        private string _editHP;
        private string _editPP;
        private IList<string> _editHealthVariationValue;

        /// <summary>
        /// Uses GUILayout immediate mode and is called every OnGUI pass, so button clicks act on
        /// the frame they are reported and the editor text persists only through these fields.
        /// </summary>
        public void DoGUI(ref bool isCPU) {

            GUI.skin = null;
            // Setting the skin to null selects Unity's default skin; the label alignment change is
            // made on that shared style, so it carries into later GUI calls until changed again.
            GUI.skin.GetStyle("Label").alignment = TextAnchor.MiddleCenter;
            GUILayout.BeginVertical(GUILayout.Width(500));

            GUILayout.BeginHorizontal(GUILayout.Width(500));
                    GUILayout.FlexibleSpace();
                    GUILayout.BeginVertical();
                    GUILayout.FlexibleSpace();
                    // Civilization changes by enum arithmetic, so the arrows rely on Rome and
                    // Perse being the lowest and highest values and on the values between them
                    // being contiguous.
                    GUI.enabled = _unit.Civilization > CivilizationType.Rome;
                    if (GUILayout.Button("<")) {
                        refreshUnit(_unit.Civilization - 1);
                    }
                    GUI.enabled = true;
                    GUILayout.FlexibleSpace();
                    GUILayout.EndVertical();
                    GUILayout.BeginVertical();
                        GUILayout.Label(_trainingGameManager.BannerTextures[(int)_unit.Civilization], GUILayout.Width(100), GUILayout.Height(100));
                        GUILayout.Label(_unit.Civilization.ToString());
                    isCPU = GUILayout.Toggle(isCPU, "CPU");
                    GUILayout.EndVertical();
                    GUILayout.BeginVertical();
                    GUILayout.FlexibleSpace();
                    GUI.enabled = _unit.Civilization < CivilizationType.Perse;
                    if (GUILayout.Button(">")) {
                        refreshUnit(_unit.Civilization + 1);
                    }
                    GUI.enabled = true;
                    GUILayout.FlexibleSpace();
                    GUILayout.EndVertical();
                    GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal();
            GUILayout.BeginVertical(GUILayout.Width(100));
                // Adding is disabled once the army holds Unit.MAX_SUBUNITS; it is set again inside
                // the loop because the "..." button below changes GUI.enabled for each row.
                GUI.enabled = _unit.SubUnits.Count < Unit.MAX_SUBUNITS;
                foreach (Type subUnitType in _subUnitsTypes) {
                    GUILayout.BeginHorizontal();
                    GUI.enabled = _unit.SubUnits.Count < Unit.MAX_SUBUNITS;
                    if (GUILayout.Button(subUnitType.Name)) {
                         _unit.AddSubUnit((SubUnit)subUnitType.GetConstructor(new Type[] { typeof(CivilizationType) }).Invoke(new object[] { _unit.Civilization}));
                    }
                    // Only one type can be edited at a time, so "..." buttons stay disabled until
                    // Close clears _editType.
                    GUI.enabled = _editType == null;
                    if (GUILayout.Button("...", GUILayout.Width(30))) {
                        _editType = subUnitType;
                        _editHP = SubUnitInfo.Instance.MaxHitPoints(_unit.Civilization, _editType).ToString();
                        _editPP = SubUnitInfo.Instance.MaxPowerPoints(_unit.Civilization, _editType).ToString();
                        _editHealthVariationValue = new List<string>();
                        foreach (Effect effect in SubUnitInfo.Instance.StrikeEffects(_unit.Civilization, _editType)) {
                            if (effect is HealthVariationEffect) {
                                // The "+#;-#" format gives 12 as "+12" and -5 as "-5"; zero uses
                                // the first section and becomes "+", which later fails to parse
                                // and falls back to the stored value.
                                _editHealthVariationValue.Add((effect as HealthVariationEffect).HealthVariationValue.ToString("+#;-#"));
                            }
                        }
                    }
                    GUI.enabled = true;
                    GUILayout.EndHorizontal();
                }
                GUI.enabled = true;
            GUILayout.EndVertical();
            GUILayout.FlexibleSpace();
            GUILayout.BeginVertical();
                // Clicked rows are collected and removed after the loop so the sub-unit collection
                // is not changed while it is being enumerated.
                IList<SubUnit> subUnitsToRemove = new List<SubUnit>(); 
                GUI.skin.GetStyle("Label").alignment = TextAnchor.MiddleLeft;
                foreach (SubUnit subUnit in _unit.SubUnits) {
                    GUILayout.BeginHorizontal(GUILayout.Width(350));
                    if (GUILayout.Button(subUnit.GetType().Name + " (" + subUnit.Name + ")", GUILayout.Width(200))) {
                        subUnitsToRemove.Add(subUnit);
                    }
                    GUILayout.Label(subUnit.HitPoints.ToString() + " / " + subUnit.MaxHitPoints.ToString());
                    GUILayout.EndHorizontal();
                }
                foreach (SubUnit subUnit in subUnitsToRemove) {
                    _unit.RemoveSubUnit(subUnit);
                }
            GUILayout.EndVertical();
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            if (_editType != null) {
                GUILayout.BeginVertical(GUILayout.Height(240), GUILayout.Width(300));
                
                GUILayout.BeginHorizontal();
                GUILayout.Label(SubUnitInfo.Instance.Name(_unit.Civilization, _editType) + " (" + _unit.Civilization.ToString() + ")");
                GUILayout.EndHorizontal();

                GUILayout.BeginHorizontal();
                    GUILayout.Label("Max HP");
                    // Starts from the stored value and replaces it only when the text parses;
                    // empty or non-numeric text throws FormatException and keeps the stored value,
                    // while an out-of-range number throws OverflowException, which is not caught
                    // here.
                    int maxHitPoints = SubUnitInfo.Instance.MaxHitPoints(_unit.Civilization, _editType);
                    _editHP = GUILayout.TextField(_editHP, GUILayout.Width(50));
                    try {
                        maxHitPoints = Int32.Parse(_editHP);
                    } catch (FormatException) { }
                    GUILayout.Label("Max power");
                    int maxPowerPoints = SubUnitInfo.Instance.MaxPowerPoints(_unit.Civilization, _editType);
                    _editPP = GUILayout.TextField(_editPP, GUILayout.Width(50));
                    try {
                        maxPowerPoints = Int32.Parse(_editPP);
                    } catch (FormatException) { }
                GUILayout.EndHorizontal();

                int editIndex = 0;
                // One slot per health-variation effect, in StrikeEffects order, matching the text
                // list built when the editor opened; each pass refills it from the stored value,
                // then overrides it with the parsed text.
                float[] weight = new float[(_editHealthVariationValue).Count];
                foreach (Effect effect in SubUnitInfo.Instance.StrikeEffects(_unit.Civilization, _editType)) {
                    GUILayout.BeginHorizontal();
                    if (effect is HealthVariationEffect) {
                        HealthVariationEffect healthVariationEffect = effect as HealthVariationEffect;
                        weight[editIndex] = healthVariationEffect.HealthVariationValue;
                        _editHealthVariationValue[editIndex] = GUILayout.TextField(_editHealthVariationValue[editIndex], GUILayout.Width(50));
                        try {
                            weight[editIndex] = Int32.Parse(_editHealthVariationValue[editIndex]);
                        } catch (FormatException) { }
                        editIndex++;
                        foreach (UnitSelector selector in effect.UnitSelectors) {
                            if (selector is LineNumberSelector) {
                                LineNumberSelector lineNumberSelector = selector as LineNumberSelector;
                                GUILayout.Label(" HP on line " + lineNumberSelector.Line);
                            } else if (selector is WeakestSubUnitSelector) {
                                GUILayout.Label(" HP on weakest enemy");
                            } else {
                                GUILayout.Label("? Unknown selector ?");
                            }
                        }
                    } else {
                        GUILayout.Label("? Unknown effect ?");
                    }
                    GUILayout.EndHorizontal();
                }
                GUILayout.FlexibleSpace();
                GUILayout.BeginHorizontal();
                // Writes one tab-separated row per entry of _subUnitsTypes to "<Civilization>.txt"
                // in the working directory: name, movement, HP, power, cost, upkeep, desertion,
                // total strike, six percentages and, for some types, four bonuses. Only the edited
                // type takes the values typed in; all others are copied from SubUnitInfo.
                if (GUILayout.Button("Save")) {
                    using (TextWriter tw = new StreamWriter(_unit.Civilization + ".txt")) {
                        foreach (Type subUnitType in _subUnitsTypes) {
                            tw.Write(subUnitType.Name +
                                '\t' + SubUnitInfo.Instance.MaxMovementPoints(_unit.Civilization, subUnitType) +
                                '\t' + (subUnitType == _editType ? maxHitPoints : SubUnitInfo.Instance.MaxHitPoints(_unit.Civilization, subUnitType)) +
                                '\t' + (subUnitType == _editType ? maxPowerPoints : SubUnitInfo.Instance.MaxPowerPoints(_unit.Civilization, subUnitType)) +
                                '\t' + SubUnitInfo.Instance.Cost(_unit.Civilization, subUnitType) +
                                '\t' + SubUnitInfo.Instance.Upkeep(_unit.Civilization, subUnitType) +
                                '\t' + SubUnitInfo.Instance.Desertion(_unit.Civilization, subUnitType));
                            editIndex = 0;
                            // Total strike is the sum of the type's health-variation values, using
                            // the edited weights for the edited type; editIndex walks the weights
                            // in the same effect order as the editor.
                            float total = 0;
                            foreach (Effect effect in SubUnitInfo.Instance.StrikeEffects(_unit.Civilization, subUnitType)) {
                                if (effect is HealthVariationEffect) {
                                    total += (subUnitType == _editType ? weight[editIndex++] : (effect as HealthVariationEffect).HealthVariationValue);
                                }
                            }
                            
                            float[] percent = new float[6];
                            editIndex = 0;
                            foreach (Effect effect in SubUnitInfo.Instance.StrikeEffects(_unit.Civilization, subUnitType)) {
                                if (effect is HealthVariationEffect) {
                                    foreach (UnitSelector selector in effect.UnitSelectors) {
                                        if (selector is LineNumberSelector) {
                                            percent[(selector as LineNumberSelector).Line] = (subUnitType == _editType ? weight[editIndex] : (effect as HealthVariationEffect).HealthVariationValue) * 100f / total;
                                        } else if (selector is WeakestSubUnitSelector) {
                                            percent[5] = (subUnitType == _editType ? weight[editIndex] : (effect as HealthVariationEffect).HealthVariationValue) * 100f / total;
                                        } else {
                                            // An unknown selector or effect type throws out of
                                            // OnGUI; the using block still disposes the writer, so
                                            // rows already written stay in the file.
                                            throw new SystemException("LineSelector not implemented");
                                        }
                                    }
                                    editIndex++;
                                } else {
                                    throw new SystemException("Effect not implemented");
                                }
                            }
                            tw.Write("\t" + (int)total);
                            editIndex = 0;
                            while (editIndex < 6) {
                                tw.Write("\t" + (int)percent[editIndex]);
                                editIndex++;
                            }
                            // Bonus columns are written only for types whose direct base type is
                            // General, or for Hero; types deriving from General0 or other
                            // subclasses get none.
                            if (subUnitType.BaseType == typeof(General) || subUnitType == typeof(Hero)) {
                                if (subUnitType != typeof(Monster)) {
                                    tw.Write("\t" + SubUnitInfo.Instance.StrikeBonus(_unit.Civilization, subUnitType));
                                    // The en-US number format makes the decimal separator a period
                                    // whatever the machine's locale, unlike the other columns,
                                    // which use default formatting.
                                    tw.Write("\t" + SubUnitInfo.Instance.DefenseBonus(_unit.Civilization, subUnitType).ToString((new CultureInfo("en-US")).NumberFormat));
                                    tw.Write("\t" + SubUnitInfo.Instance.PowerBonus(_unit.Civilization, subUnitType));
                                    tw.Write("\t" + SubUnitInfo.Instance.MovementBonus(_unit.Civilization, subUnitType));
                                }
                            }
                            tw.WriteLine();
                        }
                    }
                    // Reloads the file just written so SubUnitInfo holds the saved values, then
                    // reseeds the editor text from them, so unparsed entries show the values that
                    // were stored.
                    loadLocalUnitDefinition(_unit.Civilization);
                    _editHP = SubUnitInfo.Instance.MaxHitPoints(_unit.Civilization, _editType).ToString();
                    _editPP = SubUnitInfo.Instance.MaxPowerPoints(_unit.Civilization, _editType).ToString();
                    editIndex = 0;
                    foreach (Effect effect in SubUnitInfo.Instance.StrikeEffects(_unit.Civilization, _editType)) {
                        if (effect is HealthVariationEffect) {
                            _editHealthVariationValue[editIndex++] = (effect as HealthVariationEffect).HealthVariationValue.ToString("+#;-#");
                        }
                    }
                }
                if (GUILayout.Button("Close")) {
                    _editType = null;
                }
                GUILayout.EndHorizontal();
                GUILayout.EndVertical();
            } else {
                // Reserves the same 240-pixel height as the open editor so both builders keep the
                // same layout whether or not an editor is open.
                GUILayout.Space(240);
            }
            GUILayout.EndVertical();
      
        }
    }
 
    /// <summary>
    /// Order sets both the order of the add buttons and the row order of saved files; each type
    /// needs a public constructor taking a CivilizationType.
    /// </summary>
    private static Type[] _subUnitsTypes = new Type[] { typeof(Infanterie), typeof(Cavalerie), typeof(Assassin), typeof(Artillerie), typeof(Tir), typeof(Mythique), typeof(Pretre), typeof(Eclaireur), typeof(Special), typeof(General), typeof(General0), typeof(General1), typeof(General2), typeof(General3), typeof(General4), typeof(Hero) };
    private static CivilizationType[] _civilizationTypes = new CivilizationType[] { CivilizationType.Rome, CivilizationType.Carthage, CivilizationType.Egypte, CivilizationType.Grece, CivilizationType.Perse };

    /// <summary>
    /// Loads the file written by Save into SubUnitInfo; a missing file is only logged, leaving that
    /// civilization's definitions as they were, while other I/O exceptions propagate.
    /// </summary>
    private static void loadLocalUnitDefinition(CivilizationType civilization) {
        try {
            using (TextReader tr = new StreamReader(civilization.ToString() + ".txt")) {
                SubUnitInfo.Instance.LoadCSV(civilization, tr.ReadToEnd());
            }
        } catch (FileNotFoundException) {
            Debug.Log("Local definition file not found for " + civilization);
        }
    }
    /// <summary>
    /// Resets and localizes the singleton before loading the definitions, and creates both builders
    /// after them; each builder starts as an empty Rome army.
    /// </summary>
    private void Awake() {

        GameSingleton.Instance.Reset();
        GameSingleton.Instance.SetLocale(GameSingleton.Instance.GetDefaultLocale());

        foreach (CivilizationType civilization in _civilizationTypes) {
            loadLocalUnitDefinition(civilization);
        }
        gameObject.AddComponent<AudioSource>();

        _attackerBuilder = new ArmyBuilder(this, "Attacker");
        _defenderBuilder = new ArmyBuilder(this, "Defender");
    }

    private void OnGUI() {

        if (!_inGame) {
        
            GUILayout.BeginHorizontal();
            _attackerBuilder.DoGUI(ref _attackerIsCPU);
            _defenderBuilder.DoGUI(ref _defenderIsCPU);
            GUILayout.EndHorizontal();

            // Stays -1 unless a city battle has a bonus that parses and lies in 0 to 99; parsing
            // rewrites the text in normal form, so "007" becomes "7". Outside a city battle -1
            // reaches InitPuzzleFight as -0.01.
            int defenseBonus = -1;
            if (_cityBattle) {
                try {
                    defenseBonus = Int32.Parse(_defenseBonusText);
                    _defenseBonusTextColor = Color.white;
                    _defenseBonusText = defenseBonus.ToString();
                } catch (FormatException) {
                    _defenseBonusTextColor = Color.red;
                }
                if (defenseBonus < 0 || defenseBonus >= 100) {
                    defenseBonus = -1;
                    _defenseBonusTextColor = Color.red;
                }
            }
            GUILayout.BeginVertical();
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            // Each toggle is disabled while the other is on, so city and naval battles cannot both
            // be selected.
            GUI.enabled = !_navalBattle;
            _cityBattle = GUILayout.Toggle(_cityBattle, "City battle");
            GUI.enabled = !_cityBattle;
            _navalBattle = GUILayout.Toggle(_navalBattle, "Naval battle");
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUI.enabled = _cityBattle;
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            if (_cityBattle) {
                // Colors are set on the shared skin's text-field styles and persist after this
                // block, turning red for text that fails to parse or is out of range.
                GUI.skin.textField.normal.textColor = _defenseBonusTextColor;
                GUI.skin.textField.focused.textColor = _defenseBonusTextColor;
                GUI.skin.textField.hover.textColor = _defenseBonusTextColor;
            }
            GUILayout.Label("Defense bonus (%)");
            _defenseBonusText = GUILayout.TextField(_defenseBonusText, GUILayout.MaxWidth(40));
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            // Fight needs at least one sub-unit on each side and, in a city battle, a valid
            // defense bonus.
            GUI.enabled = _attackerBuilder.Unit.SubUnits.Count > 0 && _defenderBuilder.Unit.SubUnits.Count > 0 && !(_cityBattle && defenseBonus < 0);
            GUILayout.BeginHorizontal();
            GUILayout.FlexibleSpace();
            if (GUILayout.Button("Fight!", GUILayout.Width(162), GUILayout.Height(100))) {
                // Every current camera is destroyed before the PuzzleGame scene is added, so only
                // cameras from that scene remain.
                foreach (Camera camera in Camera.allCameras) {
                    Destroy(camera.gameObject);
                }
                if (_navalBattle) {
                    // Naval fights wrap each side in a Ship of the same label and civilization,
                    // passing the same SubUnit instances to AddSubUnit.
                    Unit ship1 = new Ship(_attackerBuilder.Unit.Label, _attackerBuilder.Unit.Civilization);
                    foreach (SubUnit subUnit in _attackerBuilder.Unit.SubUnits) {
                        ship1.AddSubUnit(subUnit);
                    }
                    Unit ship2 = new Ship(_defenderBuilder.Unit.Label, _defenderBuilder.Unit.Civilization);
                    foreach (SubUnit subUnit in _defenderBuilder.Unit.SubUnits) {
                        ship2.AddSubUnit(subUnit);
                    }
                    GameSingleton.Instance.InitPuzzleNavalFight(_difficulty, ship1, _attackerIsCPU, ship2, _defenderIsCPU);
                } else {
                    GameSingleton.Instance.InitPuzzleFight(_difficulty, _attackerBuilder.Unit, _attackerIsCPU, _defenderBuilder.Unit, _defenderIsCPU, (float)defenseBonus / 100);
                }
                // The handler is attached before the scene is added, and _inGame then hides this
                // setup screen until onPuzzleFinished reloads the level.
                GameSingleton.Instance.PuzzleRuleManager.PuzzleFinished += onPuzzleFinished;
                Application.LoadLevelAdditive("PuzzleGame");
                _inGame = true;
            }         
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
            GUILayout.EndVertical();
        }
    }
    /// <summary>
    /// Reloading the current level discards the fight and both armies; Awake then runs again,
    /// rereading the saved definition files.
    /// </summary>
    private void onPuzzleFinished() {
        Application.LoadLevel(Application.loadedLevel);
    }
}
