/*
 * Previews a strategic event: title, picture, name, description, annex text and an info block
 * drawn by drawInfosRect2. When the event has a puzzle rule manager, it also shows a challenge
 * button that starts the puzzle through GameSingleton. SetEvent stores the event, takes its rule
 * manager for the board's difficulty and may ask listeners to center on the event's region.
 * Nothing is drawn until an event is set. An event with no rule manager, sub-units or character
 * items uses the shorter "SmallWindow" background.
 */
using PRIREREN;
using UnityEngine;

public class EventPreviewWindow : EventWindow
{
    private bool _isSmallWindow;
    /// <summary>
    /// These are layout fractions: image and text width against window width, and button width and
    /// bottom margin against window height.
    /// </summary>
    public float _imageScale = 0.68f;
    public float _subtitleHeight = 0.06f;

    public float _bottomMarging = 0.085f;
    public float _buttonScale = 0.37f;

    #region Constructor

    public EventPreviewWindow() : base() { }

    #endregion

    #region Events

    //Évènement levé lorsque la fenêtre "EventPreview" est fermée.
    public delegate void EventPreviewWindowClosedHandler();
    public event EventPreviewWindowClosedHandler EventPreviewWindowClosed;

    //Évènement levé lorsque la fenêtre doit changer la région centrée.
    public delegate void EventPreviewWindowRegionCentredHandler(int regionID);
    public event EventPreviewWindowRegionCentredHandler EventPreviewWindowRegionCentred;

    #endregion

    #region Unity Callbacks

    void Start()
    {
        _skin = _assetHolder.EventWindowSkin;
        allowDisplay();
    }

    public override void DrawPRIRERENWindow()
    {
        if (_currentEvent == null)
            return;

        // Size and position are recomputed on every draw, so the window re-centers when the screen
        // size changes.
        _width = _skin.window.normal.background.width;
        _height = _skin.window.normal.background.height;
        _top = (Screen.height - _height) / 2;
        _left = (Screen.width - _width) / 2;

        GUI.skin = _skin;

        if (_ruleManager == null)
        {
            // This is evaluated only when there is no rule manager; an event with neither
            // sub-units nor character items counts as small.
            _isSmallWindow = _currentEvent.SubUnitAtRegion.Count + _currentEvent.PersonnageItemList.Count == 0;

            if (_isSmallWindow)
            {
                // The window height is replaced by the small style's background height, and the
                // spacing fractions below use that height.
                _height = _skin.GetStyle("SmallWindow").normal.background.height;
                GUILayout.BeginArea(new Rect(_left, _top, _width, _height), _skin.GetStyle("SmallWindow"));
                eventPreviewWindowDisplay(0);
                GUILayout.EndArea();
                return;
            }
        }

        GUILayout.BeginArea(new Rect(_left, _top, _width, _height), _skin.window);
        eventPreviewWindowDisplay(0);
        GUILayout.EndArea();
    }

    private void eventPreviewWindowDisplay(int id)
    {

        GUILayout.BeginVertical();
        GUILayout.Space((_isSmallWindow ? 0.09f : 0.08f) * _height);

        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        GUILayout.Label(LocalizationManager.Instance.GetString("Events/WindowTitle"), _skin.GetStyle("Title"));
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        GUILayout.FlexibleSpace();


        Texture eventTexture = _assetHolder.EventWindowVisuals[_currentEvent.TypeID];

        float width = _width * _imageScale;
        // The picture is 68% of the window width, with its height set by aspect ratio; a 512x256
        // texture in a 600-wide window becomes 408x204.
        float height = width * eventTexture.height / eventTexture.width;

        GUILayout.Label(eventTexture, GUILayout.Width(width), GUILayout.Height(height));
        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.BeginHorizontal();

        GUILayout.FlexibleSpace();

        GUILayout.Label(_currentEvent.Name.OutputString, _skin.GetStyle("EventName"), GUILayout.Width(width));

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();


        GUILayout.BeginHorizontal();

        GUILayout.FlexibleSpace();

        GUILayout.BeginVertical();

        GUILayout.Label(_currentEvent.Description.OutputString, GUILayout.Width(_imageScale * _width));

        GUILayout.FlexibleSpace();

        GUILayout.Label(_currentEvent.Annexe.OutputString, GUILayout.Width(_imageScale * _width));


        GUILayout.EndVertical();

        GUILayout.FlexibleSpace();

        GUILayout.EndHorizontal();

        GUILayout.FlexibleSpace();

        drawInfosRect2();

        GUILayout.FlexibleSpace();

        if (_ruleManager != null)
        {
            GUILayout.BeginHorizontal();

            GUILayout.FlexibleSpace();

            // The challenge button's width is a fraction of the window height (222 pixels for a
            // height of 600), and its height follows the style texture's aspect ratio.
            width = _height * _buttonScale;
            height = width * _skin.GetStyle("DefiButton").normal.background.height / _skin.GetStyle("DefiButton").normal.background.width;

            if (GUILayout.Button(LocalizationManager.Instance.GetString(LocalizationID.DefiButton), _skin.GetStyle("DefiButton"), GUILayout.Width(width), GUILayout.Height(height)))
            {
                GameSingleton.Instance.StartPuzzle(_ruleManager);
            }

            GUILayout.FlexibleSpace();

            GUILayout.EndHorizontal();
        }

        GUILayout.Space(_bottomMarging * _height);

        GUILayout.EndVertical();

        if (GUI.Button(new Rect(_width * 23f / 32, _height * 57f / 64, 61.57f, 52.17f), string.Empty))
        {
            // Listeners are notified before the window closes.
            EventPreviewWindowClosed();
            closeWindow();
        }
    }

    #endregion

    #region Public Methods

    public void SetEvent(StrategicEvent eventToDisplay)
    {
        _currentEvent = eventToDisplay;
        // The rule manager depends on the board's difficulty; when it is null, no challenge button
        // is shown.
        _ruleManager = _currentEvent.GetRuleManager(_boardRulesManager.Difficulty);

        // A FocusedRegion of 0 means the event has no region to center on.
        if (_currentEvent.FocusedRegion != 0)
            EventPreviewWindowRegionCentred(_currentEvent.FocusedRegion);
    }

    #endregion
}
