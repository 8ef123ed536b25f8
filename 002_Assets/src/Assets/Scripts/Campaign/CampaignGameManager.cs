/*
 * Builds and runs the campaign mission-selection screen: a titled banner list of five
 * civilizations, each with four missions, a preview picture and Play and Back buttons. Awake finds
 * the asset holder, and Start uses it to build the skin and the per-civilization mission tables,
 * then picks the starting selection from saved progress. OnGUI redraws the screen every GUI pass,
 * using makeContent and makeContentTitle for the left board; clicks there update the shared
 * selection fields. Play builds the chosen scenario through reflection, hands it over via
 * startGame and loads the board scene.
 */
using System;
using UnityEngine;

public class CampaignGameManager : GameManager
{
    string _titleText;
    string _playText;
    /// <summary>
    /// Position in _civDescriptor of the civilization owning the selected mission; together with
    /// _currentMission it picks the preview picture and what Play launches.
    /// </summary>
    int _currentCiv;
    /// <summary>
    /// Position of the civilization whose mission list is expanded on the board; clicking a banner
    /// changes only this, so browsing does not change the selected mission.
    /// </summary>
    int _nextCiv;
    int _currentMission;
    PRIREREN.CampaignDescriptor[] _civDescriptor;
    GUISkin _skin;
    bool _alignUnlockedMissions = false;
    CampaignAssetHolder _assetHolder;

    /// <summary>
    /// Same order as the slots filled in initCivilizationMission, because makeContent compares
    /// _civilizations[_currentCiv] with each descriptor's civilization to find the highlighted
    /// mission.
    /// </summary>
    PRIREREN.Enums.CivilizationType[] _civilizations = {
    PRIREREN.Enums.CivilizationType.Rome,
	PRIREREN.Enums.CivilizationType.Grece,		
	PRIREREN.Enums.CivilizationType.Perse,
	PRIREREN.Enums.CivilizationType.Egypte,
	PRIREREN.Enums.CivilizationType.Carthage};

    /// <summary>
    /// These layout values are fractions of Screen.height, so the screen scales with resolution
    /// height; for example, 0.1 on a 768-pixel screen gives a 76.8-pixel helmet row.
    /// </summary>
    public float _casqueScale = 0.1f;
    public float _upMarging = 0.055f;	
    public float _bottomTitleMarging = 0.01f;
    public float _boardScale = 0.71f;
    public float _interCasque = 0.45f;
    public float _interBoard = 0.015f;
	
    public float _quitScale = 0.63f;
    public float _playScale = 0.2f;
    /// <summary>
    /// Index 0 is a horizontal offset from the screen centre, in screen heights; index 1 is the top
    /// edge as a fraction of screen height.
    /// </summary>
    public float[] _playButtonPos = {0.41f, 0.77f};
    public float _bannerWidth = 0.645f;
	
    public float _bannerScale = 0.1f;
    public float[] _bannerPos = { 0.143f, 0.18f };
    public float _bannerTab = 0.1f;

    public float _validateScale = 0.03f;
    public float _missionHeight = 0.04f;


    string _cheatString = string.Empty;



    void Start()
    {
        GeneralSkin skinManager = FindObjectOfType(typeof(GeneralSkin)) as GeneralSkin;
        // Relies on Awake having already set _assetHolder, which Unity guarantees by calling Awake
        // before Start.
        _skin = skinManager.NormalizeSkin(_assetHolder.CampaignSkin);
        GameSingleton.Instance.Reset();	
        // Five slots, one per civilization, filled in _civilizations order by
        // initCivilizationMission.
        _civDescriptor = new PRIREREN.CampaignDescriptor[5];
        initCivilizationMission();
		

        _titleText = LocalizationManager.Instance.GetString(LocalizationID.Campaign);
        _playText = LocalizationManager.Instance.GetString(LocalizationID.singleName);
        // Saved progress is a single mission number with four missions per civilization; for
        // example, 9 gives civilization 2 and mission 1.
        _currentCiv = _nextCiv = PRIREREN.SaveManager.Instance.GetNextMission(false) / 4;
        _currentMission = PRIREREN.SaveManager.Instance.GetNextMission(false) % 4;

        // A number past the last civilization, such as 21 giving civilization 5, resets the
        // selection to the first mission of the first civilization so array lookups stay in range.
        if (_currentCiv > 4)
        {
            _currentCiv = _nextCiv = _currentMission = 0;
        }
    }


