/*
 * Runs the level-selection screen: a carousel picks the player's civilization, and this
 * immediate-mode GUI lets the user switch the other civilizations on or off, choose the AI
 * difficulty and a victory condition, and start a game. Start caches the scene objects and marks
 * all five civilizations active. Update copies the carousel's selection each frame and forces it
 * active. OnGUI draws and handles every control and, on Play, turns that state into ordered
 * players and a scenario. Layout is integer pixel arithmetic on fractions of a 4:3 area sized from
 * the screen height, and each rectangle is relative to its enclosing BeginGroup.
 */
using System.Collections.Generic;
using UnityEngine;
using PRIREREN;
using PRIREREN.Enums;

public class CarrouselSelectorGameManager : GameManager
{
    
    /// <summary>
    /// Every object here is looked up once in the scene. If one is missing, the later uses in OnGUI
    /// and Update dereference null.
    /// </summary>
    void Start ()
    {
        _menuCarrousel = FindObjectOfType(typeof(MenuCarrousel)) as MenuCarrousel;
        _assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
        GeneralSkin generalSkin = FindObjectOfType(typeof(GeneralSkin)) as GeneralSkin;
        // The skin returned by NormalizeSkin replaces the inspector-assigned one, and every
        // GetStyle call in OnGUI reads from it.
        CarrouselInterfaceSkin = generalSkin.NormalizeSkin(CarrouselInterfaceSkin);

        // All five civilizations start active. OnGUI's toggle and the Play handler both index this
        // dictionary directly, so every civilization they look up must have been added here.
        _playersActivation = new Dictionary<CivilizationType, bool>();
        _playersActivation.Add(CivilizationType.Rome, true);
        _playersActivation.Add(CivilizationType.Carthage, true);
        _playersActivation.Add(CivilizationType.Egypte, true);
        _playersActivation.Add(CivilizationType.Grece, true);
        _playersActivation.Add(CivilizationType.Perse, true);
    }

