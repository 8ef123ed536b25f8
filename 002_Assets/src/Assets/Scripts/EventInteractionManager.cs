/*
 * Runs the timed event puzzle screen. Start picks the strategic event, builds its header image and
 * background, and wires the rule manager's events to the grid visual and this class. It also
 * creates one legend token and round box per gauge. OnGUI draws the countdown, the localized event
 * texts and one fill bar per gauge, and on its first pass places the legend tokens in the world
 * beside the bars. When a result step is shown, power-up effects fly from wiped cells to the
 * legend token, and the gauge catches up a second after the last one. Update runs the timer, and
 * the finish event waits for animations before reporting to GameSingleton.
 */
using PRIREREN;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EventInteractionManager : PuzzleInteractionManager
{
	private static bool _cheatInterface = false;

    private EventRuleManager _ruleManager;
	private PuzzleGameManager _puzzleGameManager;
	private AssetHolder _assetHolder;
	/// <summary>
	/// Seconds left. Set to 90 in Start, and Update lets it drop below zero, which counts as a
	/// timeout.
	/// </summary>
	private float _countdownValue;
	/// <summary>
	/// The legend tokens' world positions come from the GUI layout, so they are computed only
	/// during the first OnGUI pass.
	/// </summary>
	private bool _layoutDone = false;
	private IDictionary<TokenType, GameObject> _legendTokens = new Dictionary<TokenType, GameObject>();
	private IDictionary<TokenType, GameObject> _legendRoundBoxes = new Dictionary<TokenType, GameObject>();
	private StrategicEvent _event;
	private string _cheatString = string.Empty;
	/// <summary>
	/// Displayed fill of each gauge, used as a 0 to 1 fraction by the bar width, with exactly 1
	/// showing the Full text. It lags the result values and is changed only by coSetGauge.
	/// </summary>
	private IDictionary<TokenType, float> _gauges = new Dictionary<TokenType, float>();

	void Start()
	{
		_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
		(FindObjectOfType(typeof(GeneralSkin)) as GeneralSkin).NormalizeSkin(_assetHolder.EventInterfaceSkin);
		
		// The tutorial event is used when a board rules manager exists, otherwise the golden age
		// event.
		if(GameSingleton.Instance.BoardRulesManager != null)
		{
			_event = StrategicEventInfo.Instance.GetEvent(TutorialManager.TutorialEvent);
		}
		else
		{
			_event = StrategicEventInfo.Instance.GetEvent(StrategicEventInfo.IDs.GoldenAge);
		}

		GameObject eventText = new GameObject("Event visual");
		eventText.layer = 8; // GUI layer
		eventText.transform.localScale = Vector3.zero;
		GUITexture gt = eventText.AddComponent<GUITexture>();
		gt.texture = _assetHolder.EventWindowVisuals[_event.TypeID];
		// Scales the image against a 763-pixel reference height using integer arithmetic, e.g. a
		// 400-pixel texture on a 1080 screen gives 400*1080/763 = 566.
		float w = gt.texture.width * Screen.height / 763;
		float h = gt.texture.height * Screen.height / 763;
		// Centred horizontally. pixelInset measures y from the bottom, so 0.94 of the free height
		// puts the image near the top.
		gt.pixelInset = new Rect((Screen.width - w) / 2, (Screen.height - h) * 0.94f, w, h);

		_ruleManager = GameSingleton.Instance.PuzzleRuleManager as EventRuleManager;
		_ruleManager.PuzzleFinished += onPuzzleFinished;
		// Moves go from the grid to the rule manager, which reports back through MoveDone and
		// ResultDone to the grid.
		_gridVisual.MoveRequested += _ruleManager.DoMove;
		_gridVisual.ResultStepDisplayed += coResultStepDisplayed;
		_gridVisual.InteractionEnabled = true;
		_ruleManager.MoveDone += _gridVisual.DisplayMove;
		_ruleManager.ResultDone += _gridVisual.DisplayResult;
		_ruleManager.TurnEnded += onTurnEnded;
		_ruleManager.CountdownStarted += onCountdownReset;
		// Every gauge starts empty, so the _gauges lookups in OnGUI and coResultStepDisplayed
		// always find their key.
		foreach(KeyValuePair<TokenType, EventGauge> pair in _ruleManager.GaugeContainer)
		{
			_gauges[pair.Key] = 0;
		}
		
		_puzzleGameManager = GetComponent<PuzzleGameManager>();
		if (_puzzleGameManager.GUIBackground != null && BackgroundTexture != null)
		{
			GUITexture backgroundTexture = _puzzleGameManager.GUIBackground.AddComponent<GUITexture>();
			backgroundTexture.texture = BackgroundTexture;
			// Fits the background to the screen height and centres it, e.g. a 768-high, 1024-wide
			// texture on a 1080 screen becomes 1440 wide.
			float w2 = (float) Screen.height / backgroundTexture.texture.height;
			backgroundTexture.pixelInset =
				new Rect((Screen.width - (w2 * backgroundTexture.texture.width)) / 2,
				0,
				w2 * backgroundTexture.texture.width,
				w2 * backgroundTexture.texture.height);
		}
		float scale = 1.2f;
		foreach(TokenType tt in _ruleManager.GaugeContainer.Keys)
		{
			_legendTokens[tt] = Instantiate(_gridVisual.TokenPrefabs[(int)tt]) as GameObject;
			_legendTokens[tt].transform.localScale = new Vector3(scale, scale, scale);

			_legendRoundBoxes[tt] = Instantiate(_gridVisual.TokenRoundBox) as GameObject;
			_legendRoundBoxes[tt].transform.localScale *= scale;
		}
		_countdownValue = 90f;
		_gridVisual.DoFirstTurn(LocalizationID.EventIntroTurn1Message);
		
		(FindObjectOfType(typeof(PuzzleAudioPlayer)) as PuzzleAudioPlayer).StartPlaying(_assetHolder.EventPlaylist, -1);
	}

	void OnDisable()
    {
        _ruleManager.MoveDone -= _gridVisual.DisplayMove;
        _ruleManager.ResultDone -= _gridVisual.DisplayResult;
        _ruleManager.TurnEnded -= onTurnEnded;
		_ruleManager.CountdownStarted -= onCountdownReset;
    }

    void OnGUI()
    {
		// Draws into a centred 4:3 area of full screen height, e.g. 1440 by 1080.
		float guiWidth = Screen.height * 480 / 360;
		float guiHeight = Screen.height;
		GUI.BeginGroup(new Rect((Screen.width - guiWidth) / 2, (Screen.height - guiHeight) / 2, guiWidth, guiHeight));
		
		float labelWidth = guiWidth * 11f / 64;
		float labelHeight = guiHeight * 10f / 256;
		
		// Truncates to whole seconds, e.g. 75.6 gives "01:15".
		int seconds = (int)_countdownValue;
		string countdown = string.Format("{0:00}:{1:00}", seconds / 60, seconds % 60);
		
		GUI.Label(new Rect(guiWidth * 0.044f, guiHeight * 0.588f, labelWidth, labelHeight), countdown, _assetHolder.EventInterfaceSkin.GetStyle("EventTimeLeft"));
		
		string eventName = LocalizationManager.Instance.GetString("Events/" + _event.ID + "/Name", MapInfo.Instance.GetRegionName(24));
		string eventAnnex = LocalizationManager.Instance.GetString("Events/" + _event.ID + "/Annex", MapInfo.Instance.GetRegionName(24));

		int width = System.Convert.ToInt32(guiWidth * 7f / 32);

		GUI.Label(new Rect(guiWidth * 1f / 64, guiHeight * 5f / 64, width, guiHeight * 2f / 32), eventName, _assetHolder.EventInterfaceSkin.GetStyle("EventName_D24"));
		GUI.Label(new Rect(guiWidth * 1f / 64, guiHeight * 10f / 64, width, guiHeight * 6f / 32), eventAnnex, _assetHolder.EventInterfaceSkin.GetStyle("EventAnnex_UDT"));

		// Left edge of the gauge column, 1.2 label widths in from the right of the GUI area.
		float width2 = guiWidth - labelWidth * 12f / 10;
		float lastY = guiHeight * 0.785f;

		foreach (KeyValuePair<TokenType, EventGauge> pair in _ruleManager.GaugeContainer)
		{
			if (!_layoutDone)
			{
				Plane plane = new Plane(Vector3.up, 0);
				float distance;
				// The GUI y axis runs downward but screen points run upward, so y is flipped. The
				// ray then hits the y = 0 world plane.
				Ray ray = Camera.main.ScreenPointToRay(new Vector3(
					width2 + ((labelWidth + Screen.width - guiWidth) / 2),
					Screen.height - lastY + labelHeight,
					0));
				if (plane.Raycast(ray, out distance))
				{
					_legendTokens[pair.Key].transform.position = ray.GetPoint(distance);
					_legendRoundBoxes[pair.Key].transform.position = _legendTokens[pair.Key].transform.position;
				}
			}
			// Rows are Screen.height / 6.5 tall and stack upward from 0.785 of the height.
			int yOffset = System.Convert.ToInt32(Screen.height / 6.5);
			GUI.BeginGroup(
				new Rect(width2, lastY - guiHeight * (27f / 256), labelWidth, yOffset));
			GUI.Label(
				new Rect(0, 0, labelWidth, yOffset - labelHeight),
				(_gauges[pair.Key] == 1 ? LocalizationManager.Instance.GetString(LocalizationID.Full) : pair.Value.Capacity.ToString()),
				_assetHolder.EventInterfaceSkin.GetStyle("EventGaugeMaxCapacity"));

			GUI.DrawTexture(new Rect(0, yOffset - labelHeight, labelWidth, labelHeight),
				_assetHolder.EventBarEmptyTexture);
			
			float current = _gauges[pair.Key];
			float deltax = labelWidth/(10f);
			// The bar shows a tenth of its width when empty plus up to eight tenths more, e.g.
			// labelWidth 100 at 0.5 gives 10 + 40 = 50.
			float deltawidth = labelWidth/(10f)*8f;

			// This group clips the full texture to the fill width over the empty one.
			GUI.BeginGroup(new Rect(0, 0, deltax + deltawidth * current, yOffset));
			GUI.DrawTexture(new Rect(0, yOffset - labelHeight, labelWidth, labelHeight),
				_assetHolder.EventBarFullTexture);
			GUI.EndGroup();
			GUI.EndGroup();
			lastY -= yOffset;
		}
		_layoutDone = true;
		
		GUI.EndGroup();
		_ruleManager.IsGameEnded();
    }
    

	void Update()
	{
		// The timeout waits for running animations to finish before ending the puzzle.
		if(_countdownValue < 0 && _gridVisual.PlayingAnimations == 0)
		{
			Debug.Log("Timeout");
			_ruleManager.EndPuzzle();
		}
		// The timer pauses while any PRIRERENWindow component is on this object.
		if(gameObject.GetComponents<PRIRERENWindow>().Length == 0)
			_countdownValue -= Time.deltaTime;
	}

    void onTurnEnded()
    {
        _gridVisual.DoNextTurn();
    }
	
	void onCountdownReset()
	{
	}
	
	/// <summary>
	/// Only the last call of a batch writes the value, one second later, so the bar moves once
	/// after the effects land.
	/// </summary>
	IEnumerator coSetGauge(TokenType token, float value, bool isLast)
	{
		if(isLast)
		{
			yield return new WaitForSeconds(1.0f);
			_gauges[token] = value;
		}
	}
	
	IEnumerator coResultStepDisplayed(PlayResult playResult, int hitCount, bool lastHit)
	{
		EventPlayResult result = playResult as EventPlayResult;

		foreach(KeyValuePair<TokenType, IList<int>> kv in result.WipesForToken)
		{
			if(_gauges.ContainsKey(kv.Key))
			{
				float delta = result.GaugesPercent[kv.Key] - _gauges[kv.Key];
				// Gauges whose value did not change get no effects.
				if(delta != 0)
				{
					int count = kv.Value.Count;
					foreach(int powerUpPosition in kv.Value)
					{
						Vector3 p0 = _gridVisual.indexToWorld(powerUpPosition);
						Vector3 p1 = _legendTokens[kv.Key].transform.position;
						StartCoroutine(_gridVisual.coDisplayPowerUp(kv.Key, p0, p1, .5f, .3f));
						yield return new WaitForSeconds(0.01f);
						count--;
						// count reaches zero on the last wiped position, so only that coroutine
						// updates the gauge.
						StartCoroutine(coSetGauge(kv.Key, result.GaugesPercent[kv.Key], count == 0));
					}
				}
			}
		}
		yield return 0;
	}
	
	void onPuzzleFinished()
	{
		StartCoroutine(coGameOver());
	}
	
	IEnumerator coGameOver()
	{
		// Input stops first. The game is reported finished only once both animation counters reach
		// zero.
		_gridVisual.InteractionEnabled = false;
		do
		{
			yield return new WaitForEndOfFrame();
		}
		while(_gridVisual.PlayingAnimations != 0 || _gridVisual.WipeAnimation != 0);
		GameSingleton.Instance.PuzzleFinished();
	}
}
