/*
 * Sets up a puzzle scene according to the kind of rule manager the game singleton holds. Awake
 * attaches one matching interaction manager component and picks its background texture. When the
 * scene is played directly in the editor with no puzzle started, it first builds a debug event
 * puzzle so that the scene can still run. It subscribes to trophy and scenario goal events, and
 * OnDisable removes those subscriptions. AllowPlay forwards an interaction flag to the attached
 * manager, and Escape opens a user menu window.
 */
using System;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;
using PRIREREN.Scenarii;
using UnityEngine;

public class PuzzleGameManager : GameManager
{
	public GUISkin FightingInterfaceSkin;
	public GUISkin EventInterfaceSkin;

	public Texture UnitLifeEmptyTexture;
	public Texture UnitLifeFullTexture;
	public Texture UnitPowerEmptyTexture;
	public Texture UnitPowerFullTexture;
	public Texture HeroLifeEmptyTexture;
	public Texture HeroLifeFullTexture;
	public Texture HeroPowerEmptyTexture;
	public Texture HeroPowerFullTexture;
	public Texture MonsterLifeEmptyTexture;
	public Texture MonsterLifeFullTexture;
	public Texture MonsterPowerEmptyTexture;
	public Texture MonsterPowerFullTexture;
	public Texture ShipLifeEmptyTexture;
	public Texture ShipLifeFullTexture;
	public Texture ItemPowerEmptyTexture;
	public Texture ItemPowerFullTexture;
	public Texture PowerCount;
	public Texture LifeCount;
	public Texture UnitReady;
	public Texture DefenseSymbol;
	public Texture EmptyItemBackground;
	public Texture EventBarEmptyTexture;
	public Texture EventBarFullTexture;
	public Texture AutoButtonDisabledTex;
	public Texture StrikeButtonDisabledTex;
	public Texture RetreatButtonDisabledTex;

	public Texture[] TokenTextures;

	public GameObject CursorPrefab;
	public GameObject GUIBackground;