    /// <summary>
    /// OnGUI can run several times per frame, once per GUI event. GUI.Button returns true only on
    /// the event that completes a click, so each state change below happens once per click.
    /// </summary>
    void OnGUI()
    {
        int screenHeight = Screen.height;
        // The layout area is 4:3 and is as tall as the screen, centred horizontally. For example,
        // 1920x1080 gives a width of 1440 and a left offset of (1920-1440)/2 = 240. A screen
        // narrower than 4:3 gives a negative offset, which crops the sides equally.
        int screenWidth = screenHeight * 4 / 3;

        GUI.BeginGroup(new Rect((Screen.width - screenWidth) / 2, 0, screenWidth, screenHeight));
        {
            int titleWidth = screenWidth * 42 / 64;
            int titleHeight = screenHeight * 7 / 64;
            GUI.BeginGroup(new Rect((screenWidth - titleWidth) / 2, screenHeight * 5 / 128, titleWidth, titleHeight));
            {
                // The title text is drawn first, so the two side pictures are painted over its
                // edges. Both pictures take the full title height and are pinned to the left and
                // right edges of the title group.
                GUI.Label(new Rect(0, 0, titleWidth, titleHeight), LocalizationManager.Instance.GetString(LocalizationID.LevelChoice), CarrouselInterfaceSkin.GetStyle("Title_D56"));
                int titleLeftWidth = titleHeight * _assetHolder.LeftTitlePictureTex.width / _assetHolder.CarrouselTitleFlippedSideTex.height;
                GUI.DrawTexture(new Rect(0, 0, titleLeftWidth, titleHeight), _assetHolder.CarrouselTitleFlippedSideTex);
                int titleRightWidth = titleHeight * _assetHolder.RightTitlePictureTex.width / _assetHolder.CarrouselTitleSideTex.height;
                GUI.DrawTexture(new Rect(titleWidth - titleRightWidth, 0, titleRightWidth, titleHeight), _assetHolder.CarrouselTitleSideTex);
            }
            GUI.EndGroup();

            // The choice column sits at the right of the 4:3 area. Its three background panels are
            // stretched to the full column width, and each height keeps its texture's aspect
            // ratio.
            int choiceCommandWidth = screenWidth * 14 / 64;
            int choiceCommandHeight = screenHeight * 37 / 64;
            GUI.BeginGroup(new Rect(screenWidth * 49 / 64, screenHeight * 43 / 256, choiceCommandWidth, choiceCommandHeight));
            {
                int choiceCommandPNWidth = choiceCommandWidth;
                int choiceCommandPNHeight = choiceCommandWidth * _assetHolder.CarrouselPlayerNumberChoiceTex.height / _assetHolder.CarrouselPlayerNumberChoiceTex.width;
                GUI.DrawTexture(new Rect(0, 0, choiceCommandPNWidth, choiceCommandPNHeight), _assetHolder.CarrouselPlayerNumberChoiceTex);
                int choiceCommandDWidth = choiceCommandWidth;
                int choiceCommandDHeight = choiceCommandWidth * _assetHolder.CarrouselDifficultyChoiceTex.height / _assetHolder.CarrouselDifficultyChoiceTex.width;
                int choiceCommandDX = 0;
                int choiceCommandDY = choiceCommandHeight * 94 / 256;
                GUI.DrawTexture(new Rect(choiceCommandDX, choiceCommandDY, choiceCommandDWidth, choiceCommandDHeight), _assetHolder.CarrouselDifficultyChoiceTex);
                int choiceCommandVWidth = choiceCommandWidth;
                int choiceCommandVHeight = choiceCommandWidth * _assetHolder.CarrouselVictoryChoiceTex.height / _assetHolder.CarrouselVictoryChoiceTex.width;
                int choiceCommandVX = 0;
                int choiceCommandVY = choiceCommandHeight * 182 / 256;
                GUI.DrawTexture(new Rect(choiceCommandVX, choiceCommandVY, choiceCommandVWidth, choiceCommandVHeight), _assetHolder.CarrouselVictoryChoiceTex);

                int playerNumberWidth = choiceCommandWidth * 14 / 16;
                int playerNumberHeight = choiceCommandHeight * 12 / 128;
                int playerNumberX = choiceCommandWidth * 3 / 64;
                int playerNumberY = choiceCommandHeight * 13 / 256;
                // This starts at -1, so after the loop it holds the active count minus one. With
                // all five active it displays 4. The toggle rule at the banner buttons reads the
                // same value later in this pass.
                int number = -1;
                GUI.BeginGroup(new Rect(playerNumberX, playerNumberY, playerNumberWidth, playerNumberHeight));
                {
                    int playerNumberNumberWidth = playerNumberWidth * 9 / 32;
                    int playerNumberNumberX = playerNumberWidth - playerNumberNumberWidth;
                    int playerNumberNumberY = 0;
                    foreach(KeyValuePair<CivilizationType, bool> playerActivation in _playersActivation)
                    {
                        if (playerActivation.Value)
                            ++number;
                    }
                    // The count fills the rightmost 9/32 of the row, and the localized label fills
                    // the remaining width to its left.
                    GUI.Label(new Rect(playerNumberNumberX, playerNumberNumberY, playerNumberNumberWidth, playerNumberHeight), number.ToString(), CarrouselInterfaceSkin.GetStyle("PlayersNumberNumber_D28"));
                    GUI.Label(new Rect(0, 0, playerNumberWidth - playerNumberNumberWidth, playerNumberHeight), LocalizationManager.Instance.GetString(LocalizationID.NumberOfPlayers), CarrouselInterfaceSkin.GetStyle("PlayersNumberLabel_D16"));
                }
                GUI.EndGroup();

                int playerNumberSelectWidth = choiceCommandWidth * 10 / 8;
                int playerNumberSelectHeight = choiceCommandHeight * 8 / 32;
                int playerNumberSelectX = (choiceCommandWidth - playerNumberSelectWidth) / 2;
                int playerNumberSelectY = choiceCommandHeight * 12 / 64;
                GUI.BeginGroup(new Rect(playerNumberSelectX, playerNumberSelectY, playerNumberSelectWidth, playerNumberSelectHeight));
                {
                    int playerNumberSelectIWidth = playerNumberSelectWidth;
                    int playerNumberSelectIHeight = playerNumberSelectHeight * 3 / 4;
                    GUI.BeginGroup(new Rect(0, 0, playerNumberSelectIWidth, playerNumberSelectIHeight));
                    {
                        // This collects one banner per civilization other than the selected one.
                        // Each index i of CivBannerTex is cast to CivilizationType, so every index
                        // must name a civilization that Start added to the dictionary. An inactive
                        // civilization gets its disabled banner.
                        List<KeyValuePair<Texture, CivilizationType>> civilizationsLeft = new List<KeyValuePair<Texture, CivilizationType>>();
                        for (int i = 0; i < _assetHolder.CivBannerTex.Length; ++i)
                        {
                            if(i == (int)_selectedCivilization)
                                continue;
                            civilizationsLeft.Add(new KeyValuePair<Texture, CivilizationType>(_playersActivation[(CivilizationType)i] ? _assetHolder.CivBannerTex[i] : _assetHolder.CivDisabledBannerTex[i], (CivilizationType)i));
                        }
                        for (int i = 0; i < civilizationsLeft.Count; ++i)
                        {
                            int civilizationHeight = playerNumberSelectIHeight;
                            int civilizationWidth = civilizationHeight * _assetHolder.CivBannerTex[0].width / _assetHolder.CivBannerTex[0].height;
                            // Banners are spread evenly by centre. With 4 banners in a 500 px row,
                            // the centres fall at 500*1/5..4/5 = 100, 200, 300 and 400. Every
                            // banner's width comes from banner 0's aspect ratio.
                            Rect civilizationRect = new Rect(playerNumberSelectIWidth * (i + 1) / (civilizationsLeft.Count + 1) - civilizationWidth / 2, 0, civilizationWidth, civilizationHeight);

                            if (GUI.Button(civilizationRect, civilizationsLeft[i].Key, CarrouselInterfaceSkin.GetStyle("InvisibleButton")))
                            {
                                // An inactive civilization can always be switched on. An active
                                // one can be switched off only while number > 1, meaning at least
                                // three are active. Together with the selected civilization that
                                // Update keeps active, at least two players therefore always
                                // remain.
                                if(number > 1 || !_playersActivation[civilizationsLeft[i].Value])
                                    _playersActivation[civilizationsLeft[i].Value] = !_playersActivation[civilizationsLeft[i].Value];
                            }
                        }
                    }
                    GUI.EndGroup();

                    int playerNumberSelectBHeight = playerNumberSelectHeight * 5 / 12;
                    GUI.BeginGroup(new Rect(0, playerNumberSelectHeight - playerNumberSelectBHeight, playerNumberSelectWidth, playerNumberSelectBHeight));
                    GUI.EndGroup();
                }
                GUI.EndGroup();

                int choiceCommandTitleWidth = choiceCommandWidth * 25 / 32;
                int choiceCommandTitleHeight = choiceCommandHeight * 32 / 256;
                int choiceCommandTitleX = choiceCommandWidth * 4 / 32;
                int choiceCommandTitleY = choiceCommandHeight * 103 / 256;
                GUI.BeginGroup(new Rect(choiceCommandTitleX, choiceCommandTitleY, choiceCommandTitleWidth, choiceCommandTitleHeight));
                {
                    Rect rect = new Rect(0, 0, choiceCommandTitleWidth, choiceCommandTitleHeight);
                    // The heading and the current value share one rectangle, and their two styles
                    // decide where each sits.
                    GUI.Label(rect, LocalizationManager.Instance.GetString(LocalizationID.IAChoice), CarrouselInterfaceSkin.GetStyle("TopPlayModeLabel_D20"));
                    // The value's key is built from the enum's integer value. For example,
                    // Difficulty.Medium produces "AILevel/" followed by its numeric value.
                    GUI.Label(rect, LocalizationManager.Instance.GetString("AILevel/" + (int)_difficulty), CarrouselInterfaceSkin.GetStyle("BottomPlayModeLabel_D18"));
                }
                GUI.EndGroup();

                int difficultyWidth = choiceCommandWidth * 14 / 16;
                int difficultyHeight = choiceCommandHeight * 9 / 64;
                GUI.BeginGroup(new Rect((choiceCommandWidth - difficultyWidth) / 2, choiceCommandHeight * 36 / 64, difficultyWidth, difficultyHeight));
                {
                    // The three buttons share one row: Easy is left-aligned, Medium is centred and
                    // Hard is right-aligned, and each width is scaled from the row height. Only
                    // the current difficulty shows its normal texture; the other two show their
                    // disabled texture. A click stores that difficulty, which Play passes to the
                    // board rules manager and to the scenario.
                    int difficultyEasyWidth = difficultyHeight * _assetHolder.CarrouselEasyButtonTex.width / _assetHolder.CarrouselEasyButtonTex.height;
                    if (GUI.Button(new Rect(0, 0, difficultyEasyWidth, difficultyHeight), (_difficulty == Difficulty.Easy) ? _assetHolder.CarrouselEasyButtonTex : _assetHolder.CarrouselEasyButtonDisabledTex, CarrouselInterfaceSkin.GetStyle("InvisibleButton")))
                    {
                        _difficulty = Difficulty.Easy;
                    }

                    int difficultyMediumWidth = difficultyHeight * _assetHolder.CarrouselMediumButtonDisabledTex.width / _assetHolder.CarrouselMediumButtonTex.height;
                    int difficultyMediumX = (difficultyWidth - difficultyMediumWidth) / 2;
                    if (GUI.Button(new Rect(difficultyMediumX, 0, difficultyMediumWidth, difficultyHeight), (_difficulty == Difficulty.Medium) ? _assetHolder.CarrouselMediumButtonTex : _assetHolder.CarrouselMediumButtonDisabledTex, CarrouselInterfaceSkin.GetStyle("InvisibleButton")))
                    {
                        _difficulty = Difficulty.Medium;
                    }

                    int difficultyHardWidth = difficultyHeight * _assetHolder.CarrouselHardButtonTex.width / _assetHolder.CarrouselHardButtonDisabledTex.height;
                    int difficultyHardX = difficultyWidth - difficultyHardWidth;
                    if (GUI.Button(new Rect(difficultyHardX, 0, difficultyHardWidth, difficultyHeight), (_difficulty == Difficulty.Hard) ? _assetHolder.CarrouselHardButtonTex : _assetHolder.CarrouselHardButtonDisabledTex, CarrouselInterfaceSkin.GetStyle("InvisibleButton")))
                    {
                        _difficulty = Difficulty.Hard;
                    }
                }
                GUI.EndGroup();

                int victoryChoiceCommandWidth = choiceCommandWidth * 26 / 32;
                int victoryChoiceCommandHeight = choiceCommandHeight * 32 / 256;
                int victoryChoiceCommandX = choiceCommandWidth * 7 / 64;
                int victoryChoiceCommandY = choiceCommandHeight * 190 / 256;
                GUI.BeginGroup(new Rect(victoryChoiceCommandX, victoryChoiceCommandY, victoryChoiceCommandWidth, victoryChoiceCommandHeight));
                {
                    // The invisible button covers the same rectangle as the two labels, so
                    // clicking anywhere on the victory text cycles the mode.
                    Rect rect = new Rect(0, 0, victoryChoiceCommandWidth, victoryChoiceCommandHeight);

                    GUI.Label(rect, LocalizationManager.Instance.GetString(LocalizationID.WinType), CarrouselInterfaceSkin.GetStyle("TopPlayModeLabel_D20"));
                    GUI.Label(rect, LocalizationManager.Instance.GetString("VictoryCondition/" + _selectedPlayModeIndex + "/Name"),
                        CarrouselInterfaceSkin.GetStyle("BottomPlayModeLabel_D18"));

                    if (GUI.Button(rect, string.Empty, CarrouselInterfaceSkin.GetStyle("InvisibleButton")))
                    {
                        // The index advances modulo PLAY_MODES_NUMBER, so 4 wraps back to 0. The
                        // same index picks the name and description keys and the switch case at
                        // Play.
                        _selectedPlayModeIndex = (_selectedPlayModeIndex + 1) % PLAY_MODES_NUMBER;
                    }
                }
                GUI.EndGroup();

                int descriptionWidth = choiceCommandWidth * 14 / 16;
                int descriptionHeight = choiceCommandHeight * 13 / 128;
                int descriptionX = (choiceCommandWidth - descriptionWidth) / 2;
                int descriptionY = choiceCommandHeight - descriptionHeight;
                GUI.Label(new Rect(descriptionX, descriptionY, descriptionWidth, descriptionHeight), LocalizationManager.Instance.GetString("VictoryCondition/" + _selectedPlayModeIndex + "/Description"), CarrouselInterfaceSkin.GetStyle("PlayModeDescription_UDT"));
            }
            GUI.EndGroup();

            int portraitWidth = screenWidth * 50 / 64;
            int portraitHeight = screenHeight * 16 / 64;
            int portraitY = screenHeight * 48 / 64;
            GUI.BeginGroup(new Rect(screenWidth * 12 / 128, portraitY, portraitWidth, portraitHeight));
            {
                int portraitIconWidth = portraitWidth * 17 / 128;
                // The banner of the selected civilization is drawn at 17/128 of the portrait
                // strip's width, with its height taken from its aspect ratio. The text block
                // starts 1/8 of that width further right.
                int portraitIconHeight = portraitIconWidth * _assetHolder.CivBannerTex[(int)_selectedCivilization].height / _assetHolder.CivBannerTex[(int)_selectedCivilization].width;
                GUI.DrawTexture(new Rect(0, 0, portraitIconWidth, portraitIconHeight), _assetHolder.CivBannerTex[(int)_selectedCivilization]);

                int rightFrescoX = portraitIconWidth * 9 / 8;
                int rightFrescoY = 0;
                GUI.BeginGroup(new Rect(rightFrescoX, rightFrescoY, portraitWidth - rightFrescoX, portraitHeight));
                {
                    int rightFrescoTitleWidth = portraitWidth - rightFrescoX;
                    int rightFrescoTitleHeight = portraitHeight * 10 / 32;
                    // All three localization keys are built from the enum's name, for example Rome
                    // followed by "/Designation".
                    GUI.Label(new Rect(0, 0, rightFrescoTitleWidth, rightFrescoTitleHeight), LocalizationManager.Instance.GetString(_selectedCivilization.ToString() + "/Designation"), CarrouselInterfaceSkin.GetStyle("CivTitle_D24"));


                    int rightFrescoDescriptionWidth = (portraitWidth - rightFrescoX) * 55 / 64;
                    int rightFrescoDescriptionHeight = portraitHeight * 25 / 32;
                    int rightFrescoDescriptionX = 0;
                    int rightFrescoDescriptionY = portraitHeight - rightFrescoDescriptionHeight;
                    GUI.Label(new Rect(rightFrescoDescriptionX, rightFrescoDescriptionY, rightFrescoDescriptionWidth, rightFrescoDescriptionHeight), LocalizationManager.Instance.GetString(_selectedCivilization.ToString() + "/Description"), CarrouselInterfaceSkin.GetStyle("CivDescription_UDT"));

                    int rightFrescoMythologyHeroWidth = portraitWidth - rightFrescoX;
                    int rightFrescoMythologyHeroHeight = portraitHeight * 28 / 128;
                    int rightFrescoMythologyHeroX = 0;
                    // The description and the hero details are both anchored to the bottom of the
                    // strip. The hero label takes the lowest 28/128 of the height, inside the area
                    // the description spans, and the two styles decide how their texts share it.
                    int rightFrescoMythologyHeroY = portraitHeight - rightFrescoMythologyHeroHeight;
                    GUI.Label(new Rect(rightFrescoMythologyHeroX, rightFrescoMythologyHeroY, rightFrescoMythologyHeroWidth, rightFrescoMythologyHeroHeight), LocalizationManager.Instance.GetString(_selectedCivilization.ToString() + "/HeroDetails"), CarrouselInterfaceSkin.GetStyle("CivDescription_UDT"));
                }
                GUI.EndGroup();
            }
            GUI.EndGroup();

            GUIStyle buttonStyle = CarrouselInterfaceSkin.GetStyle("PlayButton_D28");
            // The button height is 47/256 of the screen height, and its width keeps the aspect
            // ratio of the style's normal background. That background must therefore be set in the
            // skin.
            int playWidth = screenHeight * 47 / 256 * buttonStyle.normal.background.width / buttonStyle.normal.background.height;
            int playHeigt = screenHeight * 47 / 256;
            int playX = screenWidth * 204 / 256;
            int playY = screenHeight * 197 / 256;
            if (GUI.Button(new Rect(playX, playY, playWidth, playHeigt), LocalizationManager.Instance.GetString(LocalizationID.Play), buttonStyle))
            {
                // On Play, the handler stops the menu music, creates the rules manager with the
                // chosen difficulty, registers the active civilizations as players and starts the
                // scenario for the current mode.
                MusicPlayer musicPlayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
                musicPlayer.StopPlaying();
                BoardRulesManager boardRulesManager = GameSingleton.Instance.CreateBoardRulesManager(true, _difficulty);

                // Active civilizations are gathered in a fixed order: Rome, Carthage, Egypte,
                // Grece, Perse.
                List<CivilizationType> civilizations = new List<CivilizationType>();
                if(_playersActivation[CivilizationType.Rome])
                    civilizations.Add(CivilizationType.Rome);
                if(_playersActivation[CivilizationType.Carthage])
                    civilizations.Add(CivilizationType.Carthage);
                if(_playersActivation[CivilizationType.Egypte])
                    civilizations.Add(CivilizationType.Egypte);
                if(_playersActivation[CivilizationType.Grece])
                    civilizations.Add(CivilizationType.Grece);
                if(_playersActivation[CivilizationType.Perse])
                    civilizations.Add(CivilizationType.Perse);
                // The list is rotated left one place at a time until the selected civilization
                // comes first, and the order of the rest is kept. For example, with [Rome, Egypte,
                // Perse] and Egypte selected, one turn gives [Egypte, Perse, Rome]. Update keeps
                // the selected civilization active, so it is always in the list.
                while(civilizations[0] != _selectedCivilization)
                {
                    CivilizationType first = civilizations[0];
                    for(int i = 1; i < civilizations.Count; ++i)
                    {
                        civilizations[i - 1] = civilizations[i];
                    }
                    civilizations[civilizations.Count - 1] = first;
                }

                for(int i = 0; i < civilizations.Count; ++i)
                {
                    // Players are added in the rotated order. The second constructor argument is
                    // false only for the selected civilization and true for every other one.
                    boardRulesManager.BoardState.AddPlayer(new Player(0, civilizations[i] != _selectedCivilization, civilizations[i], string.Empty));
                }

                // The cases 0 to 4 cover every value the modulo at the victory button can produce.
                // Each scenario receives the same difficulty and the same board rules manager.
                switch (_selectedPlayModeIndex) {
                case 0:
                    GameSingleton.Instance.StartScenario(new PRIREREN.Scenarii.ScenarioTotale(_difficulty, boardRulesManager));
                    break;
                case 1:
                    GameSingleton.Instance.StartScenario(new PRIREREN.Scenarii.ScenarioSpeedDating(_difficulty, boardRulesManager));
                    break;
                case 2:
                    GameSingleton.Instance.StartScenario(new PRIREREN.Scenarii.ScenarioMegalopolis(_difficulty, boardRulesManager));
                    break;
                case 3:
                    GameSingleton.Instance.StartScenario(new PRIREREN.Scenarii.ScenarioTresorDeGuerre(_difficulty, boardRulesManager));
                    break;
                case 4:
                    GameSingleton.Instance.StartScenario(new PRIREREN.Scenarii.ScenarioCapitales(_difficulty, boardRulesManager));
                    break;
                };
            }

            //Adapte en fonction de la taille de l'écran la dimension des boutons
            int rt_w = CarrouselInterfaceSkin.GetStyle("ReturnButton").normal.background.width * Screen.height / 768; 
            // The height keeps the background's aspect ratio at the scaled width. For example, a
            // 100x50 background on a 1536 px tall screen becomes 200x100.
            int rt_h = CarrouselInterfaceSkin.GetStyle("ReturnButton").normal.background.height * rt_w / CarrouselInterfaceSkin.GetStyle("ReturnButton").normal.background.width;

            // The button's bottom edge sits at 93/96 of the height, near the bottom-left corner of
            // the 4:3 area.
            if (GUI.Button(new Rect(screenWidth * 5 / 384, screenHeight * 93 / 96 - rt_h, rt_w, rt_h), string.Empty, CarrouselInterfaceSkin.GetStyle("ReturnButton")))
            {
                GameSingleton.Instance.GotoMainMenu();
            }

        }
        GUI.EndGroup();
    }
    
    /// <summary>
    /// Update runs before OnGUI each frame. It pulls the carousel's current civilization and forces
    /// it active, so the player's own civilization can never be switched off and is always among
    /// the Play players.
    /// </summary>
    void Update()
    {
        _selectedCivilization = _menuCarrousel.SelectedCiv;
        _playersActivation[_selectedCivilization] = true;
    }

    private MenuCarrousel _menuCarrousel;
    public GUISkin CarrouselInterfaceSkin;
    private AssetHolder _assetHolder;

    private CivilizationType _selectedCivilization;
    /// <summary>
    /// This maps each civilization to whether it takes part; only the five entries from Start are
    /// ever present.
    /// </summary>
    private Dictionary<CivilizationType, bool> _playersActivation;
    /// <summary>
    /// Both the difficulty and the mode index keep their defaults until clicked. Mode index 0
    /// starts ScenarioTotale.
    /// </summary>
    private Difficulty _difficulty = Difficulty.Medium;
    
	private const int PLAY_MODES_NUMBER = 5;
    private int _selectedPlayModeIndex;
}
