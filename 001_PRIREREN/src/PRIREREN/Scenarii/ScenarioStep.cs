using System;
using System.Collections.Generic;
using PRIREREN.Enums;
using PRIREREN.RuleManagers;

namespace PRIREREN.Scenarii
{
    // scenario steps are composed of goals, restrictors and authorizations
    // to make players reach victory conditions and check the playing 
    // board's validity.

    [Serializable]
    public class ScenarioStep
    {
        // goals are division leading to victory
        // instead of defeat condition and must be verified

        // a single goal is a one-element list of goals
        // the List>> is because of multiple use of
        // OR and AND goals combination. Simply said,
        // to succeed in a step, players needs to
        // reach one goal from every list (e.g. list A AND list B AND list C)

        // OR list may have multiples elements, succeeding with one of them is enough
        // (e.g. list A is (goalOne OR goalTwo))
        // in this cases, for example, players needs to reach goalOne or goalTwo
        private List<List<ScenarioGoal>> _goals;

        // same design pattern as _goals defeat conditions must be avoided to be able to complete a step
        private List<List<ScenarioGoal>> _defeatConditions;

        // restrictors are objects preventing an action to take place
        private List<ScenarioRestrictor> _restrictors;

        // authorization are objects allowing an action to take place
        private List<ScenarioRestrictor> _authorizations;

        // a Variator is an object that triggers an event when it registers one
        private List<ScenarioVariator> _variators;

        // if true, _authorizations are used to check action validity
        // if not, _restrictors are used (prevention may be more efficent than authorization or restriction for complex scenarii)
        private bool _useWhiteRestrictionList = false;

        private string _label = String.Empty;


        /// <summary>
        /// All lists start empty. At least one goal must be added before Success is read, or it
        /// throws.
        /// </summary>
        public ScenarioStep()
        {
            _goals = new List<List<ScenarioGoal>>();
            _defeatConditions = new List<List<ScenarioGoal>>();
            _restrictors = new List<ScenarioRestrictor>();
            _authorizations = new List<ScenarioRestrictor>();
            _variators = new List<ScenarioVariator>();
        }


        public List<List<ScenarioGoal>> Goals
        {
            get { return _goals; }
        }

        public List<List<ScenarioGoal>> DefeatConditions
        {
            get { return _defeatConditions; }
        }

        /// <summary>
        /// Each inner list is an OR and the outer list an AND. A goal counts when reached or
        /// dispensable. Example: [[A, B], [C]] succeeds when A or B is reached and C is reached.
        /// </summary>
        public bool Success
        {
            get
            {
                bool success = true;

                // With no goals, or with any empty inner list, this throws instead of returning a
                // value.
                if (_goals.Count > 0)
                {
                    foreach(List<ScenarioGoal> goalSublist in _goals)
                    { 
                        if (goalSublist.Count > 0)
                        {
                            bool goalORList = false;
                            foreach (ScenarioGoal goal in goalSublist)
                            {
                                // Once one entry of the OR list counts, `||` stops reading Success
                                // of the remaining entries.
                                goalORList = goalORList || (goal.Success || goal.Dispensable);
                            }
                            success = success && goalORList;
                        }
                        else
                        {
                            throw new Exception("[ScenarioStep] empty subList found in goals list");
                        }
                    }
                }
                else
                {
                    throw new Exception("[ScenarioStep] missing goals for scenario step");
                }

                return success;
            }
        }

        /// <summary>
        /// Same AND-of-OR evaluation as Success, applied to defeat conditions. A step with no
        /// defeat conditions is never failed, but an empty inner list throws.
        /// </summary>
        public bool Failure
        {
            get
            {
                bool failed = false;

                if (_defeatConditions.Count > 0)
                {
                    // This starts true only when there is something to AND, so the empty case
                    // yields false.
                    failed = true;
                    foreach (List<ScenarioGoal> failureSublist in _defeatConditions)
                    { 
                        if (failureSublist.Count > 0)
                        {
                            bool failORList = false;
                            foreach (ScenarioGoal defeat in failureSublist)
                            {
                                failORList = failORList || (defeat.Success || defeat.Dispensable);
                            }
                            failed = failed && failORList;
                        }
                        else
                        {
                            throw new Exception("[ScenarioStep] empty subList found in defeat conditions list");
                        }
                    }
                }

                return failed;
            }
        }

