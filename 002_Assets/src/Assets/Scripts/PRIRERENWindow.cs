/*
 * Base class for the game's modal windows. On enable, a window registers with the shared
 * z-manager, creating one if none exists. It then looks up the asset holder, game manager and
 * rules manager, blocks play and reports its opening to the active scenario, which can refuse it.
 * Subclasses draw through DrawPRIRERENWindow, which the z-manager calls from its own OnGUI, but
 * only after the subclass has called allowDisplay once its skin and size are set. closeWindow
 * destroys the component, notifies the scenario and raises WindowClosed, and OnDisable then
 * re-allows play, unregisters the window and plays the close sound.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using PRIREREN;
using PRIREREN.Scenarii;

public abstract class PRIRERENWindow : MonoBehaviour
{
    protected bool _playSoundAtStartup = true;                      //the sound played when the window is created
    /// <summary>
    /// Subclasses that replace themselves with another window clear this, so the close sound does
    /// not play on top of the new window's open sound.
    /// </summary>
    protected bool _playSoundAtEndup = true;                      //the sound played when the window is destoryed
    // floats
    protected float _top, _left, _width, _height;

    // classes
    protected BoardRulesManager _boardRulesManager;
    protected AssetHolder _assetHolder;
    /// <summary>
    /// Stays null when no GameManager is in the scene; every use below checks for that.
    /// </summary>
    protected GameManager _gameManager;
    protected GUISkin _skin;

    /// <summary>
    /// Read through DisplayStarted by the z-manager, which skips drawing this window while it is
    /// false.
    /// </summary>
    private bool _displayStarted;

// + + + + + + + + + + + + + + + + + + + + Events

    public event WindowClosedHandler WindowClosed;


// + + + + + + + + + + + + + + + + + + + + Properties

     public bool DisplayStarted  // if the window is too soon destroyed, it may not appear
                                 // at all, this is to avoid that :)
    {
        get { return _displayStarted; }
    }

// + + + + + + + + + + + + + + + + + + + + Unity methods

    private void OnEnable()
    {
        PRIRERENWindowZManager zManager = FindObjectOfType(typeof(PRIRERENWindowZManager)) as PRIRERENWindowZManager;
        if (zManager == null) // inits first window
            zManager = (new GameObject()).AddComponent<PRIRERENWindowZManager>();
        // Registration appends to the manager's list, so the newest window is drawn last and is
        // the one left enabled.
        zManager.RegisterWindow(this);
        _assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
        _gameManager = FindObjectOfType(typeof(GameManager)) as GameManager;
        _boardRulesManager = GameSingleton.Instance.BoardRulesManager;
        
        // Sounds and subclass skins come from the asset holder, so a window cannot work without
        // it.
        if (_assetHolder == null)
            throw new System.Exception("[PRIRERENWindow] failure to get the assets holder");
        if (_gameManager != null)
        {
            Debug.Log("[PRIRERENWindow] allowplay called with false for " + _gameManager.GetType().Name);
            // The game manager is told which window type opened, and play stays blocked until
            // OnDisable calls AllowPlay(true).
            _gameManager.WindowOpened(this.GetType().Name);
            _gameManager.AllowPlay(false);
        }

        if (ScenariiManager.Instance.Scenario != null)
        {
            List<string> windowNames = new List<string>();
            windowNames.Add(this.GetType().Name);
            WindowRelatedEvent e = new WindowRelatedEvent(windowNames, false);
            // The event carries this window's type name and false for closed. If the scenario's
            // restrictors refuse it, the component is destroyed at the end of the frame; otherwise
            // the event is passed on to the scenario.
            if (!ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(e, true))
                Destroy(this);
            else
                ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(e);
        }
        if (_playSoundAtStartup)
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundOpenWindow, SaveManager.Instance.SoundVolume);

    }

    private void OnDisable()
    {
        // OnDisable also runs when the component is destroyed, so this is where blocked play is
        // released.
        if (_gameManager != null)
            _gameManager.AllowPlay(true);

        PRIRERENWindowZManager zManager = FindObjectOfType(typeof(PRIRERENWindowZManager)) as PRIRERENWindowZManager;
        
        if (zManager != null)
            zManager.UnRegisterWindow(this);

        // The null check covers the case where OnEnable found no asset holder.
        if (_playSoundAtEndup && _assetHolder != null)
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundCloseWindow, SaveManager.Instance.SoundVolume);
    }

    /// <summary>
    /// Called by the z-manager inside its full-screen GUI window on each GUI pass, after the
    /// manager has already set GUI.enabled and GUI.color.
    /// </summary>
    public abstract void DrawPRIRERENWindow();


// + + + + + + + + + + + + + + + + + + + + Methods

    protected virtual void closeWindow()
    {
        // Destroy takes effect at the end of the frame, so the scenario event and WindowClosed
        // below still fire from this call, and OnDisable runs afterwards.
        Destroy(this);
        if (ScenariiManager.Instance.Scenario != null)
        {
            List<string> windowNames = new List<string>();
            windowNames.Add(this.GetType().Name);
            // Same event as in OnEnable, but with true to mark the window as closed.
            ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new WindowRelatedEvent(windowNames, true));       
        }
        // With no subscribers the event is null, so it is only raised when someone is listening.
        if (WindowClosed != null)
            WindowClosed();
    }

    /// <summary>
    /// Subclasses call this last, once _skin and the layout fields are set, because drawing earlier
    /// would read unset values.
    /// </summary>
    protected void allowDisplay()
    {
        _displayStarted = true;
    }

// ± Interface (Handlers, Delegates, ...)

    // - Request a callback when this window closes
    public delegate void WindowClosedHandler();
}