    void Awake()
    {
        _assetHolder = FindObjectOfType(typeof(CampaignAssetHolder)) as CampaignAssetHolder;

        // In the editor the scene can be opened without going through profile selection, so a
        // profile name is set to let SaveManager work.
        if (Application.isEditor && PRIREREN.SaveManager.Instance.GetProfileName() == null)
        {
            PRIREREN.SaveManager.Instance.SetProfileName("EditorDebug");
        }
    }
    
    void OnGUI()
    {
        GUILayout.BeginArea(new Rect(0, 0, Screen.width, Screen.height));
			GUILayout.Space(Screen.height * _upMarging);
        float casqueHeight = Screen.height * _casqueScale;
        GUILayout.BeginVertical(GUILayout.Height(casqueHeight));
            GUILayout.BeginHorizontal(GUILayout.Height(casqueHeight));
                GUILayout.FlexibleSpace();
                // Width is derived from the texture's aspect ratio so the helmet is not stretched;
                // the same height-times-width-over-height pattern is used for the board frames and
                // buttons.
                GUILayoutOption[] options = new[] { GUILayout.Height(casqueHeight),    GUILayout.Width(casqueHeight * _assetHolder.CasqueLeft.width / _assetHolder.CasqueLeft.height) };
                // An empty label reserves a layout rectangle, and GetLastRect then returns it so
                // the texture can be drawn over exactly that space.
                GUILayout.Label(string.Empty, options);
                GUI.DrawTexture(GUILayoutUtility.GetLastRect(), _assetHolder.CasqueLeft); 
                GUILayout.BeginVertical();
                    GUILayout.FlexibleSpace();
                        GUILayout.Label(_titleText, _skin.GetStyle("Title_D56"), GUILayout.Width(Screen.height * _interCasque) ,GUILayout.Height(casqueHeight));
                    GUILayout.FlexibleSpace();
                GUILayout.EndVertical();
                GUILayout.Label(string.Empty, options);
                GUI.DrawTexture(GUILayoutUtility.GetLastRect(), _assetHolder.CasqueRight);
                GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        GUILayout.Space(Screen.height * _bottomTitleMarging);
        float cadreHeight = Screen.height * _boardScale;
            GUILayout.BeginHorizontal(GUILayout.Height(cadreHeight));
                GUILayout.FlexibleSpace();
                options = new[] { GUILayout.Height(cadreHeight),     GUILayout.Width(cadreHeight * _assetHolder.CadreLeft.width / _assetHolder.CadreLeft.height) };
				GUILayout.BeginVertical(_skin.GetStyle("LeftBoard"),options);
					// Each civilization draws its banner, but only the expanded one (_nextCiv)
					// also lists its missions.
					for (int content = 0; content < _civDescriptor.Length;content++)
						makeContent(content);
				GUILayout.EndVertical();
				GUILayout.Space(Screen.height * _interBoard);
				options = new[] { GUILayout.Height(cadreHeight) , GUILayout.Width(cadreHeight * _assetHolder.CadreRight.width / _assetHolder.CadreRight.height) };
				GUILayout.Label(string.Empty, options);
				// The preview index uses the civilization enum value times four plus the mission,
				// not the _civDescriptor position, so MissionVisual must be laid out in enum
				// order. The frame is drawn afterwards so it sits on top of the picture.
				GUI.DrawTexture(GUILayoutUtility.GetLastRect(),_assetHolder.MissionVisual[( int )_civDescriptor[_currentCiv].Civilization * 4 + _currentMission] );
				GUI.DrawTexture(GUILayoutUtility.GetLastRect(), _assetHolder.CadreRight);
                GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();
        GUILayout.EndVertical();
        GUILayout.FlexibleSpace();
     	GUILayout.EndArea();   	

		float playHeight = Screen.height * _playScale;
        // Drawn outside the layout area with absolute coordinates, placed to the right of the
        // screen centre by a multiple of screen height.
        if( GUI.Button( new Rect( Screen.width * 0.5f + Screen.height * _playButtonPos[0], Screen.height * _playButtonPos[1], 
        			    playHeight * _assetHolder.PlayButton.width / _assetHolder.PlayButton.height, playHeight ), _playText, _skin.GetStyle("PlayButton_D28") ) == true )
        {
			PRIREREN.CampaignDescriptor descriptor = _civDescriptor[_currentCiv];
	    	print(descriptor.GetCampaignClass(_currentMission));
	    	PRIREREN.Enums.Difficulty currentDifficulty = descriptor.GetDifficulty(_currentMission);
		    // Each scenario type must expose a public constructor taking a Difficulty and a
		    // BoardRulesManager; the rules manager is built for this mission's difficulty and
		    // special-location setting.
		    PRIREREN.Scenarii.Scenario scenario = descriptor.GetCampaignClass(_currentMission).GetConstructor(new Type[] { typeof(PRIREREN.Enums.Difficulty), 
                                                                                                                                                typeof(PRIREREN.BoardRulesManager) }).Invoke(new object[] { currentDifficulty, GameSingleton.Instance.CreateBoardRulesManager(descriptor.AllowSpecialLocations(_currentMission), currentDifficulty) }) as PRIREREN.Scenarii.Scenario;
		    // The scenario is handed to the singleton before the scene change so the board scene
		    // can pick it up once loaded.
		    startGame( scenario );
    		Application.LoadLevel( "BoardGame" );
        }
        
        GUIStyle	backStyle = _skin.GetStyle("BackButton");
        // The back button keeps its texture's pixel size at a 768-pixel screen height and scales
        // proportionally; for example, a 100-pixel-high texture becomes 140.6 pixels tall on a
        // 1080-pixel screen.
        float buttonHeight = backStyle.normal.background.height * Screen.height / 768;
        float buttonWidth = backStyle.normal.background.width * buttonHeight / backStyle.normal.background.height;
        
        // Placed to the left of centre and raised by a tenth of its own height from the bottom
        // edge.
        if( GUI.Button( new Rect( Screen.width * 0.5f - Screen.height * _quitScale, Screen.height - buttonHeight * 1.1f,
        		buttonWidth, buttonHeight), string.Empty, backStyle ) )
        {
        	GameSingleton.Instance.GotoMainMenu();
        }
        
    }

