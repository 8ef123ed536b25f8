/*
 * Shows the victory end window: a title, a randomly chosen victory description, optional scenario
 * text with the human civilization's region count, and the score. Closing loads the solo menu. If
 * DisplayHighScorePopUp was called first, closing instead shows a new-high-score popup, and
 * dismissing that popup loads the high-scores scene.
 */
using UnityEngine;
using PRIREREN.Scenarii;

public class CapitalsVictoryWindow : EndWindow
{
	private int _victoryTextIndex;
	private Scenario.MissionClearedWindowDefinition _definition;
	private bool _hasBeenRegistered;

	public CapitalsVictoryWindow(){}

	protected override void initializeWindow()
	{
		setSkinToDisplay(true);

		// Picked once at initialization, so the same description is used on every repaint.
		_victoryTextIndex = PRIREREN.RandomGenerator.Instance.Next(5);
	}

	protected override void DrawSubset(Rect usableRect)
	{
		int w = System.Convert.ToInt32(usableRect.width);
		int h = System.Convert.ToInt32(usableRect.height);
		
		int titleW = w;
		int titleH = h * 6/32;
		GUI.Label(new Rect(0,0, titleW, titleH), LocalizationManager.Instance.GetString(LocalizationID.VictoryTitle), _skin.GetStyle("Title"));
		
		int bodyW = w;
		int bodyH = h * 1/32; //space between title and description
		// The description fills the height left below the title and the gap; h = 320 gives a title
		// of 60, a gap of 10 and a description of 250.
		int descriptionH = h - (titleH + bodyH);
		Rect descriptionFrame = new Rect(0,h-descriptionH,bodyW,descriptionH);
		
		string victoryText = LocalizationManager.Instance.GetString("PlayerVictory/" + _victoryTextIndex + "/Description");
		// The scenario text receives the number of regions held by the scenario's human
		// civilization as its format argument.
		if(_definition.VictoryText != null)
		{
			victoryText += "\n\n" + LocalizationManager.Instance.GetString(_definition.VictoryText, _boardRulesManager.BoardState.RegionCountForCivilization(ScenariiManager.Instance.Scenario.HumanCivilization));
		}
		GUI.Label(descriptionFrame, victoryText);

		GUI.Label(new Rect(17, h - 45, 50, 43), _assetHolder.ScoreTexture);
		GUI.Label(new Rect(75, h - 47, w - 75, 62), GameSingleton.Instance.Score.ToString(), _skin.GetStyle("Score"));
	}

	protected override void closeWindow()
	{
		if(!_hasBeenRegistered)
		{
			base.closeWindow();
			Application.LoadLevel("Menu_Solo");
		}
		else
		{
			// The base close is deferred until the popup's exit button calls onScorePopUpClosed.
			StandardInfoPopUp popup = gameObject.AddComponent<StandardInfoPopUp>();
			popup.SetTextToDisplay(LocalizationManager.Instance.GetString(LocalizationID.NewHighScore, GameSingleton.Instance.Score.ToString()), false);
			popup.ExitButtonClicked += onScorePopUpClosed;
		}
	}

	public void SetDefinition(Scenario.MissionClearedWindowDefinition definition)
	{
		_definition = definition;
	}

	public void DisplayHighScorePopUp()
	{
		_hasBeenRegistered = true;
	}

	private void onScorePopUpClosed()
	{
		base.closeWindow();
		Application.LoadLevel("Menu_HighScores");
	}
}