	private void Awake ()
	{
		// The fallback runs only in the editor and only when no puzzle rule manager exists yet, so
		// a puzzle started normally is never replaced.
		if (Application.isEditor && GameSingleton.Instance.PuzzleRuleManager == null) {

			GameSingleton.Instance.SetLocale (LocaleID.English);
			Debug.Log ("*** Game not started ***");
			PRIREREN.Logger.SetLog<Debug>();
			
			// A profile name is supplied only when none is set, so an existing profile is left as
			// it is.
			if (Application.isEditor && SaveManager.Instance.GetProfileName() == null) {
				SaveManager.Instance.SetProfileName("EditorDebug");
			}				
			
			// Objective counts for the debug puzzle: three each of Event0, Event1 and Monster
			// tokens.
			Dictionary<TokenType, int> specialObjectiveObjects = new Dictionary<TokenType, int>();
			specialObjectiveObjects.Add(TokenType.Event0, 3);
			specialObjectiveObjects.Add(TokenType.Event1, 3);
			specialObjectiveObjects.Add(TokenType.Monster, 3);
			
			// The fallback is always an EventRuleManager at Medium difficulty, so the branch chain
			// below then takes the event case.
			GameSingleton.Instance.InitPuzzle(new EventRuleManager(new PuzzleState(5, 8, new TokenType[] { TokenType.Event0, TokenType.Event1, TokenType.Monster, TokenType.Event3, TokenType.Event4 }, 5), Difficulty.Medium, specialObjectiveObjects));
			
		}
		// Added for every puzzle type, before the interaction manager component is attached.
		gameObject.AddComponent<AudioSource> ();
		
		// FightingRuleManager is tested first, then EventRuleManager, then SearchRuleManager;
		// exactly one interaction manager is attached.
		if (GameSingleton.Instance.PuzzleRuleManager is FightingRuleManager) {
			

			
			FightingRuleManager ruleManager = GameSingleton.Instance.PuzzleRuleManager as FightingRuleManager;

			FightingInteractionManager fightingInteractionManager = gameObject.AddComponent<FightingInteractionManager> ();
			
			BoardRulesManager boardRules = GameSingleton.Instance.BoardRulesManager;
			// With no board rules there is no region to inspect, so the fight uses the ground
			// background.
			if (boardRules == null) {
				Debug.Log("No board... default background!");
				fightingInteractionManager.BackgroundTexture = Resources.Load ("PuzzleBackgrounds/Fight/Ground") as Texture;
			} else {
				// Background priority: a sea region comes first, then any positive defense bonus
				// (city), then a monster defender, otherwise ground. For example, a monster
				// defending a land region with a bonus of 2 gets the City background.
				int DefenderRegion = boardRules.BoardState.RegionForUnit (ruleManager.Defender);

				if (MapInfo.Instance.IsSea (DefenderRegion)) {
					fightingInteractionManager.BackgroundTexture = Resources.Load ("PuzzleBackgrounds/Fight/Sea") as Texture;
				} else if (ruleManager.DefenseBonus > 0) {
					fightingInteractionManager.BackgroundTexture = Resources.Load ("PuzzleBackgrounds/Fight/City") as Texture;
				} else if (ruleManager.Defender is MonsterUnit) {
					fightingInteractionManager.BackgroundTexture = Resources.Load ("PuzzleBackgrounds/Fight/Monstres") as Texture;
				} else {
					fightingInteractionManager.BackgroundTexture = Resources.Load ("PuzzleBackgrounds/Fight/Ground") as Texture;
				}				
			}


		} else if (GameSingleton.Instance.PuzzleRuleManager is EventRuleManager) {
			EventInteractionManager ruleManager = gameObject.AddComponent<EventInteractionManager> ();
			ruleManager.BackgroundTexture = Resources.Load ("PuzzleBackgrounds/Event") as Texture;
		} else if (GameSingleton.Instance.PuzzleRuleManager is SearchRuleManager) {
			SearchInteractionManager ruleManager = gameObject.AddComponent<SearchInteractionManager> ();
			ruleManager.BackgroundTexture = Resources.Load ("PuzzleBackgrounds/Fouilles") as Texture;
		} else {
			// Throwing here ends Awake early, so neither the trophy nor the scenario subscriptions
			// below are made.
			throw new SystemException ("Unknown RuleManager type: " + GameSingleton.Instance.PuzzleRuleManager.GetType ().Name);
		}
		
		// OnDisable removes this handler. The scenario handler is removed there only if a scenario
		// exists at that time.
		SaveManager.Instance.Trophies.TrophyUnlocked += onTrophyUnlocked;
		
		if(ScenariiManager.Instance.Scenario != null)
		{
			ScenariiManager.Instance.Scenario.GoalAccomplishmentNotified += onGoalAccomplishmentNotified;
		}
	}
	
	/// <summary>
	/// Fetches whichever PuzzleInteractionManager subclass Awake attached and lets it apply the
	/// flag to the grid visual.
	/// </summary>
	public override void AllowPlay (bool allow)
	{
		PuzzleInteractionManager interactionManager = gameObject.GetComponent<PuzzleInteractionManager> ();
		interactionManager.EnableInteraction (allow);
    }
    private void OnDisable()
    {
            SaveManager.Instance.Trophies.TrophyUnlocked -= onTrophyUnlocked;
            if (ScenariiManager.Instance.Scenario != null)
            {
                    ScenariiManager.Instance.Scenario.GoalAccomplishmentNotified -= onGoalAccomplishmentNotified;
            }
    }
    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.Escape)) 
        {
            // Each Escape press adds a menu window component to this object with both save
            // authorizations turned off.
            UserMenuWindow w = gameObject.AddComponent<UserMenuWindow>();
            w.SetSaveAuthorization(false,false);
        }
    }
}
