/*
 * Shows a short goal notification with a trophy icon, a status title and the goal's localized
 * label, then removes itself. The caller passes the goal state through SetGoalToDisplay, which
 * also plays the matching sound. Start centers the window from its skin and starts a coroutine.
 * The coroutine waits until this is the only PRIRERENWindow component on the object, shows the
 * notification for three seconds and then destroys the component.
 */
using UnityEngine;
using System.Collections;
using PRIREREN;

public class DispensableGoalsNotificationWindow : PRIRERENWindow
{
    #region Attributes

    private string _goalLabelID;
    private bool _accomplishmentStatus;
    private bool _useForUnlocking;
    private bool _doDisplay = false;
    #endregion

    #region Position offsets
    /// <summary>
    /// These are pixel offsets inside the window: x0/y0 place the trophy and x1/y1 place the title
    /// and description column.
    /// </summary>
    public float x0 = 20f;
    public float y0 = 37f;

    public float x1 = 152f;
    public float y1 = 25f;
    #endregion

    #region Constructor
    public DispensableGoalsNotificationWindow() : base() { }
    #endregion

    #region Unity Callbacks

    void Awake()
    {
        // This is cleared in Awake, before Start runs; this window's sound comes from
        // SetGoalToDisplay instead.
        _playSoundAtStartup = false;
    }

    void Start()
    {
        _skin = _assetHolder.DispensableGoalsNotificationWindowSkin;
        _width = _skin.window.normal.background.width;
        _height = _skin.window.normal.background.height;
        _top = (Screen.height - _height) / 2;
        _left = (Screen.width - _width) / 2;

        StartCoroutine(coDisplayGoalNotification());
        allowDisplay();
    }

    private IEnumerator coDisplayGoalNotification()
    {
        // Drawing stays off while other PRIRERENWindow components share this GameObject, so the
        // notification waits behind them frame by frame.
        while (GetComponents<PRIRERENWindow>().Length != 1)
            yield return new WaitForEndOfFrame();
        _doDisplay = true;

        yield return new WaitForSeconds(3f);

        // This removes only this component, not the GameObject.
        Destroy(this);
    }

    public override void DrawPRIRERENWindow()
    {
        if (_doDisplay)
        {
            GUI.skin = _skin;
            GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);

            dispensableGoalsNotificationWindowDisplay(0);

            GUI.EndGroup();
        }
    }

    private void dispensableGoalsNotificationWindowDisplay(int id)
    {
        GUI.BeginGroup(new Rect(0, 0, _width, _height));

        // The whole trophy is shown when the goal is accomplished or used for unlocking; the
        // broken trophy is shown otherwise.
        Texture goalCheckTexture = _accomplishmentStatus ? _assetHolder.GoalTrophy : _useForUnlocking ? _assetHolder.GoalTrophy : _assetHolder.GoalTrophyBroken;

        Rect trophyRect = new Rect(x0, y0, goalCheckTexture.width, goalCheckTexture.height);

        Rect titleRect = new Rect(x1, y1, _width * 0.9f - x1, _height / 2);

        // The title checks accomplishment first, then unlocking, and falls back to the
        // unaccessible-goals text.
        string title = _accomplishmentStatus ? LocalizationManager.Instance.GetString(LocalizationID.PendingGoalCompleted) : _useForUnlocking ? LocalizationManager.Instance.GetString(LocalizationID.LockedGoalCompleted) : LocalizationManager.Instance.GetString(LocalizationID.UnaccessibleGoals);

        GUI.DrawTexture(trophyRect, goalCheckTexture);

        GUI.Label(titleRect, title, _skin.GetStyle("TitleLabel"));

        // The goal label sits in the bottom third, spanning from x1 to 90% of the window width.
        GUI.Label(new Rect(x1, _height * 2/3, _width * 0.9f - x1, _height / 3), LocalizationManager.Instance.GetString(_goalLabelID), _skin.GetStyle("DescriptionLabel"));

        GUI.EndGroup();
    }

    #endregion

    #region Public Methods

    public void SetGoalToDisplay(bool accomplishmentStatus, bool useForUnlocking, string goalLabelID)
    {
        _goalLabelID = goalLabelID;
        _accomplishmentStatus = accomplishmentStatus;
        _useForUnlocking = useForUnlocking;


        // The sound checks unlocking before accomplishment, so a goal that is both accomplished
        // and unlocking plays the unlocked sound under the completed-goal title.
        if (useForUnlocking)
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundGoalUnlocked, SaveManager.Instance.SoundVolume);
        } 
       else if (accomplishmentStatus)
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundGoalReached, SaveManager.Instance.SoundVolume);
        }
       else
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundGoalFailed, SaveManager.Instance.SoundVolume);
        }
    }

    #endregion
}
