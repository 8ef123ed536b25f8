/*
 * Declares shared enumerations for civilizations, damage and token kinds, difficulty, buildings,
 * graphics quality, locales, regions and puzzle sound contexts.
 */
namespace PRIREREN.Enums
{
    public enum CivilizationType
    {
        Rome,
        Carthage,
        Egypte,
        Grece,
        Perse,
        Monster,
        Barbare,
    }

    public enum DamageType
    {
        CLOSE_DAMAGE_TYPE,
        SPEED_DAMAGE_TYPE,
        DISTANCE_DAMAGE_TYPE,
        MYSTIQUE_DAMAGE_TYPE,
        SPECIAL_DAMAGE_TYPE,
        PERSONNAGE_DAMAGE_TYPE,
        ITEM_DAMAGE_TYPE
    }

    public enum Difficulty
    {
        Easy,
        Medium,
        Hard
    }

    public enum BuildingType
    {
        Caserne,
        Ecurie,
        Fort,
        Temple,
        Tir,
    }

    public enum TokenType
    {
        CorpsACorps,
        Rapide,
        Distance,
        Mystique,
        Tactique,
        Personnage,
        Bateau,
        Bomb,
        Event0,
        Event1,
        Event2,
        Event3,
        Event4,
        Key,
        Monster,
        Search0,
        Search1,
        Search2,
        Search3
    }

    public enum GraphicsQuality
    {
        Low,
        Medium,
        High
    }

    public enum LocaleID
    {
        /// <summary>
        /// These values match the standard Windows locale identifiers, so casting a LocaleID to int
        /// gives that identifier directly; the other enums count up from zero.
        /// </summary>
        English = 1033,
        French = 1036,
        German = 1031
    }

    public enum RegionType
    {
        Sea,
        City,
        VDLM,
        Search,
        Monster,
        Capital,
        /// <summary>
        /// None comes last, so its underlying value is 6, not 0; a default-initialised RegionType
        /// is therefore Sea.
        /// </summary>
        None
    }

    public enum PuzzleSoundContext
    {
        Strike,
        Death
    }
}
