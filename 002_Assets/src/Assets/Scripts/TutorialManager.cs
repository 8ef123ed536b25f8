/// <summary>
/// Gives the event puzzle the strategic event of the board in progress
/// </summary>
public static class TutorialManager
{
    /// <summary>
    /// Reads through BoardRulesManager and its CurrentEvent, so both must be set when this is
    /// called.
    /// </summary>
    public static int TutorialEvent
    {
        get { return GameSingleton.Instance.BoardRulesManager.CurrentEvent.ID; }
    }
}
