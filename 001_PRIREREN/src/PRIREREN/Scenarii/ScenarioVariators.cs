/*
 * Variators react to scenario events by altering the BoardRulesManager. Each receives an event
 * with the manager and, when that event matches its own rule, writes a value into the manager for
 * other code to pick up.
 */
using PRIREREN;
using System;
using System.Reflection;
using System.Xml.Serialization;

namespace PRIREREN.Scenarii
{
	[Serializable]
	public abstract class ScenarioVariator
	{
		public abstract void ReceiveScenarioEvent(ScenarioEvent releaser, BoardRulesManager boardRulesManager);

		public ScenarioVariator(ScenarioEvent releaser)
		{
			_releaser = releaser;
		}

		protected ScenarioEvent _releaser;
	}

	[Serializable]
	public class ItemRecuperationFromSpecialLocationVariator : ScenarioVariator
	{
		#region ctor
		public ItemRecuperationFromSpecialLocationVariator(ScenarioEvent releaser, int originalItemID, int substitutionItemID) : base(releaser)
		{
			_releaser = releaser;
			_originalItemID = originalItemID;
			_substitutionItemID = substitutionItemID;
		}

		#endregion

		#region methods

		public override void ReceiveScenarioEvent(ScenarioEvent releaser, BoardRulesManager boardRulesManager)
		{
			// Only a special-location recuperation of _originalItemID matches. The substitute item
			// then goes into TmpItemStorageForVariation, and other events leave that storage
			// untouched.
			if (releaser is SpecialLocationItemRecuperationEvent && (releaser as SpecialLocationItemRecuperationEvent).ItemID == _originalItemID)
				boardRulesManager.TmpItemStorageForVariation = ItemsInfo.Instance.GetItemFromID(_substitutionItemID);
		}

		#endregion

		#region fields
		private int _originalItemID;
		private int _substitutionItemID;
		#endregion
	}


  [Serializable]
  public class EventInsertionAtTurnVariator : ScenarioVariator
  {
    #region ctor
    public EventInsertionAtTurnVariator(ScenarioEvent releaser, int eventNumber) : base(releaser)
    {
      _releaser = releaser;
      _eventNumber = eventNumber;
    }
    #endregion

    #region methods
    public override void ReceiveScenarioEvent(ScenarioEvent releaser, BoardRulesManager boardRulesManager)
    {
      // The incoming event is matched through IsCorresponding against the releaser given at
      // construction. On a match, CurrentEvent is replaced by event _eventNumber.
      if(releaser.IsCorresponding(_releaser))
      {
        boardRulesManager.CurrentEvent = StrategicEventInfo.Instance.GetEvent(_eventNumber);
      }
    }
    #endregion

    #region fields

    private int _eventNumber;
    #endregion
  }
	
}
