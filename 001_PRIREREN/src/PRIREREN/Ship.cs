using System;
using PRIREREN.Enums;
using PRIREREN.SubUnits;
using System.Runtime.Serialization;

namespace PRIREREN
{
	[Serializable]
	public class Ship : Unit
	{
		#region ctor
		public Ship(string name, CivilizationType civilization) : base(name, civilization)
		{
			_movementPoints = MaxMovementPoints;
			_hitPoints = MaxHitPoints;
		}
		/// <summary>
		/// The keys read here must match the ones GetObjectData writes, or loading fails.
		/// </summary>
		public Ship(SerializationInfo info, StreamingContext ctxt) : base(info, ctxt)
		{
			Logger.Log("[Ship] loading data from disk...");
			_movementPoints = (int)info.GetValue("ShipMovementPoints", typeof(int));
			_hitPoints = (int)info.GetValue("ShipHitPoints", typeof(int));
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets the name of the ship.
		/// </summary>
		/// <value>The name of the ship.</value>
		public string Name
		{
			get { return LocalizationManager.Instance.GetString(_civilization.ToString() + "/Ship/" + "Name"); }
		}

		/// <summary>
		/// Gets the description of the ship.
		/// </summary>
		/// <value>The description of the ship.</value>
		public string Description
		{
			get { return LocalizationManager.Instance.GetString(_civilization.ToString() + "/Ship/" + "Description"); }
		}

		/// <summary>
		/// Gets the maximum movement points.
		/// </summary>
		/// <value>The maximum movement points.</value>
		public int MaxMovementPoints
		{
			get { return 1; }
		}

		/// <summary>
		/// Gets the up keep of the ship.
		/// </summary>
		/// <value>The up keep of the unit.</value>
		public int UpKeep
		{
			get { return 0; }
		}

		/// <summary>
		/// Gets the current movement points.
		/// </summary>
		/// <value>The movement points.</value>
		public override int MovementPoints
		{
			get { return _movementPoints; }
		}

		/// <summary>
		/// Gets the cost of the ship, including its sub-units price.
		/// </summary>
		/// <value>The cost of the ship.</value>
		public override int Cost
		{
			get 
			{ 
				// The total is 500 plus each sub-unit's cost. For example, two sub-units at 100
				// each give 700. With no sub-units it is 500.
				int sumSubUnitsPrice = ShipOnlyCost;
				foreach(SubUnit subUnit in SubUnits)
				{
					sumSubUnitsPrice += subUnit.Cost;
				}
				return sumSubUnitsPrice;
			}
		}

		/// <summary>
		/// Gets the cost of the ship, without its sub-units.
		/// </summary>
		/// <value>The cost of the ship.</value>
		public static int ShipOnlyCost
		{
			get
			{
				return 500;
			}
		}

		/// <summary>
		/// Gets the hit points.
		/// </summary>
		/// <value>The hit points.</value>
		public int HitPoints
		{
			get
			{
				return _hitPoints;
			}

			set
			{
				// The value is clamped to 0..MaxHitPoints. For example, -5 becomes 0 and 90
				// becomes 70.
				_hitPoints = System.Math.Min(System.Math.Max(value, 0), MaxHitPoints);
			}
		}

		/// <summary>
		/// Gets the maximum hit points.
		/// </summary>
		/// <value>The maximum hit points.</value>
		public int MaxHitPoints
		{
			get { return 70; }
		}

		#endregion

		#region methods

		/// <summary>
		/// Sets the serialization values.
		/// </summary>
		/// <param name="info"></param>
		/// <param name="ctxt"></param>
		public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
		{
			base.GetObjectData(info, ctxt);
			info.AddValue("ShipHitPoints", _hitPoints);
			info.AddValue("ShipMovementPoints", _movementPoints);
		}

		/// <summary>
		/// Gets the cost, including sub units.  Compare <see cref="IUnit.Cost"/>
		/// </summary>
		/// <returns>The cost of the ship.</returns>
		public override int GetCost()
		{
			return base.GetCost() + ShipOnlyCost;
		}

		/// <summary>
		/// Determines whether this instance can move to the specified region.
		/// </summary>
		/// <returns><c>true</c> if this instance can move to the specified region; otherwise, <c>false</c>.</returns>
		/// <param name="regionID">Region I.</param>
		public override bool CanMoveToRegion(int regionID)
		{
			// Base rules are checked first. Ships may then enter sea regions only.
			if (!base.CanMoveToRegion(regionID))
				return false;

			if (!MapInfo.Instance.IsSea(regionID)) 
			{
                Logger.Log("[Ship] CanMoveToRegion() failed: region " + regionID + " is not a sea");
				return false;
			}
			return true;
		}

		public override void OnNextTurn()
		{
			// Movement points are restored before the sub-units run their per-turn action.
			ResetMovementPoints();

			// Applique également l'action spécifique aux sous-pions
			foreach (SubUnit subUnit in SubUnits) 
			{
				subUnit.DoNextOnShipTurn();
			}
		}

		/// <summary>
		/// Call this method when the movement is enough done. Cause this Unit
		/// to loose the corresponding MovementPoints.
		/// </summary>
		public override void OnMove()
		{
			// This never goes below 0. Since MaxMovementPoints is 1, a single move uses up the
			// turn.
			_movementPoints--;
			_movementPoints = System.Math.Max(0, _movementPoints);
		}

		/// <summary>
		/// Called when the Unit begins the fight.
		/// Has to be called for the attacking Unit.
		/// </summary>
		public override void OnBeginFight()
		{
			base.OnBeginFight();
		}

		/// <summary>
		/// Clones this instance.
		/// </summary>
		/// <returns>The cloned instance.</returns>
		public override Unit Clone()
		{
			Ship newShip = new Ship(this.Name, this._civilization);

			// copy all SubUnits
			foreach(SubUnit su in this.SubUnits)
			{
				// AddSubUnit resets hit points to max and movement points to 0. A clone with
				// sub-units therefore starts with no movement points.
				newShip.AddSubUnit(su.Clone());
			}

			// copy current hitpoints
			newShip.HitPoints = this._hitPoints;

			return newShip;
		}

		/// <summary>
		/// Adds a subunit. The Ship resets its movementpoints and sets its hitpoint to max value.
		/// </summary>
		/// <param name="su">The subunit to add.</param>
		public override void AddSubUnit(SubUnit su)
		{
			base.AddSubUnit(su);
			// Movement points stay at 0 until OnNextTurn resets them.
			_movementPoints = 0;
			_hitPoints = MaxHitPoints;
		}

		public override void RemoveSubUnit(SubUnit su)
		{
			// Removing a sub-unit also uses up the ship's movement for this turn.
			_movementPoints = 0;
			_subUnits.Remove(su);
			notifySubUnitRemoved();
		}

		public void ResetMovementPoints()
		{
			_movementPoints = MaxMovementPoints;
		}

		#endregion

		#region fields
		private int _movementPoints;
		private int _hitPoints;
		#endregion
	}
}
