/*
 * Holds references to the scene's textures, GUI skins, fonts, audio clips and one GameObject in
 * public fields, for other scripts to read. It has no methods and no logic of its own. Every value
 * is whatever was assigned on the component, and any field left unassigned stays null. Arrays keep
 * the length and order set in the inspector, and nothing here checks that their lengths agree with
 * each other or with any index a reader uses.
 */
using UnityEngine;

///this class hold references to desired assets
///it can be placed anywhere in your scene
///parameters are set through the inspector
public class AssetHolder : MonoBehaviour
{
	///Generic Icons
	public Texture IconMoney;
	/// <summary>
	/// Disabled variants are separate references, not derived from their enabled counterparts, so
	/// each must be assigned on its own; a null one is not replaced by anything in this class.
	/// </summary>
	public Texture IconMoneyDisabled;
	public Texture IconBouclier;
	public Texture IconSoin;
	public Texture IconCadreComposition;
	public Texture IconCoeur;
	public Texture IconMovement;
	public Texture IconUpkeep;
	public Texture IconUpkeepDisabled;
	public Texture CadreGauche;
	public Texture CadreDroite;
	public Texture ProfileMask;
	public Texture SelvemexLogo;
	public Texture MultiTitle;
	public GUISkin TrophyUnlockedWindowSkin;
	public Texture TrophyPopupWallpaper;
	public Texture ScoreTexture;
	public Texture GoalTrophy;
	public Texture GoalTrophyBroken;

	///WINDOW SKINS
	public GUISkin BeginTurnWindowSkin;
	/// <summary>
	/// Each skin field holds a reference to a GUISkin asset rather than a copy, so assigning the
	/// same asset to several fields means edits to it show in all of them.
	/// </summary>
	public GUISkin ToolTipWindowSkin;
	public GUISkin UserMenuWindowSkin;
	public GUISkin BeforeFightingWindowSkin;
	public GUISkin CityWindowSkin;
	public GUISkin VDLMWindowSkin;
	public GUISkin SpecialLocationWindowSkin;
	public GUISkin RegionWindowSkin;
	public GUISkin HeroWindowSkin;
	public GUISkin GeneralSubUnitWindowSkin;
	public GUISkin FightingResultWindowSkin;
	public GUISkin EventWindowSkin;
	public GUISkin GeneralWindowSkin;
	public GUISkin SaveLoadWindowSkin;
	public GUISkin ProfileWindowSkin;
	public GUISkin ItemDescriptionWindowSkin;
	public GUISkin ParametersWindowSkin;
	public GUISkin EndWindowSkin;
	public GUISkin DialogWindowSkin;
	public GUISkin EnteringMissionWindowSkin;
	public GUISkin QuestWindowSkin;
	public GUISkin MissionClearedWindowSkin;
	public GUISkin DispensableGoalsNotificationWindowSkin;
	public GUISkin PRIRERENWindowZManagerSkin;
	public GUISkin StandardPopupSkin;
	public GUISkin CreditsManagerSkin;
	public GUISkin ItemReleaseWindowSkin;
	public Texture SelectedSaveTexture;

	///common, but essential textures
	public Texture TopBarUpperLayer;
	public Texture MoneyToken;

	/// <summary>
	/// Arrays such as this one are sized in the inspector; reading an index at or beyond the
	/// assigned length throws an IndexOutOfRangeException, and an unassigned element reads as null.
	/// </summary>
	public Texture[] UnknowUnitTex;
	public Texture ShipToken;
	public Texture AccomplishedGoalVisualTex;
	public Texture FailedGoalVisualTex;
	public Texture[] UnitToUnitButtonDisabledTex;
	public GUISkin[] CivilizationSkins;
	public Texture[] LevelTextures;
	public Texture[] TokenTextures;
	public Texture LifeEmptyTexture;
	public Texture LifeFullTexture;
	public Texture SubUnitWindow_LifeBarEmpty;
	public Texture SubUnitWindow_LifeBarFull;
	public Texture DebugSquareTex;
	public Texture RedCrossTex;
	public Texture[] DetailLevelTextures;
	public Texture SaveButtonDisabledTex;
	public Texture LoadButtonDisabledTex;
	public Texture CityWindowRecruitLayer;
	public Texture CityWindowUpgradeLayer;
	public Texture CityDefenseUpgradeLayer;
	public Texture CityLobbyLayer;
	public Texture CityBuildingsLayer;
	public Texture CityDefensePriceDeco;
	public Texture CityWindowRecruitNoMoneyTexture;
	/// <summary>
	/// The left and right visual arrays are independent, so a reader using one index for both needs
	/// them to have the same length and matching order.
	/// </summary>
	public Texture[] CityUpgradeLeftVisuals;
	public Texture[] CityUpgradeRightVisuals;
	public Texture[] CityDefenseCarrouselVisuals;
	public Texture[] CityStarsLevelTextures;
	public Texture[] RegionWindowVisuals;
	public Texture BuildButtonDisabled;
	public Texture[] EventWindowVisuals;

