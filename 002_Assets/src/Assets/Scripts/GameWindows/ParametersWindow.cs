/*
 * Shows the options screen as immediate-mode GUI redrawn every frame, either as the parameters
 * panel or, while help is open, as a set of full-screen help pages. Start reads the screen's
 * resolution list and the available locales once, and every later draw uses them. Volume, locale
 * and cursor changes take effect at once. A resolution or fullscreen choice stays pending until
 * the test button applies it and a popup confirms or reverts it. Subscribers to ResolutionChanged
 * are told after each applied or reverted change, and closing the window saves the global options.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using PRIREREN;
using PRIREREN.Enums;

using UnityEngine;

/// <summary>
/// Displays the parameters of the game.
/// </summary>
public class ParametersWindow : PRIRERENWindow
{
    /// <summary>
    /// Raised by coNotifyResolutionChanged two frame ends after a resolution is applied or reverted
    /// from this window.
    /// </summary>
    public delegate void ResolutionChangedHandler();
    /// <summary>
    /// The null check in coNotifyResolutionChanged means nothing happens when there are no
    /// subscribers.
    /// </summary>
    public event ResolutionChangedHandler ResolutionChanged;

    #region Fields

    /// <summary>
    /// The locale whose flag is shown; the carousel buttons step through _availableLocales and
    /// apply each step right away through SetLocale.
    /// </summary>
    private LocaleID		_selectedLocale;
    private List<LocaleID>	_availableLocales = new List<LocaleID>();
    /// <summary>
    /// The pending fullscreen choice; when it differs from Screen.fullScreen, the test button is
    /// shown.
    /// </summary>
    private bool			_newFullScreen;
    /// <summary>
    /// When true, DrawPRIRERENWindow draws only the help pages until their exit button clears it.
    /// </summary>
    private bool			_showHelp;
    private GUIStyle		_wallpaperStyle;
    private bool			_isIngame;

    // Available resolutions of at least 800x600 with a ratio of at least 4/3
    private List<Resolution> _availableResolutions = new List<Resolution>();
    /// <summary>
    /// Index into _availableResolutions of the applied resolution; it is -1 until Start finds or
    /// guesses one, and only the Confirmed popup handler changes it afterwards.
    /// </summary>
    private int _resolutionID = -1;
    /// <summary>
    /// Thumb position in slider units, from 0 to the functional slider width; -1 means it has not
    /// been computed yet, because that width is only known while drawing.
    /// </summary>
    private float _resolutionSliderPos = -1f;

    // Help
    private int _helpPage = 1;
    /// <summary>
    /// Help pages are numbered from 1 up to this count, and the page buttons keep _helpPage in that
    /// range.
    /// </summary>
    private static int _nbHelpPage = 9;

    #endregion

    /// <summary>
    /// Runs once. It sets the window size from the wallpaper texture, builds the resolution list,
    /// picks the current index and then reads the locale state.
    /// </summary>
    private void Start()
    {
        // Only a board or puzzle game manager counts as in game; in that case the credits button,
        // resolution slider, toggles and quality choices are hidden.
        _isIngame = _gameManager is BoardGameManager ||
            _gameManager is PuzzleGameManager;
        _skin = _assetHolder.ParametersWindowSkin;
        // Only the presence of any game manager decides the wallpaper, so any manager type other
        // than board or puzzle still gets the compact wallpaper without the in-game layout.
        _wallpaperStyle = _gameManager
            ? _skin.GetStyle("Compact_Wallpaper")
            : _skin.GetStyle("Large_Wallpaper");
        // The window is exactly the size of the wallpaper texture, so a different texture changes
        // the whole layout.
        this._width = _wallpaperStyle.normal.background.width;
        this._height = _wallpaperStyle.normal.background.height;

        // retrieve all the screen resolutions of at least 800x600 that are 4/3 or wider
        Resolution[] resolutions = Screen.resolutions;
        Logger.Log("Current resolution is " + Screen.width + "x" + Screen.height);
        Logger.Log("Available resolutions:");
        foreach (Resolution res in resolutions)
        {
            // For example, 1280x1024 gives 1.25 and is dropped, while 1280x720 gives about 1.78
            // and is kept; Approximately keeps 4/3 modes such as 1024x768 even if the float
            // division lands just under 4/3.
            float ratio = (float)res.width / (float)res.height;
            if (res.width >= 800 && res.height >= 600 &&
                (ratio >= 4f / 3f || Mathf.Approximately(ratio, 4f / 3f)))
            {
                string txt = res.width + "x" + res.height;
                if (Screen.width == res.width && Screen.height == res.height)
                {
                    // Count before the Add is the index this resolution is about to take.
                    _resolutionID = _availableResolutions.Count;
                    txt += " *";
                }
                Logger.Log(txt);
                _availableResolutions.Add(res);
            }
        }

        if (_resolutionID == -1)
        {
            if (_availableResolutions.Count > 0)
            {
                Logger.Log("Resolution not found... guessing");
                _resolutionID = 0;
                // Fallback: index 0 unless an entry has the screen's width, in which case the last
                // such entry wins, since the loop does not break.
                for (int i = 0; i < _availableResolutions.Count; i++)
                {
                    if (Screen.width == _availableResolutions[i].width)
                    {
                        _resolutionID = i;
                    }
                }
            }
            else
            {
                // Possible configuration:
                // There is no available resolution! Yuh!
                // (which may happens on Linux when using Unity as a native player!)
                Logger.Log("No available resolution...");

                // Let's put helpers for testing
                _availableResolutions.Add(new Resolution
                    {
                        width = Screen.width,
                        height = Screen.height
                    });
                _resolutionID = 0; // and we hope that _availableResolutions is correctly set

                if (Application.isEditor)
                {
                    _availableResolutions.Add(new Resolution
                    {
                        width = 800,
                        height = 600
                    });
                    _availableResolutions.Add(new Resolution
                    {
                        width = 1024,
                        height = 768
                    });
                    _availableResolutions.Add(new Resolution
                    {
                        width = 1680,
                        height = 1050
                    });
                }
            }
        }

        // The pending fullscreen choice starts equal to the real state, so the test button is
        // hidden until something changes.
        _newFullScreen = Screen.fullScreen;
        _availableLocales = GameSingleton.Instance.GetAvailableLocales();
        _selectedLocale = SaveManager.Instance.LocaleID;

        // Comes last, after every field the draw code reads has been set.
        base.allowDisplay();
    }
    
    public override void DrawPRIRERENWindow()
    {
        // Help mode replaces the panel entirely; nothing else is drawn that frame.
        if (_showHelp)
        {
            ShowHelp();
            return;
        }

        // Re-centred every frame so it follows resolution changes, e.g. a 1024x768 window on a
        // 1280x800 screen gets left 128 and top 16.
        _top = (Screen.height - _height) / 2f;
        _left = (Screen.width - _width) / 2f;

        GUI.skin = _skin;
        // Clicking credits adds a CreditsManager to this object, and while one exists the panel is
        // not drawn.
        if (FindObjectOfType(typeof(CreditsManager)) == null)
        {
            GUI.BeginGroup(new Rect(_left, _top, _width, _height), _wallpaperStyle);
            parametersWindowDisplay(0);
            GUI.EndGroup();
        }
    }

    /* PRIVATE METHODS */

    private void parametersWindowDisplay(int id)
    {
        // Drawn before the full-window group opens, in the wallpaper group's coordinates; a null
        // revision shows the development text.
        GUI.Label(
            new Rect(_width * 0.04f, _height * 0.93f, _width * 0.5f, _height * 0.1f),
            (BuildInfo.Revision == null ? "Development version" : "Build " + BuildInfo.Revision),
            _skin.GetStyle("RevisionLabel")
        );

        GUI.BeginGroup(new Rect(0, 0, _width, _height));

        // title widget
        float centerWidgetWidth = _width * 3f / 5f;
        float centerWidgetHeight = (_isIngame) ? (_height * 1 / 7f) : (_height * 0.12f);
        Rect centerWidgetRect = new Rect(
            (_width - centerWidgetWidth) / 2f,
            (_isIngame) ? (_height * 0.067f) : (_height * 0.047f),
            centerWidgetWidth,
            centerWidgetHeight
        );
        GUI.BeginGroup(centerWidgetRect);
        // Each side texture is scaled to the title box height keeping its aspect, e.g. a 64x128
        // texture in a 100-high box is drawn 50 wide.
        float leftWidth = _assetHolder.CasqueLeftTex.width * centerWidgetHeight / _assetHolder.CasqueLeftTex.height;
        GUI.DrawTexture(
            new Rect(0, 0, leftWidth, centerWidgetHeight),
            _assetHolder.CasqueLeftTex
        );
        float rightWidth = _assetHolder.CasqueRightTex.width * centerWidgetHeight / _assetHolder.CasqueRightTex.height;
        GUI.DrawTexture(
            new Rect(centerWidgetWidth - rightWidth, 0f, rightWidth, centerWidgetHeight),
            _assetHolder.CasqueRightTex
        );
        GUI.Label(
            new Rect(0, 0, centerWidgetWidth, centerWidgetHeight),
            LocalizationManager.Instance.GetString(LocalizationID.GameParameters),
            _skin.GetStyle("Title")
        );
        GUI.EndGroup();

        GUIStyle creditsButtonStyle = _skin.GetStyle("CreditsButton");
        float toolbarWidth = _width;
        float toolbarHeight = creditsButtonStyle.normal.background.height;

        // toolbar widget
        GUI.BeginGroup(new Rect(0, 122, toolbarWidth, toolbarHeight));

        // flag and language chooser
        float languageWidgetWidth = 170;
        float languageWidgetHeight = toolbarHeight;
        GUI.BeginGroup(new Rect(_isIngame ? 115 : 25, 0, languageWidgetWidth, languageWidgetHeight));

        // Loaded every frame from the locale's folder, so changing _selectedLocale swaps the flag
        // on the next draw.
        Texture flagTex = Resources.Load("Locales/" + _selectedLocale + "/Flag") as Texture;

        float tHeight = languageWidgetHeight;
        // The flag fills the widget height and keeps its aspect.
        float tWidth = (tHeight * flagTex.width) / flagTex.height;
        GUI.DrawTexture(
            new Rect((languageWidgetWidth - tWidth) / 2f, (languageWidgetHeight - tHeight) / 2f, tWidth, tHeight),
            flagTex
        );

        // With one locale or none, the carousel arrows are not drawn.
        if (_availableLocales.Count > 1)
        {
            GUIStyle leftButtonStyle = _skin.GetStyle("LinguisticCarrouselLeftButton");
            float leftButtonHeight = languageWidgetHeight * 0.5f;
            float leftButtonWidth = (leftButtonHeight * leftButtonStyle.normal.background.width) / leftButtonStyle.normal.background.height;
            if (GUI.Button(
                new Rect(
                    0,
                    (languageWidgetHeight - leftButtonHeight) / 2f,
                    leftButtonWidth,
                    leftButtonHeight
                ),
                string.Empty,
                leftButtonStyle
            ))
            {
                // Adding Count before subtracting keeps the index non-negative, e.g. with 3
                // locales, stepping left from index 0 gives (0 + 3 - 1) % 3 = 2, wrapping to the
                // last locale.
                _selectedLocale = _availableLocales[(_availableLocales.IndexOf(_selectedLocale) + _availableLocales.Count - 1) % _availableLocales.Count];
                GameSingleton.Instance.SetLocale(_selectedLocale);
            }

            GUIStyle rightButtonStyle = _skin.GetStyle("LinguisticCarrouselRightButton");
            float rightButtonHeight = leftButtonHeight;
            float rightButtonWidth = (rightButtonHeight * rightButtonStyle.normal.background.width) / rightButtonStyle.normal.background.height;
            if (GUI.Button(
                new Rect(
                    languageWidgetWidth - rightButtonWidth,
                    (languageWidgetHeight - rightButtonHeight) / 2f,
                    rightButtonWidth,
                    rightButtonHeight
                ),
                string.Empty,
                rightButtonStyle
            ))
            {
                // Wraps forward, e.g. with 3 locales index 2 goes to (2 + 1) % 3 = 0.
                _selectedLocale = _availableLocales[(_availableLocales.IndexOf(_selectedLocale) + 1) % _availableLocales.Count];
                GameSingleton.Instance.SetLocale(_selectedLocale);
            }
        }

        GUI.EndGroup();

        // credits button
        if (!_isIngame)
        {
            float creditsButtonWidth = creditsButtonStyle.normal.background.width;
            float creditsButtonHeight = creditsButtonStyle.normal.background.height;
            Rect creditsButtonRect = new Rect(
                206,
                0,
                creditsButtonWidth,
                creditsButtonHeight
            );
            // The label below is drawn over the empty-text button so the caption is localized.
            if (GUI.Button(
                creditsButtonRect,
                string.Empty,
                creditsButtonStyle
            ))
            {
                // display credits
                gameObject.AddComponent<CreditsManager>();
            }
            GUI.Label(
                creditsButtonRect,
                LocalizationManager.Instance.GetString(LocalizationID.GameCredits),
                _skin.GetStyle("CreditsButtonLabel")
            );
        }

        // help button
        GUIStyle helpButtonStyle = _skin.GetStyle("HelpButton");
        float helpButtonWidth = helpButtonStyle.normal.background.width;
        float helpButtonHeight = helpButtonStyle.normal.background.height;

        // Resets to the first page; the help view replaces the panel from the next draw.
        if (GUI.Button(
            new Rect(
                (_isIngame) ? 330 : 420,
                0,
                helpButtonWidth,
                helpButtonHeight
            ),
            LocalizationManager.Instance.GetString(LocalizationID.GameHelp),
            helpButtonStyle
        ))
        {
            _helpPage = 1;
            _showHelp = true;
        }

        GUI.EndGroup(); // end of toolbar widget


        // 64x64 fonctional resolution
        float functionalWidth = _width;
        // In game the middle area gets the full window height because the lower toggles and
        // quality row are not drawn.
        float functionalHeight = _isIngame ? (_height) : (_height * 0.65f);
        // The middle widget starts below the toolbar, with a fixed gap of 60.
        float toolbarAndMarge = toolbarHeight + 60;

        // middle widget
        GUI.BeginGroup(new Rect(0, toolbarAndMarge, functionalWidth, functionalHeight));

        // music slider
        float widgetWidth = functionalWidth * 48f / 64f;
        float widgetHeight = 0f;

        // adapt to window width (or height ???)
        float backgroundWidth = widgetWidth * 38f / 64f;
        // just in case theu are not square shaped background/thumb textures
        widgetHeight = backgroundWidth * _assetHolder.MusicSliderBackgroundTex.height / _assetHolder.MusicSliderBackgroundTex.width;
        float backgroundHeight = widgetHeight;
        float thumbHeight = backgroundHeight;
        float thumbWidth = thumbHeight * _assetHolder.MusicSliderThumbTex.width / _assetHolder.MusicSliderThumbTex.height;

        // The three slider rows sit at 12/64, 23/64 and 34/64 of the middle area's height, and
        // each ends at 53/64 of its width.
        float top = functionalHeight * 12f / 64f;
        float left = functionalWidth * 53f / 64f;
        // The thumb travels the background width minus its own width, so it never runs past the
        // right edge.
        float sliderWidth = backgroundWidth - thumbWidth;

        GUI.BeginGroup(new Rect(left - widgetWidth, top, widgetWidth, widgetHeight));
        GUI.DrawTexture(                     // background
            new Rect(widgetWidth - backgroundWidth, 0, backgroundWidth, widgetHeight),
            _assetHolder.MusicSliderBackgroundTex
        );
        // For example, with a 200-wide background and a 20-wide thumb, volume 0.5 puts the thumb
        // 90 past the background's left edge.
        GUI.DrawTexture(
            new Rect(                    // thumb position 0=left 1=right
                widgetWidth - backgroundWidth + SaveManager.Instance.MusicVolume 
                * sliderWidth, 0, thumbWidth, thumbHeight
            ),
            _assetHolder.MusicSliderThumbTex
        );

        // func res = Screen/32
        float horizontalMarge = backgroundWidth * 2f / 32f;

        // "InvisibleElement" is the style of the invisible thumbnail.
        // the visible thumbnail is drawn in the above by using
        // the background texture ofthat style

        // the actual slider is one functionnal unit shorter that the
        // display slider to ensure that the thumbnail won't be
        // out if the width properly.
        // then the actual slider is moved one unit to the right
        SaveManager.Instance.MusicVolume = GUI.HorizontalSlider(
            new Rect(widgetWidth - backgroundWidth + horizontalMarge, 0, backgroundWidth - horizontalMarge * 2f, widgetHeight),
            SaveManager.Instance.MusicVolume,
            0f, 1f, _skin.GetStyle("InvisibleElement"), _skin.GetStyle("InvisibleElement")
        );

        // The label fills the space left of the slider background, shortened by 1/16 so it does
        // not touch it.
        GUI.Label(
            new Rect(0, 0, (widgetWidth - backgroundWidth) * 15f / 16f, widgetHeight),
            LocalizationManager.Instance.GetString(LocalizationID.GameMusicVolume),
            _skin.GetStyle("SliderLabel")
        );

        GUI.EndGroup();

        // sound effects slider widget
        widgetWidth = functionalWidth * 48f / 64f;

        // adapt to window width (or height ???)
        backgroundWidth = widgetWidth * 38f / 64f;
        // just in case theu are not square shaped background/thumb textures
        widgetHeight = backgroundWidth * _assetHolder.EffectsSliderBackgroundTex.height / _assetHolder.EffectsSliderBackgroundTex.width;
        backgroundHeight = widgetHeight;
        thumbHeight = backgroundHeight;
        thumbWidth = thumbHeight * _assetHolder.EffectsSliderThumbTex.width / _assetHolder.EffectsSliderThumbTex.height;

        top = functionalHeight * 23f / 64f;
        left = functionalWidth * 53f / 64f;
        sliderWidth = backgroundWidth - thumbWidth;

        GUI.BeginGroup(new Rect(left - widgetWidth, top, widgetWidth, widgetHeight));
        GUI.DrawTexture(                     // background
            new Rect(widgetWidth - backgroundWidth, 0, backgroundWidth, widgetHeight),
            _assetHolder.EffectsSliderBackgroundTex
        );
        GUI.DrawTexture(
            new Rect(                    // thumb position 0=left 1=right
                widgetWidth - backgroundWidth + SaveManager.Instance.SoundVolume
                * sliderWidth, 0, thumbWidth, thumbHeight
            ),
            _assetHolder.EffectsSliderThumbTex
        );

        // func res = Screen/32
        horizontalMarge = backgroundWidth * 2f / 32f;
        // Writes straight into SaveManager every frame; the values reach storage when closeWindow
        // calls SaveGlobal.
        SaveManager.Instance.SoundVolume = GUI.HorizontalSlider(
            new Rect(horizontalMarge + widgetWidth - backgroundWidth, 0, backgroundWidth - horizontalMarge * 2f, widgetHeight),
            SaveManager.Instance.SoundVolume,
            0f, 1f, _skin.GetStyle("InvisibleElement"), _skin.GetStyle("InvisibleElement")
        );

        GUI.Label(
            new Rect(0, 0, (widgetWidth - backgroundWidth) * 15f / 16f, widgetHeight),
            LocalizationManager.Instance.GetString(LocalizationID.GameEffectVolume),
            _skin.GetStyle("SliderLabel")
        );

        GUI.EndGroup();

        // Defaults to the applied index, so in game, where the slider is hidden, no pending change
        // is ever detected.
        int newResolutionID = _resolutionID;

        // resolution slider widget
        widgetWidth = functionalWidth * 48f / 64f;

        // adapt to window width (or height ???)
        backgroundWidth = widgetWidth * 38f / 64f;
        // The real slider spans 28/32 of the background, starting 2/32 in from its left edge.
        float functionalResolutionSliderWidth = backgroundWidth * 28f / 32f;

        if (!_isIngame)
        {
            // just in case their are not square shaped background/thumb textures
            widgetHeight = backgroundWidth * _assetHolder.ResolutionSliderBackgroundTex.height / _assetHolder.ResolutionSliderBackgroundTex.width;
            backgroundHeight = widgetHeight;
            thumbHeight = backgroundHeight;
            thumbWidth = thumbHeight * _assetHolder.ResolutionSliderThumbTex.width / _assetHolder.ResolutionSliderThumbTex.height;

            top = functionalHeight * 34f / 64f;
            left = functionalWidth * 53f / 64f;

            GUI.BeginGroup(new Rect(left - widgetWidth, top, widgetWidth, widgetHeight));
            GUI.DrawTexture(                     // background
                new Rect(widgetWidth - backgroundWidth, 0, backgroundWidth, widgetHeight),
                _assetHolder.ResolutionSliderBackgroundTex
            );

            // func res = Screen/32
            horizontalMarge = backgroundWidth * 2f / 32f;

            // Computed lazily on the first draw, because the functional width depends on the
            // window size.
            if (_resolutionSliderPos < 0f)
            {
                _resolutionSliderPos = sliderPosForResolution(_resolutionID, functionalResolutionSliderWidth);
            }

            _resolutionSliderPos = GUI.HorizontalSlider(
                new Rect(horizontalMarge + widgetWidth - backgroundWidth, 0, functionalResolutionSliderWidth, widgetHeight),
                _resolutionSliderPos,
                0f, functionalResolutionSliderWidth, _skin.GetStyle("InvisibleElement"), _skin.GetStyle("InvisibleElement")
            );
            // Truncates to an index, e.g. with 5 resolutions and width 100, position 60 gives
            // (int)(0.6 * 4) = 2, and only the exact right end reaches the last entry.
            newResolutionID = (int)(_resolutionSliderPos / functionalResolutionSliderWidth * (_availableResolutions.Count - 1));

            // Both branches draw the thumb snapped to an index position from
            // sliderPosForResolution rather than the raw drag position; only the index differs.
            if (newResolutionID != _resolutionID)
            {
                GUI.DrawTexture(
                    new Rect(
                        widgetWidth - backgroundWidth + sliderPosForResolution(newResolutionID, functionalResolutionSliderWidth) - 1,
                        0,
                        thumbWidth,
                        widgetHeight
                    ),
                    _assetHolder.ResolutionSliderThumbTex
                );
            }
            else
            {
                GUI.DrawTexture(                    // thumb position 0=left 1=right
                    new Rect(
                        widgetWidth - backgroundWidth + sliderPosForResolution(_resolutionID, functionalResolutionSliderWidth) - 1,
                        0,
                        thumbWidth,
                        widgetHeight
                    ),
                    _assetHolder.ResolutionSliderThumbTex
                );
            }

            GUI.Label(
                new Rect(0, 0, (widgetWidth - backgroundWidth) * 15f / 16f, widgetHeight),
                LocalizationManager.Instance.GetString(LocalizationID.GameResolution),
                _skin.GetStyle("SliderLabel")
            );

            GUI.EndGroup();	// end of resolution slider widget

            // Drawn after the slider group closes, in middle-widget coordinates, so the pending
            // resolution text is laid over the slider background.
            GUI.Label(
                new Rect(left - backgroundWidth, top, backgroundWidth, widgetHeight),
                _availableResolutions[newResolutionID].width + "x" +
                    _availableResolutions[newResolutionID].height,
                _skin.GetStyle("ResolutionLabel")
            );
        }

        GUI.EndGroup();	// end of middle widget




        if (!_isIngame)
        {
            float wWidth = functionalWidth;
            // The toggles and quality row fill the bottom 27% of the window.
            float wHeight = _height * 0.73f;
            float rHeight = _height - wHeight;
            // toggles and qualities widget
            GUILayout.BeginArea(new Rect(
                0,
                wHeight,
                wWidth,
                rHeight
            ));

            GUILayout.BeginVertical();

            GUILayout.BeginHorizontal(GUILayout.Height(_skin.toggle.normal.background.height));
            GUILayout.FlexibleSpace();

            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            GUILayout.Label(
                LocalizationManager.Instance.GetString(LocalizationID.GameFullscreen),
                _skin.GetStyle("SliderLabel")
            );
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();

            // Only a pending choice; Screen is changed only through the test button below.
            _newFullScreen = GUILayout.Toggle(
                _newFullScreen, string.Empty,
                GUILayout.Width(_skin.toggle.normal.background.width),
                GUILayout.Height(_skin.toggle.normal.background.height)
                );

            GUILayout.FlexibleSpace();

            GUILayout.BeginVertical();
            GUILayout.FlexibleSpace();
            GUILayout.Label(
                LocalizationManager.Instance.GetString(LocalizationID.GameCursor),
                _skin.GetStyle("SliderLabel")
            );
            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();

            bool hardwareCursor = GUILayout.Toggle(
                SaveManager.Instance.HardwareCursor, string.Empty,
                GUILayout.Width(_skin.toggle.normal.background.width),
                GUILayout.Height(_skin.toggle.normal.background.height)
                );

            // Unlike the volumes, a cursor change is saved at once and only when the value
            // changes.
            if (hardwareCursor != SaveManager.Instance.HardwareCursor)
            {
                SaveManager.Instance.HardwareCursor = hardwareCursor;
                SaveManager.Instance.SaveGlobal();
            }

            GUILayout.FlexibleSpace();

            GUILayout.EndHorizontal();

            GUILayout.Space(15f);


            GUILayout.BeginHorizontal();

            

            GUILayout.Label(
                LocalizationManager.Instance.GetString(LocalizationID.GameGraphicsQuality),
                _skin.GetStyle("SliderLabel"),
                GUILayout.Width(_width * 0.34f)
            );

            GUILayout.Space(45f);

            GUILayout.BeginHorizontal(GUILayout.Width(208f));

            // Each toggle is on when the current level matches. A toggle already on returns true
            // every frame, so its body reassigns the same level and saved quality each frame. The
            // saved names map Good to Low, Beautiful to Medium and Fantastic to High.
            if (GUILayout.Toggle(
                (QualitySettings.currentLevel == QualityLevel.Good), string.Empty,
                _skin.GetStyle("QualityLow"),
                GUILayout.Width(_skin.GetStyle("QualityLow").normal.background.width),
                GUILayout.Height(_skin.GetStyle("QualityLow").normal.background.height)
            ))
            {
                QualitySettings.currentLevel = QualityLevel.Good;
                SaveManager.Instance.GraphicsQuality = GraphicsQuality.Low;
            }

            GUILayout.FlexibleSpace();

            if (GUILayout.Toggle(
                (QualitySettings.currentLevel == QualityLevel.Beautiful), string.Empty,
                _skin.GetStyle("QualityMedium"),
                GUILayout.Width(_skin.GetStyle("QualityMedium").normal.background.width),
                GUILayout.Height(_skin.GetStyle("QualityMedium").normal.background.height)
            ))
            {
                QualitySettings.currentLevel = QualityLevel.Beautiful;
                SaveManager.Instance.GraphicsQuality = GraphicsQuality.Medium;
            }

            GUILayout.FlexibleSpace();

            if (GUILayout.Toggle(
                (QualitySettings.currentLevel == QualityLevel.Fantastic), string.Empty,
                _skin.GetStyle("QualityHigh"),
                GUILayout.Width(_skin.GetStyle("QualityHigh").normal.background.width),
                GUILayout.Height(_skin.GetStyle("QualityHigh").normal.background.height)
            ))
            {
                QualitySettings.currentLevel = QualityLevel.Fantastic;
                SaveManager.Instance.GraphicsQuality = GraphicsQuality.High;
            }

            GUILayout.EndHorizontal();
            GUILayout.EndHorizontal();

            GUILayout.FlexibleSpace();
            GUILayout.EndVertical();
            GUILayout.EndArea();

            GUIStyle testButtonStyle = _skin.GetStyle("TestButton");
            float buttonHeight = 0.4f * testButtonStyle.normal.background.height;
            float buttonWidth = 0.4f * testButtonStyle.normal.background.width;

            // The test button appears only when the slider index or fullscreen choice differs from
            // what is applied.
            if (newResolutionID != _resolutionID || (_newFullScreen != Screen.fullScreen))
            {
                if (GUI.Button(new Rect(485, 386, buttonWidth, buttonHeight),
                    LocalizationManager.Instance.GetString(LocalizationID.GameTestResolution),
                    testButtonStyle
                ))
                {
                    // Snaps the thumb to the index being tested.
                    _resolutionSliderPos = sliderPosForResolution(newResolutionID, functionalResolutionSliderWidth);
                    Screen.SetResolution(_availableResolutions[newResolutionID].width, _availableResolutions[newResolutionID].height, _newFullScreen);

                    // make the UI rescale
                    StartCoroutine(coNotifyResolutionChanged());

                    // Kept so the Canceled handler can return to it.
                    bool oldFullScreen = Screen.fullScreen;
                    // The handlers capture newResolutionID and functionalResolutionSliderWidth
                    // from this draw call, so each popup works with the values chosen when its
                    // button was clicked.
                    var resolutionChangedPopup = gameObject.AddComponent<ResolutionChangedPopup>();
                    resolutionChangedPopup.Confirmed += delegate
                    {
                        // Only confirmation makes the tested index the applied one and writes size
                        // and fullscreen to the global save.
                        _resolutionID = newResolutionID;
                        _resolutionSliderPos = sliderPosForResolution(_resolutionID, functionalResolutionSliderWidth);
                        SaveManager.Instance.ScreenWidth = _availableResolutions[_resolutionID].width;
                        SaveManager.Instance.ScreenHeight = _availableResolutions[_resolutionID].height;
                        SaveManager.Instance.FullScreen = _newFullScreen;
                        SaveManager.Instance.SaveGlobal();
                    };
                    resolutionChangedPopup.Canceled += delegate
                    {
                        // _resolutionID still holds the last confirmed index, so canceling returns
                        // to it and snaps the thumb back.
                        Screen.SetResolution(_availableResolutions[_resolutionID].width, _availableResolutions[_resolutionID].height, oldFullScreen);

                        // make the UI rescale BACK
                        StartCoroutine(coNotifyResolutionChanged());

                        _resolutionSliderPos = sliderPosForResolution(_resolutionID, functionalResolutionSliderWidth);
                    };
                }
            }
        }

        // Closes the full-window group opened right after the revision label; every BeginGroup in
        // this method needs a matching EndGroup.
        GUI.EndGroup();

        // An unstyled, untitled hit area in the bottom-right corner; closing goes through
        // closeWindow, which saves.
        if (GUI.Button(new Rect(_width - 95, _height - 65, 65, 55), string.Empty))
        {
            closeWindow();
        }
    }

    private void ShowHelp()
    {
        // Pages load from the saved locale's Help folder by page number, every frame.
        Texture tex = Resources.Load("Locales/" + SaveManager.Instance.LocaleID + "/Help/" + _helpPage) as Texture;
        // _height = min(screen, 768)
        // so _width = min(screen * 4/3, 1024)
        int height = Mathf.Min(Screen.height, 768);
        // The page keeps its texture's aspect at a height capped at 768, while the buttons go in a
        // centred 4:3 box. For example, on a 1920x1080 screen, height is 768, make4_3 is 1024 and
        // the box starts at x 448.
        int width = (height * tex.width) / tex.height;
        int make4_3 = (height * 4) / 3;
        Rect screenRect = new Rect((Screen.width - width) * 0.5f, (Screen.height - height) * 0.5f, width, height);
        GUI.DrawTexture(screenRect, tex);
        GUI.BeginGroup(new Rect((Screen.width - make4_3) / 2, (Screen.height - height) / 2, make4_3, height));

        // With height 768: buttons are 96 high, marginX is 1024 * 3 / 128 = 24 and marginY is 18.
        int buttonHeight = height * 1 / 8;
        int marginX = make4_3 * 3 / 128;
        int marginY = height * 3 / 128;

        // page left button
        if (_helpPage > 1)
        {
            int buttonWidth = buttonHeight * _skin.GetStyle("HelpLeftButton").normal.background.width / _skin.GetStyle("HelpLeftButton").normal.background.height;
            if (GUI.Button(new Rect(marginX, marginY, buttonWidth, buttonHeight), string.Empty, _skin.GetStyle("HelpLeftButton")))
            {
                _helpPage--;
            }
        }

        // page right button
        if (_helpPage < _nbHelpPage)
        {
            int buttonWidth = buttonHeight * _skin.GetStyle("HelpRightButton").normal.background.width / _skin.GetStyle("HelpRightButton").normal.background.height;
            if (GUI.Button(new Rect(make4_3 - (buttonWidth + marginX), marginY, buttonWidth, buttonHeight), string.Empty, _skin.GetStyle("HelpRightButton")))
            {
                _helpPage++;
            }
        }

        // exit button
        int exitButtonWidth = buttonHeight * _skin.GetStyle("HelpExitButton").normal.background.width / _skin.GetStyle("HelpExitButton").normal.background.height;
        // Bottom-left; it returns to the panel without changing _helpPage, and the help button
        // resets it to 1 next time.
        if (GUI.Button(new Rect(marginX, height - (buttonHeight + marginY), exitButtonWidth, buttonHeight), string.Empty, _skin.GetStyle("HelpExitButton")))
        {
            _showHelp = false;
        }

        GUI.EndGroup();
    }

    /// <summary>
    /// Maps a resolution index to a thumb position in slider units, the inverse of the truncation
    /// in the draw code. For example, index 2 of 5 on width 100 gives 2 * 100 / 4 = 50. With one
    /// entry or none it returns 0, which also avoids dividing by zero.
    /// </summary>
    private float sliderPosForResolution(int id, float sliderWidth)
    {
        if (_availableResolutions.Count <= 1)
        {
            return 0f;
        }
        return (id * sliderWidth) / (_availableResolutions.Count - 1);
    }

    /// <summary>
    /// Saves volumes and any other pending global values before the base close runs.
    /// </summary>
    protected override void closeWindow()
    {
        Logger.Log("Saving global options"); 
        SaveManager.Instance.SaveGlobal();
        base.closeWindow();
    }

    /// <summary>
    /// Waits two end-of-frame points before raising ResolutionChanged, so subscribers see the new
    /// screen size.
    /// </summary>
    private IEnumerator coNotifyResolutionChanged()
    {
        yield return new WaitForEndOfFrame();

        // UI rescales in 2 LateUpdate steps...
        yield return new WaitForEndOfFrame();

        if (ResolutionChanged != null)
        {
            ResolutionChanged();
        }
    }
}
