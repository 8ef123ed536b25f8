using UnityEngine;

/// <summary>
/// Contains informations on the current build
/// </summary>
public static class BuildInfo
{
    /// <summary>
    /// Flag that indicates if the build is a demo build
    /// </summary>
    public const bool DemoVersion = false;

    /// <summary>
    /// The URL to redirect player to to buy the full version
    /// </summary>
    public const string DemoURL = "http://www.store.example";

    /// <summary>
    /// These flags are compile-time constants, so code that branches on them is fixed at build time
    /// and changing the language needs a rebuild.
    /// </summary>
    public const bool UseGermanLocalization = false;

    public const bool UseFrenchLocalization = false;

    public const bool UseEnglishLocalization = true;

    #region Revision and BuildDate Assignments

    // Managed by build script
    private static string _revision = "5105";

    // Managed by build script
    private static string _buildDate = "2011/09/08 15:21:43";
    #endregion Revision and BuildDate Assignments

    /// <summary>
    /// Compilation flag that indicates if the version of the game is a debug version or not (!!!)
    /// </summary>
    public const bool DebugCheatCodes = false;

    /// <summary>
    /// Gets the revision number of the source code of the current build
    /// </summary>
    public static string Revision
    {
        // Returns the value written by the build script; nothing is computed at runtime.
        get { return _revision; }
    }

    /// <summary>
    /// Gets the date of the creation of the build
    /// </summary>
    public static string BuildDate
    {
        // Kept as a preformatted string in year/month/day time order, not as a DateTime.
        get { return _buildDate; }
    }
}
