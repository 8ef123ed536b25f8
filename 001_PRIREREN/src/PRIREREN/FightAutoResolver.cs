/*
 * Plays a fight to the end with no player input, entirely inside the constructor. It forces both
 * sides to CPU and subscribes handlers to the manager's events. It then initializes the state and
 * calls NextTurn until PuzzleFinished sets _finished. Afterwards it clears UnitToScore and
 * restores the original CPU flags.
 */
using System.Collections.Generic;
using PRIREREN.RuleManagers;
using PRIREREN.SubUnits;
using PRIREREN.Items;

namespace PRIREREN
{
	public class FightAutoResolver
	{
		private bool _finished;

		public FightAutoResolver (PuzzleRuleManager ruleManager, Unit unitToScore)
		{
			// The manager must be a FightingRuleManager; any other type leaves this null.
			FightingRuleManager fightRuleManager = ruleManager as FightingRuleManager;

			// Saved so the caller's human/CPU setup is restored after the automatic run.
			bool originalAttackerCPU = fightRuleManager.AttackerIsCPU;
			bool originalDefenderCPU = fightRuleManager.DefenderIsCPU;

			fightRuleManager.AttackerIsCPU = true;
			fightRuleManager.DefenderIsCPU = true;
			
			// The empty handlers are needed because the notify methods raise MoveDone, ResultDone,
			// TurnEnded and PuzzleFinished without null checks.
			fightRuleManager.PuzzleFinished += new PuzzleRuleManager.PuzzleFinishedHandler(onPuzzleFinished);
			//Not used
			fightRuleManager.UsedItemsTransmitted += delegate(List<int> selectedItemInventory, bool AttackerAttacked) { };
			fightRuleManager.MoveDone += new PuzzleRuleManager.MoveDoneHandler(onMoveDone);
			fightRuleManager.ResultDone += new PuzzleRuleManager.ResultDoneHandler(onResultDone);
			fightRuleManager.TurnEnded += new PuzzleRuleManager.TurnEndedHandler(onTurnEnded);
			
			fightRuleManager.State.Initialize();
			
			// No retreat, so just do next turn
			fightRuleManager.RetreatAmorced += delegate() { };
			
			fightRuleManager.UnitToScore = unitToScore;
			
			// The loop ends only if PuzzleFinished is raised during a NextTurn call.
			while(!_finished)
				fightRuleManager.NextTurn();

			fightRuleManager.UnitToScore = null;

			fightRuleManager.AttackerIsCPU = originalAttackerCPU;
			fightRuleManager.DefenderIsCPU = originalDefenderCPU;
		}

		private void onPuzzleFinished()
		{
		    _finished = true;
		}

		private void onMoveDone(PuzzleState.Move move)
		{
		}

		private void onResultDone(PuzzleState state, PlayResult result)
		{
		}

		private void onTurnEnded()
		{
		}
	}
}