    /// <summary>
    /// Draws one civilization entry: its title banner, then, if it is the expanded civilization,
    /// one row per mission according to saved state.
    /// </summary>
    void makeContent( int index )
    {
        PRIREREN.CampaignDescriptor descriptor = _civDescriptor[index];
		GUILayout.BeginVertical();
			makeContentTitle( index );
			
            if (_nextCiv == index)
            {

                for (int mission = 0; mission < 4; mission++)
                {
                    // MissionStats is flat with four entries per civilization, indexed mission
                    // plus civilization times four, matching the split done in Start. States at or
                    // below zero are shown greyed out and cannot be selected.
                    if( PRIREREN.SaveManager.Instance.MissionStats[mission + index * 4] <= 0 )
                    {
						GUILayout.BeginHorizontal( _skin.GetStyle("MissionDisable_D20") );
                        GUILayout.Space(Screen.height * _bannerTab);
                        GUILayout.Space(Screen.height * _validateScale * 1.2f);
                        GUILayout.Label(LocalizationManager.Instance.GetString(descriptor.GetCampaignName(mission)), _skin.GetStyle("MissionDisable_D20"));
                        GUILayout.FlexibleSpace();
                        GUILayout.EndHorizontal();
						continue;
                    }
					GUILayout.BeginHorizontal( _skin.GetStyle("Mission_D20") );
                    GUILayout.Space (Screen.height * _bannerTab);

						GUILayout.Space(Screen.height * _validateScale * 0.2f);
					// Won missions get a check-mark icon. Unlocked ones get an equal blank gap
					// only when _alignUnlockedMissions is set, which keeps their titles lined up
					// with the won ones.
					if( PRIREREN.SaveManager.Instance.MissionStats[mission + index * 4] == PRIREREN.SaveManager.MissionState.Victorious )
                    	GUILayout.Label(_assetHolder.Validate, _skin.GetStyle("MissionEnable_D20"),GUILayout.Width(Screen.height * _validateScale), GUILayout.Height(Screen.height * _missionHeight));
                    else if( PRIREREN.SaveManager.Instance.MissionStats[mission + index * 4] == PRIREREN.SaveManager.MissionState.Unlock && _alignUnlockedMissions != false )
                        GUILayout.Space(Screen.height * _validateScale);

                    // The row is drawn as on when it is the selected mission; a toggle returns its
                    // new state, so clicking another row returns true for it and moves the
                    // selection there.
                    bool activeMission = _civilizations[_currentCiv] == descriptor.Civilization && _currentMission == mission;
                    if (GUILayout.Toggle(activeMission, LocalizationManager.Instance.GetString(descriptor.GetCampaignName(mission)), _skin.GetStyle("MissionEnable_D20")))
                    {
                        // _nextCiv equals index here because mission rows are drawn only for the
                        // expanded civilization, so the selection moves to this civilization.
                        _currentCiv = _nextCiv;
                        _currentMission = mission;
                    }
                    GUILayout.FlexibleSpace();
                    GUILayout.EndHorizontal();
                }
            }
        GUILayout.EndVertical();
    }

