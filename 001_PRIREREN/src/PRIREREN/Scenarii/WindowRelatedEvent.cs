using System;
using System.Collections.Generic;

namespace PRIREREN.Scenarii
{
    /// <summary>
    /// Window related event: opening or closing of a window, given by its type name.
    /// Corresponds when both events share a window name (a null list corresponds to any window); an opening corresponds
    /// to the openings and closings of its windows, a closing only to closings (ScenarioRome1_1's second step authorizes
    /// the SubUnitWindow it asks to open through its closing list).
    /// </summary>
    [Serializable]
    public class WindowRelatedEvent : ScenarioEvent
    {
        private List<string> _windowTypeNames;
        private bool _isClosing;
        public WindowRelatedEvent(List<string> windowTypeNames, bool isClosing)
        {
            _windowTypeNames = windowTypeNames;
            _isClosing = isClosing;
        }

        public List<string> WindowTypeNames
        {
            get { return _windowTypeNames; }
        }

        public bool IsClosing
        {
            get { return _isClosing; }
        }

        public override bool IsCorresponding(ScenarioEvent testedEvent)
        {
            if (base.IsCorresponding(testedEvent) && (!_isClosing || (testedEvent as WindowRelatedEvent).IsClosing))
            {
                if (_windowTypeNames == null || (testedEvent as WindowRelatedEvent).WindowTypeNames == null)
                {
                    return true;
                }
                // At least one shared name is needed, compared as exact strings. Unlike a null
                // list, an empty list on either side never matches.
                return _windowTypeNames.Exists(delegate(string windowName) { return (testedEvent as WindowRelatedEvent).WindowTypeNames.Contains(windowName); });
            }
            return false;
        }

        public override string PrintEvent()
        {
            // A null name list prints nothing after the opening or closing word.
            return this.GetType().Name + (_isClosing ? " closing " : " opening ") + (_windowTypeNames == null ? string.Empty : string.Join(", ", _windowTypeNames.ToArray()));
        }
    }
}
