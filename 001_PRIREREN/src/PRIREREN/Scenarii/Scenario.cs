/*
 * Tracks a mission as an ordered list of ScenarioStep objects, of which only the one at
 * _currentObjectiveIndex is active. Game events arrive through ReceiveScenarioEvent and trigger
 * polls through UpdateTriggersAndCallbacks. When the active step reports Success the index
 * advances, passing the last step ends the mission as won, and a step Failure stops it as lost.
 * Goal dialogs, dispensable-goal notices, restrictor warnings and the result go out through
 * events, and the result is also written to the save profile. Subclasses fill in the window
 * definitions, free mode and steps, and may override the finish and callback hooks.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Enums;

// A scenario is a set of events that will be filtered step by step.
// When every step is validated, the scenario is completed.
// We could say that a scenario is somewhat a finite state automaton.

namespace PRIREREN.Scenarii
{
	[Serializable]
	public class Scenario
	{
		/// <summary>
		/// A new scenario starts running on the first step with empty step and goal lists, so
		/// subclasses add their steps after this base constructor returns.
		/// </summary>
		public Scenario (PRIREREN.Enums.Difficulty difficulty, string MissionTitleLocalizationID)
		{
			_difficulty = difficulty;
			_objectives = new List<ScenarioStep>();
			_currentObjectiveIndex = 0;
			_isRunning = true;
			_accomplishedGoalsIDs = new List<int>();
			_enteringWindowDisplayed = false;
			_missionTitleLocalizationID = MissionTitleLocalizationID;
			_accomplishedDispensableGoals = new List<KeyValuePair<string, bool>>();
			_unlockedDispensableGoals = new List<string>();
		}

		public delegate void ScenarioWonHandler(MissionClearedWindowDefinition victoryWindowDefinition, bool isFreeMode);
		public delegate void ScenarioRestrictorFailedHandler(RestrictorDialogDefinition text);
		public delegate void ScenarioLostHandler(bool wasFreeMode);
		public delegate void GoalAccomplishmentNotifiedHandler(List<DialogDefinition> texts);
		public delegate void DispensableGoalTerminatedHandler(string text, bool successStatus);
		public delegate void DispensableGoalUnlockedHandler(string text);
		
        
		/// <summary>
		/// The event backing fields are skipped by serialization, so a deserialized scenario has no
		/// handlers until they are attached again. The calls below invoke these events directly, so
		/// a handler must be attached before any of them fires.
		/// </summary>
		[field: NonSerialized]
		public event ScenarioWonHandler ScenarioWon;
		[field: NonSerialized]
		public event ScenarioLostHandler ScenarioLost;
		[field: NonSerialized]
		public event GoalAccomplishmentNotifiedHandler GoalAccomplishmentNotified;
		[field: NonSerialized]
		public event DispensableGoalUnlockedHandler DispensableGoalUnlocked;
		[field: NonSerialized]
		public event DispensableGoalTerminatedHandler DispensableGoalTerminated;
		[field: NonSerialized]
		public event ScenarioRestrictorFailedHandler ScenarioRestrictorFailed;

		/// <summary>
		/// One immutable line of dialog: its text, the speaker's name and character, and the side
		/// of the screen it is shown on.
		/// </summary>
		[Serializable]	
		public class DialogDefinition
		{
			private string _text;
			private string _name;
			private string _character;
			private bool _leftPosition;

			/// <summary>
			/// The isNPC flag is stored as LeftPosition, so leaving it at its default of true
			/// places the speaker on the left.
			/// </summary>
			public DialogDefinition(string text, string character, string pLocalizedFullName, bool isNPC = true)
			{
				_text = text;
				_character = character;
				_leftPosition = isNPC;
				_name = pLocalizedFullName;
			}
			
			public string Text
			{
				get
				{
					return _text;
				}
			}
			public string Name
			{
				get
				{
					return _name;
				}
			}
			
			public string Character
			{
				get
				{
					return _character;
				}
			}
			public bool LeftPosition
			{
				get
				{
					return _leftPosition;
				}
			}
		}
		
		/// <summary>
		/// Dialog shown when a restrictor blocks an action; it adds the ErrorPrefixe list to the
		/// base dialog. The scenario keeps one instance as a template in _restrictorWarningPreface
		/// and copies its fields into a fresh instance for each warning.
		/// </summary>
		[Serializable]
		public class RestrictorDialogDefinition : DialogDefinition
		{
			private List<string> _errorPrefixes;
			
			/// <summary>
			/// leftPosition is handed to the base constructor's isNPC parameter, which the base
			/// stores as LeftPosition.
			/// </summary>
			public RestrictorDialogDefinition(string text, List<string> prefixes, string character, string name, bool leftPosition = true) : base(text, character, name, leftPosition)
			{
				_errorPrefixes = prefixes;
			}
			
			public List<string> ErrorPrefixe
			{
				get
				{
					return _errorPrefixes;
				}
			}
		}

		[Serializable]
		public class MissionClearedWindowDefinition
		{
			private string _splashPicturePath;
			private string _victoryText;
			private List<VisualGoalContainer> _annexGoals;
			private List<VisualGoalContainer> _mainGoals;

			/// <summary>
			/// VisualReward becomes SplashPicturePath, MissionClearedMessageLocID becomes
			/// VictoryText, and the primary and dispensable lists become MainGoals and AnnexGoals.
			/// </summary>
			public MissionClearedWindowDefinition(string VisualReward, string MissionClearedMessageLocID, List<VisualGoalContainer> PrimaryVisualGoalList, List<VisualGoalContainer> DispensableVisualGoalList)
			{
				_splashPicturePath = VisualReward;
				_victoryText = MissionClearedMessageLocID;
				_mainGoals = PrimaryVisualGoalList;
				_annexGoals = DispensableVisualGoalList;
			}
			
			/// <summary>
			/// This constructor leaves MainGoals and AnnexGoals null.
			/// </summary>
			public MissionClearedWindowDefinition(string splashPicturePath = null, string victoryText = null)
			{
				_splashPicturePath = splashPicturePath;
				_victoryText = victoryText;
			}
			
			public string SplashPicturePath
			{
				get
				{
					return _splashPicturePath;
				}
			}
			public string VictoryText
			{
				get
				{
					return _victoryText;
				}
				set
				{
					_victoryText = value;
				}
			}
			public List<VisualGoalContainer> AnnexGoals
			{
				get
				{
					return _annexGoals;
				}
			}
			public List<VisualGoalContainer> MainGoals
			{
				get
				{
					return _mainGoals;
				}
			}
			public List<VisualGoalContainer> AnnexGoalsAccomplished
			{
				get
				{
					// FindAll returns a new list holding only the accomplished annex goals; it
					// needs AnnexGoals to be non-null, which only the four-argument constructor
					// provides.
					return _annexGoals.FindAll(delegate (VisualGoalContainer goal) {return goal.Accomplished == true;});
				}
			}
		}
		
		/// <summary>
		/// One goal line shown in a mission window. A goal may be revealed once and ends in at most
		/// one of two final states, Accomplished or Failed.
		/// </summary>
		[Serializable]
		public class VisualGoalContainer
		{
			private string _goalLabel;
			private bool _hidden;
			private bool _accomplished;
			private bool _failed;
			private int _score;

			/// <summary>
			/// The second argument sets the starting Hidden flag and the third sets Score, which
			/// markGoalAsTerminated adds to the board score when the goal succeeds.
			/// </summary>
			public VisualGoalContainer(string DlocGoalIDAndFirstPersonTextID, bool isFinished = false, int secondsBeforeSatisfaction = 0)
			{
				_hidden = isFinished;
				_accomplished = false;
				_failed = false;
				_goalLabel = DlocGoalIDAndFirstPersonTextID;
				_score = secondsBeforeSatisfaction;
			}
			
			public string GoalLabel
			{
				get
				{
					return _goalLabel;
				}
			}
			public bool Hidden
			{
				get
				{
					return _hidden;
				}
			}
			public bool Accomplished
			{
				get
				{
					return _accomplished;
				}
			}
			public bool Failed
			{
				get
				{
					return _failed;
				}
			}
			public int Score
			{
				get
				{
					return _score;
				}
			}
			
			/// <summary>
			/// Only clears the flag; nothing in this class hides a goal again.
			/// </summary>
			public void UnHide()
			{
				if (Hidden)
				{
					_hidden = false;
				}
			}
			
			/// <summary>
			/// Accomplished and Failed exclude each other: marking a failed goal throws, while
			/// marking an accomplished goal a second time changes nothing.
			/// </summary>
			public void MarkAsAccomplished()
			{
				if (_failed)
					{
						throw new Exception("[VisualGoalContainer] tried to mark as accomplished a failed goal!");
					}
				if (! _accomplished)
				{
					_accomplished = true;
				}
			}
			
			/// <summary>
			/// Mirror of MarkAsAccomplished: marking an accomplished goal throws, while repeating
			/// the failure mark changes nothing.
			/// </summary>
			public void MarkAsFailed()
			{
				if (_accomplished)
					{
						throw new Exception("[VisualGoalContainer] tried to mark as failed a accomplished goal!");
					}
				if (! _failed)
				{
					_failed = true;
				}
			}
		}

		/// <summary>
		/// Data for the mission's entry window, and also the source of the goal lists that the
		/// display methods and OverrideScenario read.
		/// </summary>
		[Serializable]
		public class QuestWindowDefinition
		{
			private string _missionTitle;
			private string _missionAnnexe;
			private string _missionFailureDisplay;
			private string _missionSplashPicturePath;
			private List<VisualGoalContainer> _mainGoals;
			private List<VisualGoalContainer> _annexGoals;

			/// <summary>
			/// PicturePath is stored as MissionAnnexe and VisualReward as MissionSplashPicturePath.
			/// </summary>
			public QuestWindowDefinition(string MissionTitleLocalizationID, string PicturePath, string VisualReward, List<VisualGoalContainer> PrimaryObjectives, List<VisualGoalContainer> DispensableObjectives, string FailurePopupMessage)
			{
				_missionTitle = MissionTitleLocalizationID;
				_missionAnnexe = PicturePath;
				_missionSplashPicturePath = VisualReward;
				_mainGoals = PrimaryObjectives;
				_annexGoals = DispensableObjectives;
                _missionFailureDisplay = FailurePopupMessage;
			}

			public string MissionTitle
			{
				get
				{
					return _missionTitle;
				}
			}
			
			public string MissionAnnexe
			{
				get
				{
					return _missionAnnexe;
				}
			}
            public string MissionFailureDisplay
            {
                get
                {
                    return _missionFailureDisplay;
                }
                set
                {
                    _missionFailureDisplay = value;
                }
            }
			public string MissionSplashPicturePath
			{
				get
				{
					return _missionSplashPicturePath;
				}
			}
			public List<VisualGoalContainer> MainGoals
			{
				get
				{
					return _mainGoals;
				}
			}
			public List<VisualGoalContainer> AnnexGoals
			{
				get
				{
					return _annexGoals;
				}
			}
		}

		/// <summary>
		/// Steps in play order; _currentObjectiveIndex selects the active one.
		/// </summary>
		private List<ScenarioStep> _objectives;
        protected PRIREREN.Enums.CivilizationType _humanCivilization;
		
		/// <summary>
		/// Subclasses must set this before the goal display methods or OverrideScenario run, since
		/// those read its goal lists directly.
		/// </summary>
		protected QuestWindowDefinition _currentEnteringWindowDefinition;
		private bool _enteringWindowDisplayed;
		
		/// <summary>
		/// Ranges from 0 to _objectives.Count. Once it equals Count, after the last step is
		/// validated or after OverrideScenario, every method that routes to the active step does
		/// nothing.
		/// </summary>
		private int _currentObjectiveIndex;

		protected MissionClearedWindowDefinition _victoryWindowDefinition;

        /// <summary>
        /// The initializer is replaced by the constructor's argument.
        /// </summary>
        private PRIREREN.Enums.Difficulty _difficulty = PRIREREN.Enums.Difficulty.Medium;
		protected bool _isFreeMode;
        /// <summary>
        /// Only stopScenario sets this to false. A win leaves it true, but the index then equals
        /// Count, which also stops routing.
        /// </summary>
        protected bool _isRunning;
		/// <summary>
		/// Goal IDs collected by ReceiveScenarioEvent and UpdateTriggersAndCallbacks, handed to
		/// executeCallbacks and then cleared.
		/// </summary>
		protected List<int> _accomplishedGoalsIDs;

		/// <summary>
		/// FIFO queue of (goal label, success) pairs filled by markGoalAsTerminated and drained by
		/// DisplayDispensableGoalsNotifications.
		/// </summary>
		private List<KeyValuePair<string, bool>> _accomplishedDispensableGoals;
		/// <summary>
		/// FIFO queue of goal labels filled by unhideGoal and drained by
		/// DisplayDispensableGoalsNotifications ahead of terminated goals.
		/// </summary>
		private List<string> _unlockedDispensableGoals;

		protected KeyValuePair<int, int> _startupSoundtrack = new KeyValuePair<int, int>(0, 0);

        /// <summary>
        /// Template for the restrictor warning; a subclass must set it before
        /// CheckRestrictorsForAuthorization is called with notifyPlayer true.
        /// </summary>
        protected RestrictorDialogDefinition _restrictorWarningPreface;
        private string _missionTitleLocalizationID;
        protected ICollection<int> _regionsOfInterest;
        protected int _scenarioID;


        // Accessors
		protected List<ScenarioStep> getSteps()
		{
			return _objectives;
		}

        public PRIREREN.Enums.CivilizationType HumanCivilization
        {
            get { return _humanCivilization; }
        }
		
		public QuestWindowDefinition CurrentEnteringWindowDefinition
		{
			get
			{
				return _currentEnteringWindowDefinition;
			}
		}
		
		public bool EnteringWindowDisplayed
		{
			get
			{
				return _enteringWindowDisplayed;
			}
		}
		
		public bool IsFreeMode
		{
			get
			{
				return _isFreeMode;
			}
		}
		
		public PRIREREN.Enums.Difficulty Difficulty
		{
			get
			{
				return _difficulty;
			}
		}
        public string MissionTitleLocalizationID
        {
            get
            {
                return _missionTitleLocalizationID;
            }
        }
        public ICollection<int> GetRegionsOfInterest()
        {
            return _regionsOfInterest;
        }
        public int ScenarioID
        {
            get
            {
                return _scenarioID;
            }
        }
		public KeyValuePair<int, int> StartupSoundtrack
		{
			get
			{
				return _startupSoundtrack;
			}
		}
        // !Accessors
		
		public void ReceiveScenarioEvent(ScenarioEvent scenarioEvent)
		{
			// Works only while a step remains and no failure has stopped the scenario.
			if ((_currentObjectiveIndex < _objectives.Count) && (_isRunning))
			{
				ScenarioStep currentStep = _objectives[_currentObjectiveIndex];
				List<KeyValuePair<int, List<DialogDefinition>>> goalsAccomplished = currentStep.CheckSwitchesForValidity(scenarioEvent);
				
				// Success is tested before Failure, so a step reporting both counts as validated.
				if (currentStep.Success)
				{
                    Logger.Log("[Scenario] scenario success on switch");
					validScenarioStep(currentStep);
				}
				else if (currentStep.Failure)
				{
                    Logger.Log("[Scenario] scenario failure on switch");
					stopScenario();
				}
				// This test runs after the index may have advanced. With two steps, index 1 and a
				// success, the index becomes 2, which equals Count, so the goals from that final
				// event are neither announced nor recorded. On failure the index is unchanged, so
				// the goals are still announced.
				if ((goalsAccomplished.Count > 0) && (_currentObjectiveIndex < _objectives.Count))
				{
					foreach (KeyValuePair<int, List<DialogDefinition>> goal in goalsAccomplished)
					{
						GoalAccomplishmentNotified(goal.Value);
						_accomplishedGoalsIDs.Add(goal.Key);
					}
					
				}
			}
		}

		public void AddScenarioStep(ScenarioStep scenarioStep)
		{
			_objectives.Add(scenarioStep);
		}
		
		public void UpdateTriggersAndCallbacks(BoardRulesManager boardRulesManager, PuzzleRuleManager puzzleRuleManager)
		{
			if ((_currentObjectiveIndex < _objectives.Count) && (_isRunning))
			{
				ScenarioStep currentStep = _objectives[_currentObjectiveIndex];
				List<KeyValuePair<int, List<DialogDefinition>>> goalsAccomplished = currentStep.CheckTriggersForValidity(boardRulesManager, puzzleRuleManager);
				
				if (currentStep.Success)
				{
                    Logger.Log("[Scenario] scenario success on triggers");
					validScenarioStep(currentStep);
				}
				else if (currentStep.Failure)
				{
                    Logger.Log("[Scenario] scenario failure on triggers");
					stopScenario();
				}
				if ((goalsAccomplished.Count > 0) && (_currentObjectiveIndex < _objectives.Count))
				{
					foreach (KeyValuePair<int, List<DialogDefinition>> goal in goalsAccomplished)
					{
						GoalAccomplishmentNotified(goal.Value);
						_accomplishedGoalsIDs.Add(goal.Key);
					}
					
				}
				
				// Goal IDs gathered by earlier ReceiveScenarioEvent calls build up until a call
				// here with a non-null board manager runs the callbacks and clears them.
				if ((_accomplishedGoalsIDs.Count > 0) && (boardRulesManager != null))
				{
					nviExecuteCallbacks(boardRulesManager);
				}
			}
		}
        
		public bool CheckRestrictorsForAuthorization(ScenarioEvent testedEvent, bool notifyPlayer = false)
		{
			// With no active running step nothing restricts the event, so it is authorized.
			bool result = true;
			if ((_currentObjectiveIndex < _objectives.Count) && (_isRunning))
			{
				result = result && _objectives[_currentObjectiveIndex].CheckRestrictorsForAuthorization(testedEvent);
			}
			
			// result can only be false if the branch above ran, so the index is valid for the
			// lookup below.
			if ((result == false) && (notifyPlayer == true))
			{
                Logger.Log("[Scenario] " + testedEvent.PrintEvent() + " is not valid action");

				ScenarioStep currentStep = _objectives[_currentObjectiveIndex];
				// The warning text is the localized label of the active step; the prefixes,
				// character, name and side come from the template.
				ScenarioRestrictorFailed(new RestrictorDialogDefinition(LocalizationManager.Instance.GetString(currentStep.Label), _restrictorWarningPreface.ErrorPrefixe, _restrictorWarningPreface.Character, _restrictorWarningPreface.Name, _restrictorWarningPreface.LeftPosition));
			}
			return result;
		}

        public void LookForVariations(BoardRulesManager boardRulesManager, ScenarioEvent scenarioEvent)
        {
            if ((_currentObjectiveIndex < _objectives.Count) && (_isRunning))
            {
                _objectives[_currentObjectiveIndex].LookForVariations(boardRulesManager, scenarioEvent);
            }
        }

		// Scenario Step Catching Methods
		private void validScenarioStep(ScenarioStep currentStep)
		{
            Logger.Log("[Scenario] scenario step validation");
            // We pass to the next step
			if (currentStep != _objectives[_currentObjectiveIndex])
			{
				throw new Exception("[Scenario] unidentified error while validating scenario step");
			}
			
			_currentObjectiveIndex++;
			
			// We look if the scenario is over
			if ((_currentObjectiveIndex >= _objectives.Count) && (_isRunning))
			{
				Logger.Log("[ScenariiManager] sending end of scenario signal");
				nviOnScenarioFinished(true);
			}
		}
        
		private void stopScenario()
		{
            // Clearing the flag first makes every later call skip the step logic, including calls
            // made from handlers of the loss event.
            _isRunning = false;
			nviOnScenarioFinished(false);
		}
		// !Scenario Step Catching Methods
		
		// Sometimes, it's necessary to reset a scenario
		public void Clear()
		{
			_objectives.Clear();
		}

		/// <summary>
		/// Returns (completed, label) pairs, skipping steps with empty labels. Example: labels "A",
		/// "" and "C" with index 1 give (true, "A") and (false, "C").
		/// </summary>
		public List<KeyValuePair<bool, string>> GetStepLabelsForDisplay()
		{
			List<KeyValuePair<bool, string>> result = new List<KeyValuePair<bool, string>>();
			

			for(int i = 0; i < _objectives.Count; i++)
			{
				if (_objectives[i].Label.Length > 0)
				{
					result.Add(new KeyValuePair<bool, string>((i < _currentObjectiveIndex), _objectives[i].Label));
				}
			}
			
			return result;
		}

		/// <summary>
		/// The win or loss event fires before the save data changes. A free-mode win records a
		/// trophy for the difficulty, a campaign win marks _scenarioID finished and counts a
		/// campaign trophy, and a loss only raises its event. The profile is saved in every case
		/// before the subclass hook runs.
		/// </summary>
		private void nviOnScenarioFinished(bool hasWon)
		{
			Logger.Log("[Scenario] finished mission, hasWon: " + hasWon + ", freeMode: " + _isFreeMode + ", mission: " + _missionTitleLocalizationID);

			if (hasWon)
			{
				ScenarioWon(_victoryWindowDefinition, _isFreeMode);
				if (_isFreeMode)
				{
					SaveManager.Instance.Trophies.FreeMissionWon(_difficulty);
				}
				if (! _isFreeMode)
				{
                    SaveManager.Instance.MarkMissionAsFinished(_scenarioID);
					SaveManager.Instance.Trophies.CampaignScenarioWon();
				}
			}
			else
			{
				ScenarioLost(_isFreeMode);
			}
			
			SaveManager.Instance.SaveProfile();
			onScenarioFinished();
		}

        protected virtual void onScenarioFinished()
        {
        }

		private void nviExecuteCallbacks(BoardRulesManager boardRulesManager)
		{
			// The IDs are cleared after the hook so that each goal ID reaches executeCallbacks
			// once.
			executeCallbacks(boardRulesManager);
			_accomplishedGoalsIDs.Clear();
		}
		
		protected virtual void executeCallbacks(BoardRulesManager boardRulesManager)
		{
		}
		
		public void SetEnteringWindowAsDisplayed()
		{
			_enteringWindowDisplayed = true;
		}
		
		/// <summary>
		/// The label is queued only when the goal was hidden, so each goal gives at most one unlock
		/// notice.
		/// </summary>
		protected void unhideGoal(VisualGoalContainer container)
		{
			if (container.Hidden)
			{
				container.UnHide();
				_unlockedDispensableGoals.Add(container.GoalLabel);
			}
		}
		
		/// <summary>
		/// Only the first terminal mark has any effect. A success adds the goal's Score to the
		/// board, so boardRulesManager is only used on that path. Either outcome queues one
		/// termination notice.
		/// </summary>
		protected void markGoalAsTerminated(VisualGoalContainer container, bool successStatus, BoardRulesManager boardRulesManager)
		{
			if ((! container.Accomplished) && (! container.Failed))
			{
				if (! successStatus)
				{
					container.MarkAsFailed();
				}
				else
				{
					container.MarkAsAccomplished();
					boardRulesManager.AddScore(container.Score);
				}
				_accomplishedDispensableGoals.Add(new KeyValuePair<string, bool>(container.GoalLabel, successStatus));
			}
		}
		
		/// <summary>
		/// Sends at most one notice per call, with unlocks before terminations; each queue is
		/// drained from its front.
		/// </summary>
		public void DisplayDispensableGoalsNotifications()
		{
			if (_unlockedDispensableGoals.Count > 0)
			{
				DispensableGoalUnlocked(_unlockedDispensableGoals[0]);
				_unlockedDispensableGoals.Remove(_unlockedDispensableGoals[0]);
			}
			else if (_accomplishedDispensableGoals.Count > 0)
			{
				DispensableGoalTerminated(_accomplishedDispensableGoals[0].Key, _accomplishedDispensableGoals[0].Value);
				_accomplishedDispensableGoals.Remove(_accomplishedDispensableGoals[0]);
			}
		}
		
		/// <summary>
		/// Each visible goal becomes ((Accomplished, Failed), localized label); hidden goals are
		/// left out.
		/// </summary>
		public virtual List<KeyValuePair<KeyValuePair<bool, bool>, string>> GetMainGoalsLabelForDisplay()
		{
			List<KeyValuePair<KeyValuePair<bool, bool>, string>> result = new List<KeyValuePair<KeyValuePair<bool, bool>, string>>();
			foreach(VisualGoalContainer goal in _currentEnteringWindowDefinition.MainGoals)
			{
				if (! goal.Hidden)
				{
					result.Add(new KeyValuePair<KeyValuePair<bool, bool>, string>(new KeyValuePair<bool, bool>(goal.Accomplished, goal.Failed), LocalizationManager.Instance.GetString(goal.GoalLabel)));
				}
			}
			return result;
		}
		
		public virtual List<KeyValuePair<KeyValuePair<bool, bool>, string>> GetAnnexGoalsLabelForDisplay()
		{
			List<KeyValuePair<KeyValuePair<bool, bool>, string>> result = new List<KeyValuePair<KeyValuePair<bool, bool>, string>>();
			foreach(VisualGoalContainer goal in _currentEnteringWindowDefinition.AnnexGoals)
			{
				if (! goal.Hidden)
				{
					result.Add(new KeyValuePair<KeyValuePair<bool, bool>, string>(new KeyValuePair<bool, bool>(goal.Accomplished, goal.Failed), LocalizationManager.Instance.GetString(goal.GoalLabel)));
				}
			}
			return result;
		}

        /// <summary>
        /// Marks every annex goal accomplished, which throws if one has already failed, then moves
        /// the index past the last step and finishes as won without checking _isRunning.
        /// </summary>
        public void OverrideScenario()
        {
            foreach (VisualGoalContainer goal in _currentEnteringWindowDefinition.AnnexGoals)
            {
                goal.MarkAsAccomplished();
            }
            _currentObjectiveIndex = _objectives.Count;
            this.nviOnScenarioFinished(true);
        }

        /// <summary>
        /// Gathers the ReachingTexts of every goal and defeat condition in every step, in step
        /// order, into one GameRunningTrigger added to the active step. It needs an active step,
        /// that is, an index below Count.
        /// </summary>
        public void FlushDialogs()
        {
            List<DialogDefinition> dialogsToDisplay = new List<DialogDefinition>();
            foreach (ScenarioStep step in _objectives)
            {
                foreach (List<ScenarioGoal> goals in step.Goals)
                {
                    foreach (ScenarioGoal goal in goals)
                    {
                        if (goal.ReachingTexts != null)
                        {
                            dialogsToDisplay.AddRange(goal.ReachingTexts);
                        }
                    }
                }

                foreach (List<ScenarioGoal> goals in step.DefeatConditions)
                {
                    foreach (ScenarioGoal goal in goals)
                    {
                        if (goal.ReachingTexts != null)
                        {
                            dialogsToDisplay.AddRange(goal.ReachingTexts);
                        }
                    }
                }
            }
            GameRunningTrigger trigger = new GameRunningTrigger(true, true, dialogsToDisplay);
            _objectives[_currentObjectiveIndex].AddSingleGoal(trigger);
        }
	}

}