    /// <summary>
    /// Draws a civilization's banner icon and localized name, both clickable so that either one
    /// expands that civilization's mission list.
    /// </summary>
    void makeContentTitle( int index )
    {
        PRIREREN.CampaignDescriptor descriptor = _civDescriptor[index];
        GUILayout.BeginHorizontal();
            float bannerHeight = Screen.height * _bannerScale;
            GUILayoutOption[] options = new[] { GUILayout.Height(bannerHeight), GUILayout.Width(bannerHeight * _assetHolder.Banner.width / _assetHolder.Banner.height) };
            if (index < 5)
            {
                if (GUILayout.Button(_assetHolder.Civilization[(int)descriptor.Civilization], _skin.GetStyle("Banner_D32"), options))
                {
					_nextCiv = index;

                }
            } else
                GUILayout.Label(_assetHolder.Civilization[(int)descriptor.Civilization], _skin.GetStyle("Banner_D32"), options); 

            GUILayout.BeginVertical(GUILayout.Height(bannerHeight));
            GUILayout.FlexibleSpace();
                if (index < 5)
                {
                    // The name key is the civilization enum name followed by "/Name".
                    if (GUILayout.Button(LocalizationManager.Instance.GetString(descriptor.Civilization.ToString() + "/Name"), _skin.GetStyle("Banner_D32")))
                    {
                        _nextCiv = index;
                    }
                } else
                    GUILayout.Label(LocalizationManager.Instance.GetString(descriptor.Civilization.ToString() + "/Name"), _skin.GetStyle("Banner_D32")); ;
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
            GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();            
    }

    void Update()
    {    	
    }
    /// <summary>
    /// Stops the menu music and passes the built scenario to the game singleton; the scene change
    /// is left to the caller.
    /// </summary>
    void startGame( PRIREREN.Scenarii.Scenario scenario )
    {
		MusicPlayer musicPlayer = FindObjectOfType(typeof(MusicPlayer)) as MusicPlayer;
		musicPlayer.StopPlaying();

    	GameSingleton.Instance.StartScenario(scenario);
    }