	public Texture AutoButtonDisabledTex;
	public Texture EscapeButtonDisableTex;
	public Texture MoneyLootVisualTex;
	public Texture MoneyLootVisualTexDisabled;
	public Texture IncomeSymbolTex;
	public Texture GeneralSectionLayer;
	public Texture GeneralItemsInventoryLayer;
	public Texture AntiClockwiseButtonDisabledTex;
	public Texture ClockwiseButtonDisabledTex;
	public Texture ItemsBuyButtonDisabledTex;
	public Texture ItemsBuyButtonTex;
	public Texture ItemsSellButtonDisabledTex;
	public Texture MusicSliderBackgroundTex;
	public Texture MusicSliderThumbTex;
	public Texture EffectsSliderBackgroundTex;
	public Texture EffectsSliderThumbTex;
	public Texture ResolutionSliderBackgroundTex;
	public Texture ResolutionSliderThumbTex;
	public Texture CasqueLeftTex;
	public Texture CasqueRightTex;
	public Texture EndWindowDefeatTex;
	public Texture EndWindowVictoryTex;
	/// <summary>
	/// The enabled and disabled banner arrays are likewise separate; nothing here ties element i of
	/// one to element i of the other.
	/// </summary>
	public Texture[] CivBannerTex;
	public Texture[] CivDisabledBannerTex;
	public Texture LeftTitlePictureTex;
	public Texture RightTitlePictureTex;
	public Texture CarrouselTitleSideTex;
	public Texture CarrouselTitleFlippedSideTex;
	public Texture CarrouselVictoryChoiceTex;
	public Texture CarrouselPlayerNumberChoiceTex;
	public Texture CarrouselDifficultyChoiceTex;
	public Texture CarrouselHardButtonTex;
	public Texture CarrouselHardButtonDisabledTex;
	public Texture CarrouselMediumButtonTex;
	public Texture CarrouselMediumButtonDisabledTex;
	public Texture CarrouselEasyButtonTex;
	public Texture CarrouselEasyButtonDisabledTex;

	///common sound effects
	public AudioClip SoundLandDrop;
	/// <summary>
	/// These clips are plain references: nothing in this class plays them, sets their volume or
	/// checks that they are assigned.
	/// </summary>
	public AudioClip SoundAirDrop;
	public AudioClip SoundSeaDrop;
	public AudioClip SoundShipLoading;
	public AudioClip SoundMenuButtonsBounce;
	public AudioClip SoundOpenWindow;
	public AudioClip SoundCloseWindow;
	public AudioClip SoundWindowTabNavigation;
	public AudioClip SoundWindowCashNoise;
	public AudioClip SoundGoalFailed;
	public AudioClip SoundGoalReached;
	public AudioClip SoundGoalUnlocked;
	public AudioClip SoundValidateButton;
	public AudioClip SoundClic;
	public AudioClip SoundInventoryItemMoved;
	public AudioClip SoundStandardPressButton;
	public AudioClip SoundMoney;
	public AudioClip SoundStartTurn;
	public AudioClip SoundCityUpgrade;
	public AudioClip SoundCivilizationDestruction;
	public AudioClip SoundSelectUnit;
	public AudioClip SoundM3Victory;
	public AudioClip SoundM3Defeat;
	public AudioClip SoundPonay;

	public AudioClip SoundWooooh;
	public AudioClip SoundExecution;
	public AudioClip SoundCharacterCarrouselSelector;

	/// <summary>
	/// Either board music array may be left empty, and no fallback clip is defined here for that
	/// case.
	/// </summary>
	public AudioClip[] BoardOrientalMusics;
	public AudioClip[] BoardOccidentalMusics;

	///confrontation asset
	public Font PowerUpFont;
	/// <summary>
	/// PowerUpFont is the only Font field in the class, and CursorPrefab is the only GameObject
	/// field.
	/// </summary>
	public GUISkin FightingInterfaceSkin;
	public GUISkin EventInterfaceSkin;
	public Texture FightingChronoTexture;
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
	public Texture StrikeButtonDisabledTex;
	public Texture RetreatButtonDisabledTex;
	public Texture Blood;
	public Texture Heal;
	public Texture Skull;
	public GameObject CursorPrefab;

	///confrontation sound fx
	public AudioClip SoundTokensInversion;
	public AudioClip SoundTokensRotation;
	public AudioClip SoundTokenDestruction;
	public AudioClip SoundTokenDestruction4;
	public AudioClip SoundTokenDestruction5;
	public AudioClip SoundShipTokenDestruction;
	public AudioClip SoundBomb;
	public AudioClip SoundPowergaugeFilled;
	public AudioClip SoundPowergaugeUp;
	public AudioClip SoundGetKey;
	public AudioClip SoundMonsterEncounter;
	public AudioClip SoundCombo4;
	public AudioClip SoundCombo5;
	public AudioClip SoundCombo6;
	public AudioClip SoundCombo6More;
	/// <summary>
	/// Unlike the single-clip fields around it, this is an array, so its element count and order
	/// come from the inspector.
	/// </summary>
	public AudioClip[] SoundM3ShiftNoise;

	//music
	public AudioClip[] ConfrontationPlaylist;
	/// <summary>
	/// Each playlist keeps its inspector order; this class neither shuffles, loops nor picks from
	/// them.
	/// </summary>
	public AudioClip[] SeaFightPlaylist;
	public AudioClip[] MonsterFightPlaylist;
	public AudioClip[] OrientalSearchPlaylist;
	public AudioClip[] OccidentalSearchPlaylist;
	public AudioClip[] EventPlaylist;
}
