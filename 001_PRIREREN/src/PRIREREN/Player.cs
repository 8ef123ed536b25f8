using System;
using PRIREREN.Enums;

namespace PRIREREN
{
	// A participant of the game, human or cpu driven, playing one civilization
	[Serializable]
	public class Player
	{
		private CivilizationType _civilization;
		private bool _CPUDriven;
		private string _name;
		private Finances _finances;
		
		// cpu behaviour weights, between 0 and 1, evaluated each turn by the strategic controller
		private float _IA_Defense_Tendance = 0.0f;
		private float _IA_Expansion_Tendance = 0.0f;
		
		/// <summary>
		/// money seeds the Finances. CurrentMoney reads it from there.
		/// </summary>
		public Player(int money, bool isCPU, CivilizationType civilization, string name)
		{
			_finances = new Finances(money);
			_CPUDriven = isCPU;
			_civilization = civilization;
			_name = name;
		}
		
		public CivilizationType Civilization
		{
			get { return _civilization; }
		}
		
		public bool CPUDriven
		{
			get { return _CPUDriven; }
		}
		
		public int CurrentMoney
		{
			get { return _finances.CurrentMoney; }
		}
		
		public Finances Finances
		{
			get { return _finances; }
		}
		
		public float IA_Defense_Tendance
		{
			get { return _IA_Defense_Tendance; }
			set { _IA_Defense_Tendance = value; }
		}
		
		public float IA_Expansion_Tendance
		{
			get { return _IA_Expansion_Tendance; }
			set { _IA_Expansion_Tendance = value; }
		}
		
		// what is not devoted to defense is available to attack
		public float IA_Fighting_Tendance
		{
			// Expansion does not enter this value. For example, a defense weight of 0.3 gives a
			// fighting weight of 0.7.
			get { return 1.0f - _IA_Defense_Tendance; }
		}
	}
}