        public string Label
        {
            get { return _label; }
            set { _label = value; }
        }

        // add a single goal in goals list AND sub-list 
        public void AddSingleGoal(ScenarioGoal goal)
        {
            // The goal is wrapped in a one-element OR list, so it must be met on its own.
            List<ScenarioGoal> newList = new List<ScenarioGoal>();
            newList.Add(goal);

            _goals.Add(newList);
        }

        // add an OR goal sub-list in global AND goals list
        public void AddGoalORList(List<ScenarioGoal> goalsORList)
        {
            // The caller's list is stored itself, not copied. Later changes to it change this
            // step, and an empty list makes Success throw.
            _goals.Add(goalsORList);
        }

        // add a single defeat condition in defeat conditions list AND sub-list 
        public void AddSingleDefeatCondition(ScenarioGoal DefeatCondition)
        {
            List<ScenarioGoal> newList = new List<ScenarioGoal>();
            newList.Add(DefeatCondition);

            _defeatConditions.Add(newList);
        }

        // add an OR defeat conditions sub-list in global AND defeat conditions list
        public void AddDefeatConditionORList(List<ScenarioGoal> DefeatConditionsORList)
        {
            // The caller's list is stored itself. An empty list makes Failure throw.
            _defeatConditions.Add(DefeatConditionsORList);
        }

        // add a restrictor in _restrictors list
        public void AddRestrictor(ScenarioRestrictor restrictor)
        {
            _restrictors.Add(restrictor);
        }

        // add an authorization in _authorizations list
        public void AddAuthorization(ScenarioRestrictor authorization)
        {
            _authorizations.Add(authorization);
        }

        // add a variator in _variators list
        public void AddVariator(ScenarioVariator variator)
        {
            _variators.Add(variator);
        }

        // check if a variator has registered the received scenario event
        public void LookForVariations(BoardRulesManager boardRulesManager, ScenarioEvent scenarioEvent)
        {
            // Each variator gets the event in the order it was added, along with the same board
            // manager.
            if (_variators.Count > 0)
            {
                foreach(ScenarioVariator var in _variators)
                {
                    var.ReceiveScenarioEvent(scenarioEvent, boardRulesManager);
                }
            }
        }