    /// <summary>
    /// Registers four missions per civilization, each with a slot, a title localization key, a
    /// scenario class, a flag and a difficulty. The slots must match the mission numbers used by
    /// MissionStats and MissionVisual, and each class must have the constructor that OnGUI looks up
    /// by reflection.
    /// </summary>
    void initCivilizationMission()
    {
        PRIREREN.CampaignDescriptor descriptor = new PRIREREN.CampaignDescriptor( PRIREREN.Enums.CivilizationType.Rome );
        // Only the first Rome mission passes false for the flag, and difficulty rises by
        // civilization: Easy for Rome and Grece, Medium for Perse and Egypte, Hard for Carthage.
        descriptor.AddCampaign( 0, "Scenarios/Rome/1/Title", typeof(PRIREREN.Scenarii.ScenarioRome1_1), false, PRIREREN.Enums.Difficulty.Easy );
        descriptor.AddCampaign( 1, "Scenarios/Rome/2/Title", typeof(PRIREREN.Scenarii.ScenarioRome1_2), true, PRIREREN.Enums.Difficulty.Easy );
        descriptor.AddCampaign( 2, "Scenarios/Rome/3/Title", typeof(PRIREREN.Scenarii.ScenarioRome1_3), true, PRIREREN.Enums.Difficulty.Easy );
        descriptor.AddCampaign( 3, "Scenarios/Rome/4/Title", typeof(PRIREREN.Scenarii.ScenarioRome1_4), true, PRIREREN.Enums.Difficulty.Easy );

        _civDescriptor[0] = descriptor;
        
        descriptor = new PRIREREN.CampaignDescriptor(PRIREREN.Enums.CivilizationType.Grece);
        descriptor.AddCampaign( 0, "Scenarios/Grece/1/Title", typeof(PRIREREN.Scenarii.ScenarioGrece2_1), true, PRIREREN.Enums.Difficulty.Easy );
        descriptor.AddCampaign( 1, "Scenarios/Grece/2/Title", typeof(PRIREREN.Scenarii.ScenarioGrece2_2), true, PRIREREN.Enums.Difficulty.Easy );
        descriptor.AddCampaign( 2, "Scenarios/Grece/3/Title", typeof(PRIREREN.Scenarii.ScenarioGrece2_3), true, PRIREREN.Enums.Difficulty.Easy );
        descriptor.AddCampaign( 3, "Scenarios/Grece/4/Title", typeof(PRIREREN.Scenarii.ScenarioGrece2_4), true, PRIREREN.Enums.Difficulty.Easy );
        _civDescriptor[1] = descriptor;

        descriptor = new PRIREREN.CampaignDescriptor(PRIREREN.Enums.CivilizationType.Perse);
        descriptor.AddCampaign( 0, "Scenarios/Perse/1/Title", typeof(PRIREREN.Scenarii.ScenarioPerse3_1), true, PRIREREN.Enums.Difficulty.Medium );
        descriptor.AddCampaign( 1, "Scenarios/Perse/2/Title", typeof(PRIREREN.Scenarii.ScenarioPerse3_2), true, PRIREREN.Enums.Difficulty.Medium );
        descriptor.AddCampaign( 2, "Scenarios/Perse/3/Title", typeof(PRIREREN.Scenarii.ScenarioPerse3_3), true, PRIREREN.Enums.Difficulty.Medium );
        descriptor.AddCampaign( 3, "Scenarios/Perse/4/Title", typeof(PRIREREN.Scenarii.ScenarioPerse3_4), true, PRIREREN.Enums.Difficulty.Medium );
        _civDescriptor[2] = descriptor;
        
        descriptor = new PRIREREN.CampaignDescriptor(PRIREREN.Enums.CivilizationType.Egypte);
        descriptor.AddCampaign( 0, "Scenarios/Egypte/1/Title", typeof(PRIREREN.Scenarii.ScenarioEgypte4_1), true, PRIREREN.Enums.Difficulty.Medium );
        descriptor.AddCampaign( 1, "Scenarios/Egypte/2/Title", typeof(PRIREREN.Scenarii.ScenarioEgypte4_2), true, PRIREREN.Enums.Difficulty.Medium );
        descriptor.AddCampaign( 2, "Scenarios/Egypte/3/Title", typeof(PRIREREN.Scenarii.ScenarioEgypte4_3), true, PRIREREN.Enums.Difficulty.Medium );
        descriptor.AddCampaign( 3, "Scenarios/Egypte/4/Title", typeof(PRIREREN.Scenarii.ScenarioEgypte4_4), true, PRIREREN.Enums.Difficulty.Medium );
        _civDescriptor[3] = descriptor;
        
        descriptor = new PRIREREN.CampaignDescriptor(PRIREREN.Enums.CivilizationType.Carthage);
        descriptor.AddCampaign( 0, "Scenarios/Carthage/1/Title", typeof(PRIREREN.Scenarii.ScenarioCarthage5_1), true, PRIREREN.Enums.Difficulty.Hard );
        descriptor.AddCampaign( 1, "Scenarios/Carthage/2/Title", typeof(PRIREREN.Scenarii.ScenarioCarthage5_2), true, PRIREREN.Enums.Difficulty.Hard );
        descriptor.AddCampaign( 2, "Scenarios/Carthage/3/Title", typeof(PRIREREN.Scenarii.ScenarioCarthage5_3), true, PRIREREN.Enums.Difficulty.Hard );
        descriptor.AddCampaign( 3, "Scenarios/Carthage/4/Title", typeof(PRIREREN.Scenarii.ScenarioCarthage5_4), true, PRIREREN.Enums.Difficulty.Hard );
        _civDescriptor[4] = descriptor;
    }
}
