/*
 * Draws the puzzle board as one GameObject per cell and turns player input into move requests. In
 * swap mode (fighting rules) tokens are dragged or clicked in pairs; otherwise a cursor over a 2x2
 * block asks for a rotation. The rules report each result step through DisplayResult and then the
 * move through DisplayMove. Both feed a queue that one coroutine drains: it animates the move,
 * wipes, gravity and refills, then checks the visuals against a state snapshot. _go, indexed
 * line*Columns+column, is the board model every animation reads and rewrites. _playingAnimations
 * counts running sequences, and input, turn changes, result display and shuffles wait for it to
 * reach zero.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using PRIREREN;
using PRIREREN.Scenarii;
using PRIREREN.Enums;

using PRIREREN.RuleManagers;

/// <summary>
/// MonoBehaviour on the board object. Start needs GameSingleton.Instance.PuzzleRuleManager.State to
/// be set. This object's renderer and collider are used for the grid texture and for mouse
/// raycasts.
/// </summary>
public class GridVisual : MonoBehaviour {
    /// <summary>
    /// Indexed by (int)TokenType and read only by the debug painter. A type whose index is past the
    /// end, or whose entry is null, gets no painter button.
    /// </summary>
    public Texture[] Textures;
    /// <summary>
    /// Indexed by (int)TokenType in createVisual. A missing index makes createVisual log the token
    /// and rethrow.
    /// </summary>
    public GameObject[] TokenPrefabs;
    /// <summary>
    /// Indexed by (int)TokenType. A null entry means wipe removes the token without spawning
    /// shards.
    /// </summary>
    public GameObject[] TokenShardsPrefabs;
    /// <summary>
    /// This and ExploPrefabs are indexed by (int)TokenType in coDisplayPowerUp. An ExploPrefabs
    /// entry may be null, which skips the explosion.
    /// </summary>
    public GameObject[] PowerPrefabs;
    public GameObject[] ExploPrefabs;

    public GameObject TokenRoundBox;
    public GameObject TokenLock;
    public GameObject TokenUnlock;
    public GameObject TokenMonsterAttack;

    /// <summary>
    /// Cloned by coDisplayTexture. The clone lives until its child Animation stops playing.
    /// </summary>
    public GameObject Effect2DPrefab;

    /// <summary>
    /// Grid is used only for a 9x9 board. Any other size gets Grid_small and a shifted position in
    /// Start.
    /// </summary>
    public Texture Grid;
    public Texture Grid_small;
    public Font TokenCountFont;
    /// <summary>
    /// Font of the falling letters that coDropLetter draws when a message has no localized texture.
    /// </summary>
    public Font ShowTurnFont;

    /// <summary>
    /// Template on layer 9 created in Start. coDropLetter clones it once for each letter and once
    /// for each shadow instead of using it directly.
    /// </summary>
    GameObject _effectRoot;

    /// <summary>
    /// Board model holding one token object per cell at index line*Columns+column. An entry is null
    /// while its cell is empty, between a wipe and the refill. Animations read positions from it
    /// and write swaps back into it, so it must match the engine state when a sequence ends;
    /// checkVisual repairs it if not.
    /// </summary>
    GameObject[] _go;
    GameObject _cursor;
    /// <summary>
    /// Cell given to requestMove for a rotation. The block it names spans lines
    /// _cursorI.._cursorI+1 and columns _cursorJ-1.._cursorJ, matching the four cells
    /// coDisplayMove(RotateMove) animates.
    /// </summary>
    int _cursorI;
    int _cursorJ;
    /// <summary>
    /// The 0.98234 cell pitch written out in the coordinate helpers equals 1 minus this value.
    /// </summary>
    const float _gridBorderRatio = 0.017660044f;

    /// <summary>
    /// Live engine state taken in Start. Input and layout read it, while the result animation works
    /// against the per-step snapshots instead.
    /// </summary>
    private PuzzleState _puzzleState;

    /// <summary>
    /// Written only through InteractionEnabled. Gates clicks, drags, drops, the rotate cursor and
    /// the hint wiggle.
    /// </summary>
    private bool _interactionEnabled;

    /// <summary>
    /// Set when a message finishes and when a drag is allowed. The hint wiggle waits 5 or 10
    /// seconds from this time.
    /// </summary>
    private float _lastMessageTime;

    /// <summary>
    /// True when the rule manager is a FightingRuleManager: tokens then swap by drag or by two
    /// clicks and carry input handlers. False means rotate mode with the 2x2 cursor. It also
    /// selects the longer pauses in the result animation.
    /// </summary>
    private bool _swapMove;

    private AssetHolder _assetHolder;

    public delegate void MoveRequestedHandler(PuzzleState.Move move);
    /// <summary>
    /// Raised only with a move the state has validated; the board does not change until DisplayMove
    /// is called. It is invoked without a null check, so a handler must be subscribed before input
    /// is accepted.
    /// </summary>
    public event MoveRequestedHandler MoveRequested;

    /// <summary>
    /// UV of the token selected in swap mode. Vector2.zero means nothing is selected.
    /// </summary>
    private Vector2 _lastClickedPosition = Vector2.zero;

    /// <summary>
    /// Cheat painter. While it is active, drags are refused and a drop overwrites the drop cell
    /// with _debugTokenPainterColour, which holds a TokenType index.
    /// </summary>
    private bool _debugPainterActive;
    private int _debugTokenPainterColour;

    private bool _cheatInterface;

    public GUISkin StatsSkin;

    public bool InteractionEnabled { set {
        _interactionEnabled = value;
    } }

    /// <summary>
    /// Steps collected by DisplayResult for the move not yet announced. DisplayMove moves them into
    /// the queue and resets this field to null.
    /// </summary>
    private IList<KeyValuePair<PlayResult, PuzzleState>> _playResultsForCurrentMove;
    /// <summary>
    /// First-in first-out queue drained by a single running coDisplayResults.
    /// </summary>
    private IList<MoveResults> _resultsToDisplay = new List<MoveResults>();
    internal int PlayingAnimations { get {return _playingAnimations; } }
    /// <summary>
    /// One queued move with its result steps. PlayResults is null when no DisplayResult call came
    /// before the move.
    /// </summary>
    private struct MoveResults
    {
        public PuzzleState.Move Move;
        public IList<KeyValuePair<PlayResult, PuzzleState>> PlayResults;
    }

    /// <summary>
    /// -1 means no morph is pending. MorphToken sets it, and the next move dequeued in
    /// coDisplayResults consumes it.
    /// </summary>
    private int _indexToMorph = -1;
    /// <summary>
    /// Only a SwapMove hint is animated. It is cleared when a swap is displayed and when the board
    /// shuffles.
    /// </summary>
    private PuzzleState.Move _hintMove;

    TokenType _tokenToMorph;

    /// <summary>
    /// Handlers return a coroutine that coDisplayResults runs and waits on after each step's wipes
    /// and before gravity. hitCount is 1-based, and lastHit marks the move's final step. With
    /// several subscribers only the last one's returned enumerator is run, as with any multicast
    /// delegate that returns a value.
    /// </summary>
    public delegate IEnumerator ResultStepDisplayedHandler(PlayResult result, int hitCount, bool lastHit);
    public event ResultStepDisplayedHandler ResultStepDisplayed;

    /// <summary>
    /// Found only in rotate mode. It is hidden while the grid cursor shows.
    /// </summary>
    private CustomCursor _mouseCursor;

    /// <summary>
    /// Acts as a 0-or-1 gate so coDisplayMessage plays one message at a time.
    /// </summary>
    private int _displayedMessages;

    public void EnableCheatInterface(bool isEnabled)
    {
        _cheatInterface = isEnabled;
    }

    /// <summary>
    /// Maps texture coordinates on the board to world space 0.5 above it. u grows towards -x and v
    /// towards -z, so (0.5, 0.5) is the board centre.
    /// </summary>
    public Vector3 uvToWorld(float x, float y)
    {
        return transform.position + new Vector3((_puzzleState.Columns/2f - _puzzleState.Columns*x)*0.98234f, 0.5f, (_puzzleState.Lines*(1-y) - _puzzleState.Lines/2f)*0.98234f);
    }

    /// <summary>
    /// Gives the cell centre for line i and column j at the board's own height; fractional values
    /// address points between cells, as the cursor uses. On a 9x9 board, (0,0) lands at x ≈ 3.93
    /// and z ≈ -3.93 from the board position. Each step in i moves +z and each step in j moves -x.
    /// </summary>
    public Vector3 ijToWorld(float i, float j)
    {
        return transform.position + new Vector3(((_puzzleState.Columns-1)/2f - j)*0.98234f, 0f, (i - (_puzzleState.Lines-1)/2f)*0.98234f);
    }

    public Vector3 indexToWorld(int index)
    {
        return ijToWorld(index/_puzzleState.Columns, index%_puzzleState.Columns);
    }

    // Use this for initialization
    void Start ()
    {
        // Read once here. createVisual and Update both branch on this mode.
        _swapMove = GameSingleton.Instance.PuzzleRuleManager is FightingRuleManager;

        _effectRoot = new GameObject("GUI Foreground");
        _effectRoot.layer = 9;

        _puzzleState = GameSingleton.Instance.PuzzleRuleManager.State;

        if (_puzzleState == null)
        {
            throw new System.SystemException("[GridVisual] No PuzzleState");
        }

        // Only a 9x9 board uses the full grid texture. Any other size moves the board 2.35 units
        // along +z and uses the small texture.
        if (_puzzleState.Lines != 9 || _puzzleState.Columns != 9)
        {
            transform.position += 2.35f * Vector3.forward;
            renderer.material.mainTexture = Grid_small;
        }
        else
        {
            renderer.material.mainTexture = Grid;
        }

        // Scale is a tenth of the cell count per axis, so a 9x9 board scales to 0.9 on both axes.
        Vector3 scale = new Vector3((float)_puzzleState.Columns/10f, 1f, (float)_puzzleState.Lines/10f);

        gameObject.transform.localScale = scale;

        // The array must exist before createVisual runs, because createVisual stores each token
        // into it.
        _go = new GameObject[_puzzleState.Lines*_puzzleState.Columns];

        for (int i = 0; i < _puzzleState.Lines; ++i)
        {
            for (int j = 0; j < _puzzleState.Columns; ++j)
            {
                createVisual(i, j, _puzzleState.GetToken(i, j));
            }
        }

        refresh();

        // Scene object that supplies sounds and the cursor prefab.
        _assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;

        // The grid cursor and the custom mouse cursor exist only in rotate mode. Update skips all
        // cursor work while _cursor is null.
        if (!_swapMove)
        {
            _cursor = Instantiate(_assetHolder.CursorPrefab) as GameObject;

            _mouseCursor = FindObjectOfType(typeof (CustomCursor)) as CustomCursor;
        }

        StartCoroutine(coStartGame());
    }
	
	/// <summary>
	/// Each frame this spins the selected swap token, tracks the rotate cursor and takes rotate
	/// clicks, and wiggles the hint token.
	/// </summary>
	void Update ()
    {
        // Recomputes the selected cell from its UV every frame. On a 9x9 board, UV (0.5, 0.95)
        // gives line floor(9-8.55)=0 and column floor(4.5)=4. The next refresh undoes the rotation
        // this accumulates.
        if (_lastClickedPosition != Vector2.zero)
        {
            int lastI = Mathf.FloorToInt(_puzzleState.Lines - _puzzleState.Lines*_lastClickedPosition.y);
            int lastJ = Mathf.FloorToInt(_puzzleState.Columns*_lastClickedPosition.x);
            if (_go[lastI*_puzzleState.Columns + lastJ] != null) {

                // ROTATION BLOCK
                _go[lastI*_puzzleState.Columns + lastJ].transform.RotateAround(Vector3.forward, 4f*Time.deltaTime);
            }
        }

        if (_cursor != null && !_swapMove)
        {
            if (_interactionEnabled)
            {
                // Hidden first so the cursor shows only on frames where the ray hits the board.
                _cursor.gameObject.SetActive(false);

                Ray r = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit = new RaycastHit();
                if (collider.Raycast(r, out hit, float.PositiveInfinity))
                {
                    // Places the cursor centre between cells. v=1 gives i=1 and v=0 gives Lines-1;
                    // u=0 gives j=0 and u=1 gives Columns-2. The block is then lines i-1..i and
                    // columns j..j+1, hence the i-.5, j+.5 centre and the stored i-1, j+1. On 9x9,
                    // v=0.25 gives i=round(6.25)=6, so _cursorI=5.
                    int i = Mathf.RoundToInt(_puzzleState.Lines - 1 - (_puzzleState.Lines - 2)*hit.textureCoord.y);
                    int j = Mathf.RoundToInt((_puzzleState.Columns - 2)*hit.textureCoord.x);
                    if (i >= 0 && i < _puzzleState.Lines && j >= 0 && j < _puzzleState.Columns)
                    {
                        _cursor.gameObject.SetActive(true);
                        Vector3 v = ijToWorld(i - .5f, j + .5f);
                        _cursor.transform.position = new Vector3(v.x, 0.05f, v.z);
                        _cursorI = i - 1;
                        _cursorJ = j + 1;
                    }
                }
            }
            else
            {
                _cursor.gameObject.SetActive(false);
            }

            // The system cursor is hidden while the grid cursor shows. A click is taken only when
            // no animation is running.
            if (_cursor.gameObject.activeSelf)
            {
                _mouseCursor.Hide();

                if (_interactionEnabled && _playingAnimations == 0)
                {
                    if (Input.GetMouseButtonDown(0))
                    {
                        requestMove(_cursorI, _cursorJ);
                    }
                }
            }
            else
            {
                _mouseCursor.Show();
            }
        }

        // Wiggles the hinted token around its cell after 5 idle seconds on Easy, or 10 on any
        // other difficulty except Hard; Hard never shows it. Idle time counts from
        // _lastMessageTime, and the next refresh resets the offset.
        if (_interactionEnabled && _hintMove != null && _hintMove is PuzzleState.SwapMove)
        {
            Difficulty diff = GameSingleton.Instance.PuzzleRuleManager.Difficulty;
            if (GameSingleton.Instance.PuzzleRuleManager.Difficulty != Difficulty.Hard)
            {
                if (Time.time - _lastMessageTime > (diff == Difficulty.Easy ? 5 : 10))
                {
                    var hintMove = (PuzzleState.SwapMove)_hintMove;
                    // The hinted cell can be empty during a refill, so it is checked first.
                    if (_go[hintMove.index] != null)
                    {
                        _go[hintMove.index].transform.position = indexToWorld(hintMove.index) + 
                            0.04f*Mathf.Sin(21*Time.time)*Vector3.right + 
                            0.04f*Mathf.Sin(23*Time.time)*Vector3.forward;
                    }
                }
            }
        }
	}

    void OnGUI()
    {
        GUI.skin.label.alignment = TextAnchor.UpperLeft;

        // The cheat panel is drawn only after EnableCheatInterface(true).
        if (_cheatInterface) {
            if (GUILayout.Button("Shuffle"))
            {
                DoShuffleAnimation();
            }
            if (GUILayout.Button("SetImpossible"))
            {
                _puzzleState.SetImpossible();
                // SetImpossible changes the state directly, so every token is rebuilt from it.
                syncWithState(_puzzleState);
            }
            // Pressing the right mouse button during a GUI event turns the painter off.
            _debugPainterActive = GUILayout.Toggle(_debugPainterActive, "Painter") && !Input.GetMouseButtonDown(1);

            if (_debugPainterActive) {
                // Adds one toggle per token type that has a texture. Choosing one stores its enum
                // index as the paint colour.
                foreach (TokenType t in _puzzleState.TokenTypes)
                {
                    var i = (int) t;
                    if (i < Textures.Length && Textures[i] != null &&
                        GUILayout.Toggle(i == _debugTokenPainterColour, Textures[i], GUILayout.Width(30f), GUILayout.Height(20f)))
                        _debugTokenPainterColour = i;
                }
            }
        }
    }

    IEnumerator coStartGame()
    {
        yield return 0;
    }

    /// <summary>
    /// Drops letter i from the top of the screen with a black shadow and bounces it off a floor two
    /// thirds up the screen for 1.2 seconds. It then waits i*0.03 seconds, so letters leave from
    /// left to right. Finally it fades the letter over 0.2 seconds and destroys both objects.
    /// </summary>
    IEnumerator coDropLetter(string message, int i)
    {
        GameObject normalGO = Instantiate(_effectRoot) as GameObject;
        GUIText normalText = normalGO.AddComponent<GUIText>();
        normalText.text = message[i].ToString();
        normalText.font = ShowTurnFont;
        normalText.material.color = Color.white;
        normalText.anchor = TextAnchor.MiddleCenter;
        normalText.alignment = TextAlignment.Center;

        GameObject shadowGO = Instantiate(normalGO) as GameObject;
        GUIText shadowText = shadowGO.GetComponent<GUIText>();
        shadowText.material.color = Color.black;

        // Speed starts at -500 pixels per second and gains -4000 each second. Each bounce reverses
        // it and keeps a third, so a letter hitting at -2000 leaves at about 667.
        float v = -500;
        float y = Screen.height;
        {
            float duration = 1.2f;
            {
                var i2 = 0f;
                while(i2 < 1) {
                    yield return new WaitForEndOfFrame();
                    i2 = Mathf.Min(i2 + Time.deltaTime/duration, 1f);
                    v -= 4000*Time.deltaTime;
                    y += v*Time.deltaTime;
                    if (y < 2*Screen.height/3)
                    {
                        y = 2*Screen.height/3;
                        v = -v/3;
                    }
                    // Letters sit 37 pixels apart around the screen centre, using integer
                    // Length/2. In a 4-letter message, letter 0 sits 74 pixels left of centre and
                    // letter 3 sits 37 pixels right.
                    normalText.pixelOffset = new Vector2(Screen.width/2 - 37*(message.Length/2-i), y);
                    shadowText.pixelOffset = normalText.pixelOffset + new Vector2(4f, -4f);
                }
            }
        }
        yield return new WaitForSeconds(i*0.03f);
        {
            float duration = 0.2f;
            {
                var k = 0f;
                while(k < 1) {
                    yield return new WaitForEndOfFrame();
                    k = Mathf.Min(k + Time.deltaTime/duration, 1f);
                    // Alpha falls as 1-k², slowly at first and then fast.
                    normalText.material.color = new Color(1f, 1f, 1f, 1 - k*k);
                    shadowText.material.color = new Color(0f, 0f, 0f, 1 - k*k);
                }
            }
        }

        Destroy(shadowGO);
        Destroy(normalGO);
    }

    public void SetHintMove(PuzzleState.Move hintMove)
    {
        _hintMove = hintMove;
    }

    /// <summary>
    /// Shows a localized message image on a clone of Effect2DPrefab and destroys it once its child
    /// Animation stops. The prefab needs both a Renderer and an Animation. The check runs before
    /// the first frame wait, so an animation that is not playing yet ends the effect at once.
    /// </summary>
    IEnumerator coDisplayTexture(Texture effectTexture)
    {
        GameObject go = Instantiate(Effect2DPrefab) as GameObject;
        Material m = go.GetComponentInChildren<Renderer>().material;
        m.mainTexture = effectTexture;
        while (go.GetComponentInChildren<Animation>().isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        Destroy(go);
    }

    /// <summary>
    /// Starts every letter at once and waits only on the last one. All letters fall for the same
    /// time and the last has the longest fade delay, so it ends last. An empty message yields null
    /// and returns at once.
    /// </summary>
    IEnumerator coDisplayString(string message)
    {
        Coroutine co = null;
        for (int i = 0; i < message.Length; ++i)
        {
            co = StartCoroutine(coDropLetter(message, i));
        }
        yield return co;
    }

    /// <summary>
    /// Counts as a playing animation from the moment it starts, even while it waits for an earlier
    /// message. Result display, turn changes and shuffles therefore wait behind it.
    /// </summary>
    IEnumerator coDisplayMessage(LocalizationID messageID)
    {
        _playingAnimations++;
        while (_displayedMessages != 0)
        {
            yield return new WaitForEndOfFrame();
        }
        _displayedMessages++;
        // A texture in Resources at Locales/<locale>/Puzzle/<id> is preferred. Without one, the
        // localized string drops letter by letter.
        Texture texture = Resources.Load("Locales/" + SaveManager.Instance.LocaleID + "/Puzzle/" + messageID) as Texture;
        if (texture != null)
        {
            yield return StartCoroutine(coDisplayTexture(texture));
        }
        else
        {
            yield return StartCoroutine(coDisplayString(LocalizationManager.Instance.GetString(messageID)));
        }
        _displayedMessages--;
        _playingAnimations--;

        // Restarts the hint delay after every message.
        _lastMessageTime = Time.time;
    }

    /// <summary>
    /// Waits at least one frame, and then until no animation runs, before showing the turn message.
    /// The rules advance only after the message finishes.
    /// </summary>
    IEnumerator coNextTurn(LocalizationID messageID)
    {
        do
        {
            yield return new WaitForEndOfFrame();
        }
        while (_playingAnimations != 0);
        yield return StartCoroutine(coDisplayMessage(messageID));
        DoNextTurn();
    }

    /// <summary>
    /// Fire and forget: the message plays once the message gate opens.
    /// </summary>
    public void DisplayCustomMessage(LocalizationID messageID)
    {
        StartCoroutine(coDisplayMessage(messageID));
    }

    /// <summary>
    /// Advances the rule manager, then tells an active scenario that a puzzle is starting. The game
    /// type comes from the rule manager's class: Fight, Event, or Search for any other class.
    /// </summary>
    public void DoNextTurn()
    {
        // Update puzzle engine state
        GameSingleton.Instance.PuzzleRuleManager.NextTurn();
        var gameType = GameSingleton.Instance.PuzzleRuleManager is FightingRuleManager ? "Fight" :
                       GameSingleton.Instance.PuzzleRuleManager is EventRuleManager ? "Event" : "Search";

        if (ScenariiManager.Instance.Scenario != null)
            ScenariiManager.Instance.Scenario.ReceiveScenarioEvent(new PuzzleStartingEvent(gameType));
    }

    public void DoNextTurn(bool yourTurn)
    {
        StartCoroutine(coNextTurn(yourTurn ? LocalizationID.DISPLAY_YOURTURN : LocalizationID.DISPLAY_ENEMYTURN));
    }

    public void DoFirstTurn(LocalizationID messageID)
    {
        StartCoroutine(coNextTurn(messageID));
    }

    /// <summary>
    /// Tells a TokenVisual whether it may be dragged: only with interaction on, no animation
    /// running and the painter off. An allowed drag snaps all tokens back to the grid and restarts
    /// the hint delay.
    /// </summary>
    private bool onTokenVisualDragged()
    {
        var result = _interactionEnabled && _playingAnimations == 0 && !_debugPainterActive;
        if (result)
        {
            refresh();
            _lastMessageTime = Time.time;
        }
        return result;
    }

    /// <summary>
    /// Handles the two-click swap. The first click stores its UV, a click at a different UV asks
    /// for a swap from the stored cell to the new one, and a click at exactly the same UV clears
    /// the selection. UVs are compared rather than cells, so a second click elsewhere on the same
    /// token also reaches requestMove, with both cells equal.
    /// </summary>
    private void onTokenVisualClicked(Vector2 uv1)
    {
        if (!_interactionEnabled || _playingAnimations != 0 || _debugPainterActive)
        {
            return;
        }

        if (_lastClickedPosition == Vector2.zero) {
            // First click on the grid
            _lastClickedPosition = uv1;
        } else {
            var lastI = Mathf.FloorToInt(_puzzleState.Lines - _puzzleState.Lines*_lastClickedPosition.y);
            var lastJ = Mathf.FloorToInt(                     _puzzleState.Columns*_lastClickedPosition.x);
            var i = Mathf.FloorToInt(_puzzleState.Lines - _puzzleState.Lines*uv1.y);
            var j = Mathf.FloorToInt(                     _puzzleState.Columns*uv1.x);
            if (_lastClickedPosition != uv1) {
                // Second click on another token
                _lastClickedPosition = uv1;
                // If the swap is refused, the new point stays selected, so the next click pairs
                // with it.
                requestMove(lastI, lastJ, i, j);
            }
            else {
                // UnClick
                _lastClickedPosition = Vector2.zero;
            }
        }
    }

    /// <summary>
    /// Raises MoveRequested only for a rotation the state accepts. Any other block is ignored
    /// without feedback.
    /// </summary>
    private void requestMove(int i, int j)
    {
        if (_puzzleState.IsValidRotateMove(i, j))
        {
            MoveRequested(_puzzleState.CreateRotateMove(i, j));
        }
    }

    /// <summary>
    /// A valid swap clears the selection. An invalid one leaves the selection as the caller set it.
    /// </summary>
    private void requestMove(int i0, int j0, int i1, int j1)
    {
        if (_puzzleState.IsValidSwapMove(i0, j0, i1, j1))
        {
            MoveRequested(_puzzleState.CreateSwapMove(i0, j0, i1, j1));
            _lastClickedPosition = Vector2.zero;
        }
    }

    /// <summary>
    /// Converts the drag start and end UVs to cells with the same flooring as clicks. On 9x9, UV
    /// (0.1, 0.1) is line floor(8.1)=8, column 0.
    /// </summary>
    private void onTokenVisualDropped(Vector2 uv0, Vector2 uv1)
    {
        if (!_interactionEnabled || _playingAnimations != 0)
        {
            return;
        }

        int i0 = Mathf.FloorToInt(_puzzleState.Lines - _puzzleState.Lines*uv0.y);
        int j0 = Mathf.FloorToInt(_puzzleState.Columns*uv0.x);

        int i1 = Mathf.FloorToInt(_puzzleState.Lines - _puzzleState.Lines*uv1.y);
        int j1 = Mathf.FloorToInt(_puzzleState.Columns*uv1.x);

        // Painter mode ignores the start cell. It rewrites the drop cell in the live state and on
        // screen at once, without going through the rules.
        if (_debugPainterActive)
        {
            Debug.Log("Paint - " + i1 + "," + j1 + " / " + _debugTokenPainterColour);
            _puzzleState.SetToken(i1, j1, (TokenType)_debugTokenPainterColour);
            Destroy(_go[i1*_puzzleState.Columns + j1]);
            _go[i1*_puzzleState.Columns + j1] = null;
            createVisual(i1, j1, (TokenType)_debugTokenPainterColour);
        }
        else
        {
            requestMove(i0, j0, i1, j1);
        }
        // Snaps the dropped token back to its cell. Any swap is animated later, through
        // DisplayMove.
        refresh();
    }

    /// <summary>
    /// Puts every token at its cell centre with no rotation and 0.9 scale. This undoes the
    /// selection spin, the hint wiggle and drag offsets. Empty cells are skipped.
    /// </summary>
    private void refresh()
    {
        for (int k = 0; k < _puzzleState.Lines*_puzzleState.Columns; ++k)
        {
            if (_go[k] != null)
            {
                _go[k].transform.position = indexToWorld(k);
                _go[k].transform.rotation = Quaternion.identity;
                _go[k].transform.localScale = new Vector3(.9f, .9f, .9f);
            }
        }
    }

    /// <summary>
    /// Queues a move together with the result steps reported before it, so a move's DisplayResult
    /// calls must come before its DisplayMove. Only the call that makes the queue non-empty starts
    /// coDisplayResults; later calls just append, and that coroutine drains them.
    /// </summary>
    public void DisplayMove(PuzzleState.Move move)
    {
        var moveResults = new MoveResults();
        moveResults.Move = move;
        moveResults.PlayResults = _playResultsForCurrentMove;
        _playResultsForCurrentMove = null;
        _resultsToDisplay.Add(moveResults);

        if (_resultsToDisplay.Count == 1)
        {
            StartCoroutine(coDisplayResults());
        }
    }

    public void DisplayResult(PuzzleState state, PlayResult result)
    {
        if (_playResultsForCurrentMove == null)
        {
            _playResultsForCurrentMove = new List<KeyValuePair<PlayResult, PuzzleState>>();
        }

        // Stores state.Clone() rather than the passed object, so each step is checked against the
        // board as it was when reported.
        _playResultsForCurrentMove.Add(new KeyValuePair<PlayResult, PuzzleState>(result, state.Clone()));
    }

    /// <summary>
    /// Only one morph can be pending. A second call before the next move is displayed replaces the
    /// first.
    /// </summary>
    public void MorphToken(int index, TokenType token)
    {
        Debug.Log("Morphing at " + index/_puzzleState.Columns + "," + index%_puzzleState.Columns);
        _indexToMorph = index;
        _tokenToMorph = token;
    }

    /// <summary>
    /// Removes the token at index. If its type has a shards prefab, the shards burst with physics
    /// and are destroyed after 2 seconds. The cell must hold a token, since its type is read from
    /// the TokenVisual before destruction.
    /// </summary>
    private void wipe(int index)
    {
        TokenType type = _go[index].GetComponent<TokenVisual>().Token;
        if (type == TokenType.Bomb)
        {
            _assetHolder.audio.PlayOneShot(_assetHolder.SoundBomb, SaveManager.Instance.SoundVolume);
        }
        Destroy(_go[index]);
        _go[index] = null;

        GameObject shards = TokenShardsPrefabs[(int) type];
        if (shards == null)
        {
            return;
        }

        // Sets the global gravity along +z, the same direction tokens fall on the board, for every
        // rigidbody in the scene. The setting stays after the burst ends.
        Physics.gravity = 10f*Vector3.forward;
        GameObject go = Instantiate(shards) as GameObject;
        go.transform.position = indexToWorld(index) + 0.2f*Vector3.up;
        foreach (MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>())
        {
            Rigidbody rb = mr.gameObject.AddComponent<Rigidbody>();
            rb.mass = 0.1f;
            // Each piece gets a push of Next(20)+20 on x and on z, each with a random sign. It
            // also gets 110 times its offset from the cell centre, so pieces fly outward.
            Vector3 force = new Vector3(RandomGenerator.Instance.Next(20) + 20, 0f, RandomGenerator.Instance.Next(20) + 20);
            if (RandomGenerator.Instance.Next(2) == 0)
            {
                force.x = -force.x;
            }
            if (RandomGenerator.Instance.Next(2) == 0)
            {
                force.z = -force.z;
            }
            rb.AddForceAtPosition(force + 110f*(rb.position - indexToWorld(index)), indexToWorld(index));
        }

        StartCoroutine(coDestroyWipe(go));
    }

    /// <summary>
    /// Count of running board-level sequences. Zero means input is accepted and queued work may
    /// start.
    /// </summary>
    private int _playingAnimations;
    private int _wipeAnimation;
    internal int WipeAnimation { get { return _wipeAnimation; } }
    IEnumerator coDestroyWipe(GameObject go)
    {
        _wipeAnimation++;
        yield return new WaitForSeconds(2f);
        Destroy(go);
        _wipeAnimation--;
    }

    /// <summary>
    /// Animates a swap over 0.6 seconds, placing the two tokens at o+q·c and o-q·c. c is half the
    /// vector between the cells, o is their midpoint raised by |c|, and q turns from 0 to 180
    /// degrees about an axis chosen by the move direction. Adjacent cells 0.98234 apart give |c| ≈
    /// 0.49. Afterwards the two _go entries are exchanged so the array matches the new board.
    /// </summary>
    private IEnumerator coDisplayMove(PuzzleState.SwapMove move)
    {
        _hintMove = null;
        _assetHolder.audio.PlayOneShot(_assetHolder.SoundTokensInversion, SaveManager.Instance.SoundVolume);
        int i, j, ip, jp;
        _puzzleState.MoveToIJ(move, out i, out j, out ip, out jp);
        Vector3 c = (ijToWorld(i, j) - ijToWorld(ip, jp))/2f;
        Vector3 o = c.magnitude*Vector3.up + (ijToWorld(i, j) + ijToWorld(ip, jp))/2f;
        float duration = 0.6f;
        float k = 0f;
        while (k < 1f)
        {
            yield return new WaitForEndOfFrame();
            k = Math.Min(k + Time.deltaTime/duration, 1f);
            Quaternion q = Quaternion.identity;
            if (move.direction == PuzzleState.SwapMove.Direction.S)
            {
                q = Quaternion.AngleAxis(k*180f, Vector3.forward);
            }
            if (move.direction == PuzzleState.SwapMove.Direction.N)
            {
                q = Quaternion.AngleAxis(k*180f, Vector3.back);
            }
            if (move.direction == PuzzleState.SwapMove.Direction.E)
            {
                q = Quaternion.AngleAxis(k*180f, Vector3.left);
            }
            if (move.direction == PuzzleState.SwapMove.Direction.W)
            {
                q = Quaternion.AngleAxis(k*180f, Vector3.right);
            }
            _go[i*_puzzleState.Columns + j].transform.position = o + q*c;
            _go[ip*_puzzleState.Columns + jp].transform.position = o - q*c;
        }

        GameObject tmp = _go[i*_puzzleState.Columns + j];
        _go[i*_puzzleState.Columns + j] = _go[ip*_puzzleState.Columns + jp];
        _go[ip*_puzzleState.Columns + jp] = tmp;
    }

    /// <summary>
    /// Moves the four tokens of the block one step round in 0.2 seconds: (i,j) to (i+1,j), (i+1,j)
    /// to (i+1,j-1), (i+1,j-1) to (i,j-1), and (i,j-1) to (i,j). It then cycles the four _go
    /// entries the same way. move.index must not lie in column 0 or on the last line.
    /// </summary>
    private IEnumerator coDisplayMove(PuzzleState.RotateMove move)
    {
        _assetHolder.audio.PlayOneShot(_assetHolder.SoundTokensRotation, SaveManager.Instance.SoundVolume);
        int i = move.index/_puzzleState.Columns;
        int j = move.index%_puzzleState.Columns;
        float duration = 0.2f;
        float k = 0f;
        while (k < 1f)
        {
            yield return new WaitForEndOfFrame();
            k = Math.Min(k + Time.deltaTime/duration, 1f);
            _go[move.index].transform.position = Vector3.Lerp(ijToWorld(i, j), ijToWorld(i + 1, j), k);
            _go[move.index + _puzzleState.Columns].transform.position = Vector3.Lerp(ijToWorld(i + 1, j), ijToWorld(i + 1, j - 1), k);
            _go[move.index - 1 + _puzzleState.Columns].transform.position = Vector3.Lerp(ijToWorld(i + 1, j - 1), ijToWorld(i, j - 1), k);
            _go[move.index - 1].transform.position = Vector3.Lerp(ijToWorld(i, j - 1), ijToWorld(i, j), k);
        }

        GameObject tmp = _go[move.index];
        _go[move.index] = _go[move.index - 1];
        _go[move.index - 1] = _go[move.index - 1 + _puzzleState.Columns];
        _go[move.index - 1 + _puzzleState.Columns] = _go[move.index + _puzzleState.Columns];
        _go[move.index + _puzzleState.Columns] = tmp;
    }

    /// <summary>
    /// Drains the move queue as one animation. For each move it plays the swap or rotation and
    /// applies a pending morph. Then, for each result step, it plays sounds, wipes tokens and runs
    /// the ResultStepDisplayed handler. It also announces combos, drops the remaining tokens, grows
    /// new ones and repairs any mismatch with that step's snapshot.
    /// </summary>
    private IEnumerator coDisplayResults()
    {
        while (_playingAnimations != 0)
        {
            yield return new WaitForEndOfFrame();
        }
        _playingAnimations++;
        // Snaps tokens so the move starts from exact cell centres, even if a drag or the hint
        // moved them.
        refresh();

        // Wait 1 frame for display updated by Refresh
        yield return new WaitForEndOfFrame();

        while (_resultsToDisplay.Count > 0)
        {
            var results = _resultsToDisplay[0];
            _resultsToDisplay.RemoveAt(0);

            if (results.Move is PuzzleState.SwapMove)
            {
                yield return StartCoroutine(coDisplayMove((PuzzleState.SwapMove)results.Move));
            }
            else if (results.Move is PuzzleState.RotateMove)
            {
                yield return StartCoroutine(coDisplayMove((PuzzleState.RotateMove) results.Move));
            }
            // Pauses 0.2 seconds in swap mode and 0.01 in rotate mode. The other mode-dependent
            // waits below follow the same split.
            yield return new WaitForSeconds(_swapMove ? 0.2f : 0.01f);
            refresh();
            
            // Morph
            bool morphed = false;
            // The morphed cell is rebuilt with _tokenToMorph. A morph also forces the big-wipe
            // sound and the closing message below.
            if (_indexToMorph != -1)
            {
                morphed = true;
                Destroy(_go[_indexToMorph]);
                _go[_indexToMorph] = null;
                createVisual(_indexToMorph, _tokenToMorph);
                _indexToMorph = -1;
            }

            if (results.PlayResults != null)
            {
                int hitCount = 0;
                bool totalShipTokenImplication = false;
            
                foreach (var rkv in results.PlayResults)
                {
                    hitCount++;
                    PlayResult result = rkv.Key;
                    PuzzleState state = rkv.Value;

                    // Largest single group wiped in this step, across all token types.
                    int currentMaxWipe = 0;
                    
                    foreach (var wipes in result.WipesForToken.Values)
                    {
                        if (wipes.Count >= currentMaxWipe)
                        {
                            currentMaxWipe = wipes.Count;
                        }
                    }

                    bool implyingShipToken = result.WipesForToken.ContainsKey(TokenType.Bateau) && result.WipesForToken[TokenType.Bateau].Count > 0;
                    totalShipTokenImplication |= implyingShipToken;

                    bool implyingMonsterToken = result.WipesForToken.ContainsKey(TokenType.Monster) && result.WipesForToken[TokenType.Monster].Count > 0;

                    // Ship wipes take precedence over monster wipes, and monster wipes also start
                    // the monster-attack effect. Otherwise, exactly 4 without a morph plays the 4
                    // sound, 5 or more or any morph plays the 5 sound, and smaller groups play the
                    // plain sound.
                    if (!implyingShipToken && !implyingMonsterToken)
                    {
                        if (currentMaxWipe == 4 && !morphed)
                        {
                            _assetHolder.audio.PlayOneShot(_assetHolder.SoundTokenDestruction4, SaveManager.Instance.SoundVolume);
                        }
                        else if (currentMaxWipe >= 5 || morphed)
                        {
                            _assetHolder.audio.PlayOneShot(_assetHolder.SoundTokenDestruction5, SaveManager.Instance.SoundVolume);
                        }
                        else
                        {
                            _assetHolder.audio.PlayOneShot(_assetHolder.SoundTokenDestruction, SaveManager.Instance.SoundVolume);
                        }
                    }
                    else if (implyingShipToken)
                    {
                        _assetHolder.audio.PlayOneShot(_assetHolder.SoundShipTokenDestruction, SaveManager.Instance.SoundVolume);
                    }
                    else if (implyingMonsterToken)
                    {
                        _assetHolder.audio.PlayOneShot(_assetHolder.SoundMonsterEncounter, SaveManager.Instance.SoundVolume);
                        StartCoroutine(coDisplaySearchMonsterAttack());
                    }

                    // Bombs are wiped first, then every other type. Each wipe waits 0.1 seconds
                    // for bombs or 0.06 for others in swap mode, and 0.01 in rotate mode.
                    if (result.WipesForToken.ContainsKey(TokenType.Bomb))
                    {
                        foreach (int index in result.WipesForToken[TokenType.Bomb])
                        {
                            wipe(index);
                            yield return new WaitForSeconds(_swapMove ? 0.1f : 0.01f);
                        }
                    }

                    foreach (KeyValuePair<TokenType, IList<int>> kv in result.WipesForToken)
                    {
                        if (kv.Key != TokenType.Bomb)
                        {
                            foreach (int index in kv.Value)
                            {
                                wipe(index);
                                yield return new WaitForSeconds(_swapMove ? 0.06f : 0.01f);
                            }
                        }
                    }

                    if (ResultStepDisplayed != null)
                    {
                        // The handler's coroutine finishes before this step's combo sounds and
                        // gravity.
                        yield return StartCoroutine(ResultStepDisplayed(result, hitCount, hitCount == results.PlayResults.Count));
                    }

                    bool lastHit = results.PlayResults.Count == hitCount;
                    // The 4th, 5th, 6th and any later step each play their own combo sound. The
                    // matching message shows only if that step is the last, and the x4 message is
                    // also skipped when this step wiped ships. A move with fewer than four steps
                    // gets neither.
                    if (hitCount == 4)
                    {
                        _assetHolder.audio.PlayOneShot(_assetHolder.SoundCombo4, SaveManager.Instance.SoundVolume);
                        if (lastHit && !implyingShipToken)
                        {
                            StartCoroutine(coDisplayMessage(LocalizationID.DISPLAY_YOU_X4));
                        }
                    }
                    else if (hitCount == 5)
                    {
                        _assetHolder.audio.PlayOneShot(_assetHolder.SoundCombo5, SaveManager.Instance.SoundVolume);
                        if (lastHit)
                        {
                            StartCoroutine(coDisplayMessage(LocalizationID.DISPLAY_YOU_X5));
                        }
                    }
                    else if (hitCount == 6)
                    {
                        _assetHolder.audio.PlayOneShot(_assetHolder.SoundCombo6, SaveManager.Instance.SoundVolume);
                        if (lastHit)
                        {
                            StartCoroutine(coDisplayMessage(LocalizationID.DISPLAY_YOU_X6));
                        }
                    }
                    else if (hitCount > 6)
                    {
                        _assetHolder.audio.PlayOneShot(_assetHolder.SoundCombo6More, SaveManager.Instance.SoundVolume);
                        if (lastHit)
                        {
                            StartCoroutine(coDisplayMessage(LocalizationID.DISPLAY_YOU_X6_MORE));
                        }
                    }

                    // After the last step of a swap, a morph shows the closing xeno message.
                    // Otherwise the x4 message shows if any step wiped a group of exactly 4 and no
                    // step wiped ships.
                    if (results.Move is PuzzleState.SwapMove && lastHit)
                    {
                        bool display4XMessage = false;
                        for (int i = 0; i < results.PlayResults.Count; ++i)
                        {
                            foreach (var wipes in results.PlayResults[i].Key.WipesForToken.Values)
                            {
                                display4XMessage |= (wipes.Count == 4);
                            }
                        }
                        display4XMessage &= !totalShipTokenImplication;
                        display4XMessage &= !morphed;

                        if (morphed)
                        {
                            StartCoroutine(coDisplayMessage(LocalizationID.DISPLAY_LAST_XENO));
                        }
                        else if (display4XMessage)
                        {
                            StartCoroutine(coDisplayMessage(LocalizationID.DISPLAY_LAST_X4));
                        }
                    }

                    // Gravity
                    int[] drops = new int[state.Lines*state.Columns];
                    for (int i = 1; i < state.Lines; ++i)
                    {
                        for (int j = 0; j < state.Columns; ++j)
                        {
                            if (_go[i*state.Columns + j] == null)
                            {
                                for (int ii = 0; ii < i; ++ii)
                                {
                                    if (_go[ii*state.Columns + j] != null)
                                    {
                                        drops[ii*state.Columns + j]++;
                                    }
                                }
                            }
                        }
                    }

                    {
                        float duration = 0.3f;
                        float k = 0f;
                        // Tokens fall from line i to line i+drop with ease-in k² over 0.3 seconds.
                        while (k < 1f) {
                            yield return new WaitForEndOfFrame();
                            k = Math.Min(k + Time.deltaTime/duration, 1f);
                            for (int i = 0; i < state.Lines; ++i)
                            {
                                for (int j = 0; j < state.Columns; ++j)
                                {
                                    if (drops[i*state.Columns + j] > 0)
                                    {
                                        _go[i*state.Columns + j].transform.position =
                                            Vector3.Lerp(ijToWorld(i, j), ijToWorld(i + drops[i*state.Columns + j], j), k*k);
                                    }
                                }
                            }
                        }
                    }

                    // Commits the falls from the highest index down, so each target cell below has
                    // already been vacated. An occupied target means the drop counts disagree with
                    // the board, and the sequence stops with an exception.
                    for (int index = state.Lines*state.Columns - 1; index >= 0; --index)
                    {
                        if (drops[index] > 0)
                        {
                            int i = index/state.Columns;
                            int j = index%state.Columns;
                            int I = i + drops[index];
                            if (_go[I*state.Columns + j] != null)
                            {
                                throw new System.SystemException("oops");
                            }
                            _go[I*state.Columns + j] = _go[index];
                            _go[index] = null;
                        }
                    }

                    // Creation
                    int[] emptyCount = new int[state.Columns];
                    foreach (KeyValuePair<TokenType, IList<int>> kv in result.WipesForToken)
                    {
                        foreach (int index in kv.Value)
                        {
                            emptyCount[index%state.Columns]++;
                        }
                    }
                    for (int j = 0; j < state.Columns; ++j)
                    {
                        for (int i = 0; i < emptyCount[j]; ++i)
                        {
                            createVisual(i, j, state.GetToken(i, j));
                            _go[i*state.Columns + j].transform.localScale = Vector3.zero;
                        }
                    }

                    {
                        // New tokens grow to 0.9 scale with k², over 0.2 seconds in swap mode and
                        // almost at once in rotate mode.
                        float duration = _swapMove ? 0.2f : 0.01f;
                        float k = 0f;
                        while (k < 1f)
                        {
                            yield return new WaitForEndOfFrame();
                            k = Math.Min(k + Time.deltaTime/duration, 1f);
                            for (int j = 0; j < state.Columns; ++j)
                            {
                                for (int i = 0; i < emptyCount[j]; ++i)
                                {
                                    float scale = k*k*0.9f;
                                    _go[i*state.Columns + j].transform.localScale = new Vector3(scale, scale, scale);
                                }
                            }
                        }
                    }

                    // Rebuilds any cell whose token differs from the snapshot before the next step
                    // starts.
                    checkVisual(state);
                }
            } // results is not null (move is a combo)
        }

        // Final snap, plus one frame of wait, before the count is released, so input resumes from
        // a settled board.
        refresh();

        // Wait 1 frame for display updated by Refresh
        yield return new WaitForEndOfFrame();

        _playingAnimations--;
    }

    /// <summary>
    /// Waits until the monster-attack object has been destroyed elsewhere; a Unity object compares
    /// equal to null once destroyed.
    /// </summary>
    IEnumerator coDisplaySearchMonsterAttack()
    {
        GameObject go = Instantiate(TokenMonsterAttack) as GameObject;
        while (go != null)
        {
            yield return new WaitForEndOfFrame();
        }
        Destroy(go);
    }

    /// <summary>
    /// Flies a power-up from p0 to p1 over flightDuration seconds along z = a x² + b x + c. The
    /// curve is fitted through p0, p1 and a middle point at their mean x and smaller z, and the
    /// height peaks at 0.125 halfway. The power-up is destroyed beforeDeathDuration seconds after
    /// landing, and the type's explosion, if any, spawns at p1. The animation count is released at
    /// landing. p0 and p1 need different x values for the fit to be solvable.
    /// </summary>
    public IEnumerator coDisplayPowerUp(TokenType token, Vector3 p0, Vector3 p1, float flightDuration, float beforeDeathDuration = .3f)
    {
        _playingAnimations++;

        // determination du trinome

        Vector3 middle = new Vector3((p0.x + p1.x)/2.0f, 0.0f, Math.Min(p0.z, p1.z));

        // The 3x3 system sits in the top-left of a 4x4 matrix whose last row and column are
        // identity, so inverting the matrix solves for a, b and c. With p0 = (0,0,2) and p1 =
        // (2,0,0), the middle is (1,0,0) and the fit gives a = 1, b = -3, c = 2.
        Matrix4x4 m = new Matrix4x4();
        m.SetRow(0, new Vector4(middle.x*middle.x, middle.x, 1, 0));
        m.SetRow(1, new Vector4(p0.x*p0.x, p0.x, 1, 0));
        m.SetRow(2, new Vector4(p1.x*p1.x, p1.x, 1, 0));
        m.SetRow(3, new Vector4(0, 0, 0, 1));

        Vector4 abc = m.inverse * new Vector4(middle.z, p0.z, p1.z, 0);
        float a = abc.x;
        float b = abc.y;
        float c = abc.z;

        // instanciation du powerup

        GameObject go = Instantiate(PowerPrefabs[(int) token]) as GameObject;

        // deplacement du powerup

        float i = 0.0f;
        while (i < 1.0f)
        {
            float x = Mathf.Lerp(p0.x, p1.x, i);
            float z = a*x*x + b*x + c;

            go.transform.position = new Vector3(x, i*(1.0f - i)/2.0f, z);

            yield return new WaitForEndOfFrame();
            i = Math.Min(i + Time.deltaTime/flightDuration, 1f);
        }

        // suppression du powerup & instanciation de l'explosion

        Destroy(go, beforeDeathDuration);

        if (ExploPrefabs[(int) token] != null)
        {
            GameObject exp = Instantiate(ExploPrefabs[(int) token]) as GameObject;
            exp.transform.position = p1;
        }

        _playingAnimations--;
    }

    /// <summary>
    /// Compares every cell with the snapshot, logs each mismatch with both types, and rebuilds only
    /// those cells. An empty visual cell counts as a mismatch.
    /// </summary>
    private void checkVisual(PuzzleState state)
    {
        IList<int> mismatch = new List<int>();
        for (int i = 0; i < state.Lines*state.Columns; ++i)
        {
            if (_go[i] == null || state.GetToken(i) != _go[i].GetComponent<TokenVisual>().Token)
            {
                mismatch.Add(i);
            }
        }

        if (mismatch.Count != 0)
        {
            foreach (int index in mismatch)
            {
                int i = index/state.Columns;
                int j = index%state.Columns;
                PRIREREN.Logger.Log("Mismatch at " + i + "," + j +
                                  " : state is " + state.GetToken(index) +
                                  " visual is " + (_go[index] == null ? "null" : _go[index].GetComponent<TokenVisual>().Token.ToString()));
                Destroy(_go[index]);
                _go[index] = null;
                createVisual(i, j, state.GetToken(index));
            }
            Debug.Log("Invalid sync");
        }
    }

    /// <summary>
    /// Destroys and recreates every token from state. Used after a direct state change and after a
    /// shuffle.
    /// </summary>
    private void syncWithState(PuzzleState state)
    {
        for (int i = 0; i < state.Lines; ++i)
        {
            for (int j = 0; j < state.Columns; ++j)
            {
                int index = i*state.Columns + j;
                Destroy(_go[index]);
                _go[index] = null;
                createVisual(i, j, state.GetToken(i, j));
            }
        }
    }

    private void createVisual(int index, TokenType token)
    {
        createVisual(index/_puzzleState.Columns, index%_puzzleState.Columns, token);
    }

    /// <summary>
    /// Instantiates the prefab for token at cell (i,j), scales it to 0.9 and registers it in _go. A
    /// failed instantiate, such as a type index past the prefab array, logs the token and rethrows.
    /// In swap mode the token gets drag, drop and click handlers and no occupancy check is made. In
    /// rotate mode the cell must be empty, or it throws.
    /// </summary>
    private void createVisual(int i, int j, TokenType token)
    {
        GameObject go;
        try
        {
            go = Instantiate(TokenPrefabs[(int) token]) as GameObject;
        }
        catch(Exception)
        {
            Debug.LogError(token);
            throw;
        }
        go.transform.position = ijToWorld(i, j);
        go.transform.localScale = new Vector3(.9f, .9f, .9f);
        TokenVisual tv = go.AddComponent<TokenVisual>();
        tv.Token = token;

        if (_swapMove)
        {
            tv.Dragged += onTokenVisualDragged;
            tv.Dropped += onTokenVisualDropped;
            tv.Clicked += onTokenVisualClicked;
        }
        else if ( _go[i * _puzzleState.Columns + j] != null)
        {
            throw new SystemException("createVisual - not null at " +i+ "," +j);
        }

        _go[i * _puzzleState.Columns + j] = go;
    }

    /// <summary>
    /// Detaches the handlers from every remaining token. In rotate mode none were attached, and
    /// removing them does nothing.
    /// </summary>
    void OnDisable()
    {
        foreach (GameObject go in _go)
        {
            if (go != null)
            {
                go.GetComponent<TokenVisual>().Dragged -= onTokenVisualDragged;
                go.GetComponent<TokenVisual>().Dropped -= onTokenVisualDropped;
                go.GetComponent<TokenVisual>().Clicked -= onTokenVisualClicked;
            }
        }
    }

    /// <summary>
    /// Waits for any running animation, including the shuffle message DoShuffleAnimation starts
    /// just before it. It then plays the out-and-in shuffle under the animation count.
    /// </summary>
    IEnumerator coShuffle(PuzzleState newState)
    {
        while (_playingAnimations != 0)
        {
            yield return new WaitForEndOfFrame();
        }
        _playingAnimations++;
        yield return StartCoroutine(coAnimateTokensInOut(newState));
        refresh();
        _playingAnimations--;
    }

    /// <summary>
    /// Keeps the token pinned at its cell centre while it grows to 0.9 scale with k² over 0.2
    /// seconds.
    /// </summary>
    IEnumerator coMakeTokenAppear(int index)
    {
        float duration = 0.2f;
        float k = 0f;
        while (k < 1f)
        {
            yield return new WaitForEndOfFrame();
            k = Math.Min(1f, k + Time.deltaTime/duration);
            if (_go[index] != null)
            {
                _go[index].transform.position = indexToWorld(index);
                _go[index].transform.localScale = 0.9f * k*k * new Vector3(1f, 1f, 1f);
            }
        }
    }

    /// <summary>
    /// Slides the token at (i,j) 15 units along +z with ease-in over 0.5 seconds. The position is
    /// set before each wait, so it starts from the cell centre.
    /// </summary>
    IEnumerator coDropToken(int i, int j)
    {
        float duration = 0.5f;
        float k = 0f;
        while (k < 1f)
        {
            int index = i*_puzzleState.Columns + j;
            if (_go[index] != null)
            {
                _go[index].transform.position = indexToWorld(index) + new Vector3(0f, 0f, 15f*k*k);
            }
            yield return new WaitForEndOfFrame();
            k = Math.Min(1f, k + Time.deltaTime/duration);
        }
    }

    /// <summary>
    /// Clears the board token by token in random column order, rebuilds it from newState, then pops
    /// the new tokens in one by one in random order. Each phase staggers starts by 1/(cell count)
    /// seconds, about one second in all.
    /// </summary>
    IEnumerator coAnimateTokensInOut(PuzzleState newState)
    {
        // Holds each column number Lines times and is then shuffled with Fisher–Yates, so the
        // column order is random but every cell of a column gets visited.
        int[] rnd = new int[_puzzleState.Lines*_puzzleState.Columns];
        {
            for (int i = 0; i < rnd.Length; ++i)
            {
                rnd[i] = i%_puzzleState.Columns;
            }

            for (int round = 0; round < rnd.Length; round++)
            {
                int toSwap = rnd.Length - round - 1;
                int i = RandomGenerator.Instance.Next(toSwap + 1);
                int tmp = rnd[i];
                rnd[i] = rnd[toSwap];
                rnd[toSwap] = tmp;
            }
        }

        int[] dropped = new int[_puzzleState.Columns];
        Coroutine lastCoroutine = null;
        for (int i = 0; i < rnd.Length; ++i)
        {
            // Within a column, tokens leave from the last line upward. The first time column j
            // comes up, line Lines-1 drops; the second time, Lines-2; and so on.
            dropped[rnd[i]]++;
            lastCoroutine = StartCoroutine(coDropToken(_puzzleState.Lines - dropped[rnd[i]], rnd[i]));
            yield return new WaitForSeconds(1f/rnd.Length);
        }
        // The last drop started is the last to end, since every drop lasts 0.5 seconds.
        yield return lastCoroutine;
        syncWithState(newState);
        // syncWithState filled every cell, so all tokens can be hidden before they reappear.
        foreach (GameObject go in _go)
        {
            go.transform.localScale = Vector3.zero;
        }
        {
            // A second shuffle, this time over cell indices, sets the order in which tokens
            // reappear.
            for (int i = 0; i < rnd.Length; ++i)
            {
                rnd[i] = i;
            }

            for (int round = 0; round < rnd.Length; round++)
            {
                int toSwap = rnd.Length - round - 1;
                int i = RandomGenerator.Instance.Next(toSwap + 1);
                int tmp = rnd[i];
                rnd[i] = rnd[toSwap];
                rnd[toSwap] = tmp;
            }
        }

        for (int i = 0; i < rnd.Length; ++i)
        {
            lastCoroutine = StartCoroutine(coMakeTokenAppear(rnd[i]));
            yield return new WaitForSeconds(1f/rnd.Length);
        }
        yield return lastCoroutine;
    }

    /// <summary>
    /// Starts the shuffle message first. It raises the animation count at once, so coShuffle waits
    /// for the message to end before moving tokens. The shuffle targets a clone of the current
    /// state.
    /// </summary>
    public void DoShuffleAnimation()
    {
        _hintMove = null;
        StartCoroutine(coDisplayMessage(LocalizationID.DISPLAY_BOARD_SHUFFLING));
        StartCoroutine(coShuffle(_puzzleState.Clone()));
    }
}
