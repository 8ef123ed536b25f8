/*
 * Keeps a player's balance together with counters of money earned and spent by source. Each Earn
 * or Spend call moves the balance and adds the amount to one counter. ResetCounters empties the
 * counters while the balance stays.
 */
using System;

namespace PRIREREN
{
	// Treasury of a player, with the incomes and spendings counted since the last turn report
	[Serializable]
	public class Finances
	{
		private int _currentMoney;
		
		/// <summary>
		/// The counters sum only the amounts since the last ResetCounters, so they do not add up to
		/// CurrentMoney, which also keeps the starting money.
		/// </summary>
		private int _territoriesIncomes;
		private int _cityIncomes;
		private int _eventIncomes;
		
		private int _citySpendings;
		private int _eventSpendings;
		private int _upkeepSpendings;
		
		public Finances(int money)
		{
			_currentMoney = money;
		}
		
		public int CurrentMoney
		{
			get { return _currentMoney; }
		}
		
		#region counters
		
		public int TerritoriesIncomes
		{
			get { return _territoriesIncomes; }
		}
		
		public int CityIncomes
		{
			get { return _cityIncomes; }
		}
		
		public int EventIncomes
		{
			get { return _eventIncomes; }
		}
		
		public int EventSpendings
		{
			get { return _eventSpendings; }
		}
		
		public int UpkeepSpendings
		{
			get { return _upkeepSpendings; }
		}
		
		/// <summary>
		/// Example: 300 from territories, 150 from cities and 50 from events give 500; Spendings is
		/// built the same way from its three counters.
		/// </summary>
		public int Incomes
		{
			get { return _territoriesIncomes + _cityIncomes + _eventIncomes; }
		}
		
		public int Spendings
		{
			get { return _citySpendings + _eventSpendings + _upkeepSpendings; }
		}
		
		// called once the turn report has been shown
		public void ResetCounters()
		{
			_territoriesIncomes = 0;
			_cityIncomes = 0;
			_eventIncomes = 0;
			_citySpendings = 0;
			_eventSpendings = 0;
			_upkeepSpendings = 0;
		}
		
		#endregion
		
		#region incomes
		
		public void EarnMoneyFromTerritory(int amount)
		{
			_territoriesIncomes += amount;
			_currentMoney += amount;
		}
		
		public void EarnMoneyFromCity(int amount)
		{
			_cityIncomes += amount;
			_currentMoney += amount;
		}
		
		public void EarnMoneyFromEvent(int amount)
		{
			_eventIncomes += amount;
			_currentMoney += amount;
		}
		
		#endregion
		
		#region spendings
		
		public void SpendMoneyInCity(int amount)
		{
			_citySpendings += amount;
			_currentMoney -= amount;
		}
		
		public void SpendMoneyForUpkeep(int amount)
		{
			_upkeepSpendings += amount;
			_currentMoney -= amount;
		}
		
		#endregion
	}
}