        // triggers must be check after every played action that likely to change their state
        // all triggers with visible effects are filtered: only one triggers with relevant text may occur at
        // the same player action
        public List<KeyValuePair<int, List<Scenario.DialogDefinition>>> CheckTriggersForValidity(BoardRulesManager boardRulesManager, PuzzleRuleManager puzzleRuleManager)
        {
            // Returns (ParticularID, ReachingTexts) for every trigger whose check reported true on
            // this call. The triggers shown report true only on the call where they go from not
            // reached to reached.
            List<KeyValuePair<int,List<Scenario.DialogDefinition>>> triggerList = new List<KeyValuePair<int, List<Scenario.DialogDefinition>>>();
            // At most one goal with a visible effect is reported per call. After one is added,
            // later visible-effect triggers are not checked at all, so their state is not updated
            // until a later call. Goals are walked before defeat conditions, so a goal takes
            // precedence.
            bool textAlreadyAdded = false;

            foreach (List<ScenarioGoal> goalSublist in _goals)
            {
                foreach (ScenarioGoal goal in goalSublist)
                {
                    // Universal triggers need no manager and are checked even when both managers
                    // are null.
                    if (goal is ScenarioUniversalTrigger)
                    {
                        // if status has changed and the relevant text has not been added already...
                        if (!textAlreadyAdded || !goal.HasVisibleEffect)
                        {
                            if ((goal as ScenarioUniversalTrigger).CheckForTriggerValidity())
                            {
                                // a universal trigger can be checked everywhere
                                triggerList.Add(new KeyValuePair < int, List<Scenario.DialogDefinition>>(goal.ParticularID, goal.ReachingTexts));

                                if (goal.HasVisibleEffect)
                                {
                                    textAlreadyAdded = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Without a board manager, board triggers and meters are not checked and
                        // keep their last state.
                        if (boardRulesManager != null)
                        {
                            if (goal is ScenarioBoardTrigger)
                            {
                                // if status has changed and the relevant text has not been added already...
                                if (!textAlreadyAdded || !goal.HasVisibleEffect)
                                {
                                    if ((goal as ScenarioBoardTrigger).CheckForBoardTriggerValidity(boardRulesManager))
                                    {
                                        triggerList.Add(new KeyValuePair<int, List<Scenario.DialogDefinition>>(goal.ParticularID, goal.ReachingTexts));

                                        if (goal.HasVisibleEffect)
                                        {
                                            textAlreadyAdded = true;
                                        }
                                    }
                                }
                            }

                            if (goal is ScenarioMeter)
                            {
                                // if status has changed and the relevant text has not been added already...
                                if (!textAlreadyAdded || !goal.HasVisibleEffect)
                                {
                                    if (((goal as ScenarioMeter)).TestPlayState(boardRulesManager))
                                    {
                                        triggerList.Add(new KeyValuePair<int, List<Scenario.DialogDefinition>>(goal.ParticularID, goal.ReachingTexts));

                                        if (goal.HasVisibleEffect)
                                        {
                                            textAlreadyAdded = true;
                                        }
                                    }
                                }
                            }
                        }

                        // Puzzle triggers are checked only when a puzzle manager is given.
                        if (puzzleRuleManager != null && goal is ScenarioPuzzleTrigger)
                        {
                            // if status has changed and the relevant text has not been added already...
                            if (!textAlreadyAdded || !goal.HasVisibleEffect)
                            {
                                if ((goal as ScenarioPuzzleTrigger).CheckForPuzzleTriggerValidity(puzzleRuleManager))
                                {
                                    triggerList.Add(new KeyValuePair<int, List<Scenario.DialogDefinition>>(goal.ParticularID, goal.ReachingTexts));

                                    if (goal.HasVisibleEffect)
                                    {
                                        textAlreadyAdded = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Defeat conditions share the same textAlreadyAdded flag as goals.
            if (_defeatConditions.Count > 0)
            {
                foreach (List<ScenarioGoal> defeatSublist in _defeatConditions)
                {
                    foreach (ScenarioGoal defeat in defeatSublist)
                    {
                        if (defeat is ScenarioUniversalTrigger)
                        {
                            // if status has changed and the relevant text has not been added already...
                            if (!textAlreadyAdded || !defeat.HasVisibleEffect)
                            {
                                if ((defeat as ScenarioUniversalTrigger).CheckForTriggerValidity())
                                {
                                    // a universal trigger can be checked everywhere
                                    triggerList.Add(new KeyValuePair<int, List<Scenario.DialogDefinition>>(defeat.ParticularID, defeat.ReachingTexts));

                                    if (defeat.HasVisibleEffect)
                                    {
                                        textAlreadyAdded = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (boardRulesManager != null)
                            {
                                if (defeat is ScenarioBoardTrigger)
                                {
                                    // if status has changed and the relevant text has not been added already...
                                    if (!textAlreadyAdded || !defeat.HasVisibleEffect)
                                    {
                                        if ((defeat as ScenarioBoardTrigger).CheckForBoardTriggerValidity(boardRulesManager))
                                        {
                                            triggerList.Add(new KeyValuePair<int, List<Scenario.DialogDefinition>>(defeat.ParticularID, defeat.ReachingTexts));

                                            if (defeat.HasVisibleEffect)
                                            {
                                                textAlreadyAdded = true;
                                            }
                                        }
                                    }
                                }

                                if (defeat is ScenarioMeter)
                                {
                                    // if status has changed and the relevant text has not been added already...
                                    if (!textAlreadyAdded || !defeat.HasVisibleEffect)
                                    {
                                        if (((defeat as ScenarioMeter)).TestPlayState(boardRulesManager))
                                        {
                                            triggerList.Add(new KeyValuePair<int, List<Scenario.DialogDefinition>>(defeat.ParticularID, defeat.ReachingTexts));

                                            if (defeat.HasVisibleEffect)
                                            {
                                                textAlreadyAdded = true;
                                            }
                                        }
                                    }
                                }
                            }

                            if (puzzleRuleManager != null && defeat is ScenarioPuzzleTrigger)
                            {
                                // if status has changed and the relevant text has not been added already...
                                if (!textAlreadyAdded || !defeat.HasVisibleEffect)
                                {
                                    if ((defeat as ScenarioPuzzleTrigger).CheckForPuzzleTriggerValidity(puzzleRuleManager))
                                    {
                                        triggerList.Add(new KeyValuePair<int, List<Scenario.DialogDefinition>>(defeat.ParticularID, defeat.ReachingTexts));

                                        if (defeat.HasVisibleEffect)
                                        {
                                            textAlreadyAdded = true;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return triggerList;
        }

        // switches must be check after every player action
        // all switches with visible effects are filtered: only one switch%texts relevant to a player action may occur
        public List<KeyValuePair<int, List<Scenario.DialogDefinition>>> CheckSwitchesForValidity(ScenarioEvent playerAction)
        {
            // There is no visible-effect filter here. Every switch or meter that reports true on
            // this action is returned, goals first, then defeat conditions.
            List<KeyValuePair<int,List<Scenario.DialogDefinition>>> switchList = new List<KeyValuePair<int,List<Scenario.DialogDefinition>>>();

            // two switch lists are necessary, AND relationship is not present in switches
            foreach (List<ScenarioGoal> goalSublist in _goals)
            {
                foreach (ScenarioGoal goal in goalSublist)
                {
                    if (goal is ScenarioSwitch && (goal as ScenarioSwitch).TestPlayerAction(playerAction))
                    {
                        switchList.Add(new KeyValuePair<int, List<Scenario.DialogDefinition>>(goal.ParticularID, (goal as ScenarioSwitch).ReachingTexts));
                    }
                    
                    // Meters are tested here through TestPlayerAction, and in the trigger pass
                    // through TestPlayState.
                    if(goal is ScenarioMeter && (goal as ScenarioMeter).TestPlayerAction(playerAction))
                    {
                        switchList.Add(new KeyValuePair<int, List<Scenario.DialogDefinition>>(goal.ParticularID, (goal as ScenarioMeter).ReachingTexts));
                    }
                }
            }

            if (_defeatConditions.Count > 0)
            {
                foreach (List<ScenarioGoal> dSublist in _defeatConditions)
                {
                    foreach (ScenarioGoal d in dSublist)
                    {

                        if (d is ScenarioSwitch && (d as ScenarioSwitch).TestPlayerAction(playerAction))
                        {
                            switchList.Add(new KeyValuePair<int, List<Scenario.DialogDefinition>>(d.ParticularID, (d as ScenarioSwitch).ReachingTexts));
                        }

                        if(d is ScenarioMeter && (d as ScenarioMeter).TestPlayerAction(playerAction))
                        {
                            switchList.Add(new KeyValuePair<int, List<Scenario.DialogDefinition>>(d.ParticularID, (d as ScenarioMeter).ReachingTexts));
                        }
                    }
                }
            }

            return switchList;

        }

        // check if playerAction pass rule test
        public bool CheckRestrictorsForAuthorization(ScenarioEvent playerAction)
        {
            // black list mode
            if (!_useWhiteRestrictionList)
            {
                // Any matching restrictor denies the action. An empty restrictor list allows every
                // action.
                foreach(ScenarioRestrictor restrictor in _restrictors)
                {
                    if(restrictor.IsCorrespondingEvent(playerAction))
                    {
                        return false;
                    }
                }
            }
            // white list mode
            else
            {
                // At least one matching authorization is needed, so an empty authorization list
                // denies every action. Once one matches, `||` stops calling IsCorrespondingEvent
                // on the rest.
                bool authorized = false;

                foreach (ScenarioRestrictor authorization in _authorizations)
                {
                    authorized = authorized || authorization.IsCorrespondingEvent(playerAction);
                }


                return authorized;
            }

            return true;
        }

        // to activate authorization list check, instead of restriction list check
        public void UseWhiteRestrictionList()
        {
            // No method switches back. After this call _restrictors are no longer consulted.
            _useWhiteRestrictionList = true;
        }
    }
}
