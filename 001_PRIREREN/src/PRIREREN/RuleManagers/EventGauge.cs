using System;
using UnityEngine;
using PRIREREN.Enums;

namespace PRIREREN.RuleManagers
{
	/// <summary>
	/// This class is the data representation of a gauge.
	/// The EventRuleManager uses one per goal token type.
	/// </summary>

    [Serializable]
	public class EventGauge
	{
        #region accessors
		public float Value
		{
			get{ return _value; }
			// Unlike Fill, this setter does not clamp.
			set{ _value = value; }
		}

		public float Capacity
		{
			get{ return _capacity; }
        }

        public bool IsEmpty
        {
            get
            {
                return _value <= 0;
            }
        }

        public bool IsFull
        {
            get
            {
                return _value >= _capacity;
            }
        }
        #endregion
        // FIELDS

        #region private fields
		private float _value;
		private float _capacity;
        #endregion
        // CONSTRUCTOR
		public EventGauge(int capacity)
		{
		    _value = 0f;
			_capacity = capacity;
		}

        // METHODS
	    public void Fill(float delta)
        {
            // Clamps the result to [0, Capacity], so a negative delta drains the gauge. For
            // example, with capacity 10 and value 8, Fill(5) gives 10 and Fill(-20) gives 0.
            _value = Math.Max(Math.Min(_value + delta, _capacity), 0);
        }

	}
}
