/*
 * Holds the static board data read from three tab-separated files: region textures and centers,
 * anchor offsets per kind of map object, and region rules such as type, owner, income, neighbours
 * and special locations. Each loader clears its own tables and wraps errors in a ParseException
 * naming the file, with readLines doing the shared comment and blank-line stripping. Lookups by
 * region id do not throw on unknown ids and give defaults such as 0, null, None or an empty list.
 * The price lookups index fixed tables and throw when out of range.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using PRIREREN.Enums;

namespace PRIREREN
{
	// Static description of the board : the regions, their anchors on the map and their roles
	public class MapInfo
	{
		/// <summary>
		/// All loader errors are rethrown as this type, with the message prefixed by the file kind.
		/// </summary>
		public class ParseException : Exception
		{
			public ParseException(string message) : base(message)
			{
			}
		}

		// A position in pixels of the selection texture, y going down from the top
		public struct Point2D
		{
			public float x;
			public float y;
		}

		/// <summary>
		/// Both corners are in the selection-texture pixels of Point2D.
		/// </summary>
		public struct Rect2D
		{
			public Point2D topLeft;
			public Point2D bottomRight;
		}

		private static MapInfo _instance = new MapInfo();

		public static MapInfo Instance
		{
			get { return _instance; }
		}

		#region fields

		/// <summary>
		/// This order is the column order of the anchors file: type i reads columns 1+2i and 2+2i.
		/// </summary>
		private List<Type> _anchorTypes = new List<Type>() { typeof(Unit), typeof(City), typeof(VDLM) };

		private Dictionary<int, string> _textureNames = new Dictionary<int, string>();
		private Dictionary<int, Rect2D> _textureRects = new Dictionary<int, Rect2D>();
		private Dictionary<int, Point2D> _centers = new Dictionary<int, Point2D>();
		/// <summary>
		/// Anchor offsets per anchor type, then per region id.
		/// </summary>
		private Dictionary<Type, Dictionary<int, Point2D>> _anchorOffsets = new Dictionary<Type, Dictionary<int, Point2D>>();

		private Dictionary<int, RegionType> _regionTypes = new Dictionary<int, RegionType>();
		private Dictionary<int, int> _incomes = new Dictionary<int, int>();
		private Dictionary<int, List<int>> _neighbours = new Dictionary<int, List<int>>();
		private Dictionary<int, int> _specialLocationMoney = new Dictionary<int, int>();
		private Dictionary<int, int> _specialLocationItemIDs = new Dictionary<int, int>();
		private Dictionary<int, int> _displayIDs = new Dictionary<int, int>();
		private List<int> _orientalRegions = new List<int>();
		private List<int> _southernBarbarianRegions = new List<int>();
		/// <summary>
		/// At most one capital and one VDLM per civilization, enforced by LoadInfoCSV.
		/// </summary>
		private Dictionary<CivilizationType, int> _capitals = new Dictionary<CivilizationType, int>();
		private Dictionary<int, CivilizationType> _VDLMRegions = new Dictionary<int, CivilizationType>();

		// price to reach a city level, by level (1 : construction)
		private static readonly int[] _cityUpgradePrices = { 0, 500, 1000, 2000, 4000 };
		// income multiplier of a city site, by city level (0 : no city)
		private static readonly float[] _cityIncomeMultipliers = { 1.0f, 1.5f, 2.0f, 2.5f, 3.0f };
		// price of one more defense level, by defense level
		private static readonly int[] _cityDefensePrices = { 0, 250, 500, 750, 1000, 1500, 2000 };
		/// <summary>
		/// Only these five building types have a price; GetBuildingPrice throws for any other.
		/// </summary>
		private static readonly Dictionary<BuildingType, int> _buildingPrices = new Dictionary<BuildingType, int>() {
			{ BuildingType.Caserne, 800 },
			{ BuildingType.Ecurie, 1200 },
			{ BuildingType.Fort, 1500 },
			{ BuildingType.Temple, 1000 },
			{ BuildingType.Tir, 1000 }
		};

		#endregion

		#region loading

		/// <summary>
		/// None of the three reads another's tables, so each file can also be reloaded alone with
		/// its own method.
		/// </summary>
		public void LoadAllCSV(string regionsText, string anchorsText, string territoriesText)
		{
			LoadTextureCSV(regionsText);
			LoadAnchorCSV(anchorsText);
			LoadInfoCSV(territoriesText);
		}

		// id, texture name, left, top, right, bottom (pixels of the selection texture), center x, center y
		public void LoadTextureCSV(string text)
		{
			_textureNames.Clear();
			_textureRects.Clear();
			_centers.Clear();

			foreach (KeyValuePair<int, string[]> line in readLines(text))
			{
				string[] fields = line.Value;
				try
				{
					int id = parseInt(fields[0]);
					// Duplicates are caught through _centers, which is filled for each accepted
					// line.
					if (_centers.ContainsKey(id))
						throw new Exception("duplicate region " + id);

					Rect2D rect = new Rect2D();
					// Fields 2 to 5 are left, top, right and bottom; field 1 is kept as given,
					// untrimmed.
					rect.topLeft.x = parseFloat(fields[2]);
					rect.topLeft.y = parseFloat(fields[3]);
					rect.bottomRight.x = parseFloat(fields[4]);
					rect.bottomRight.y = parseFloat(fields[5]);

					Point2D center = new Point2D();
					center.x = parseFloat(fields[6]);
					center.y = parseFloat(fields[7]);

					_textureNames[id] = fields[1];
					_textureRects[id] = rect;
					_centers[id] = center;
				}
				catch (Exception e)
				{
					throw new ParseException("regions line " + line.Key + ": " + e.Message);
				}
			}

			// Ids must run from 1 to the region count without gaps: ids 1, 2 and 4 give a count of
			// 3, and region 3 is reported missing; an id of 0 or below always leaves a gap.
			for (int region = 1; region <= _centers.Count; region++)
			{
				if (!_centers.ContainsKey(region))
					throw new ParseException("regions: region " + region + " is missing");
			}
		}

		// id, then an offset pair (dx, dy) from the region center per anchor type in AnchorTypes order, an empty pair for no anchor
		public void LoadAnchorCSV(string text)
		{
			_anchorOffsets.Clear();
			foreach (Type anchorType in _anchorTypes)
				_anchorOffsets[anchorType] = new Dictionary<int, Point2D>();

			foreach (KeyValuePair<int, string[]> line in readLines(text))
			{
				string[] fields = line.Value;
				try
				{
					int id = parseInt(fields[0]);
					for (int i = 0; i < _anchorTypes.Count; i++)
					{
						// Example: for City (i = 1) columns 3 and 4 are read; if both are empty
						// the region simply has no City anchor.
						int xField = 1 + 2 * i;
						int yField = xField + 1;
						// Columns past the end of the line count as empty, since readLines trims
						// trailing tabs; with only one of dx and dy given, parseFloat fails on the
						// empty one.
						string dx = xField < fields.Length ? fields[xField].Trim() : string.Empty;
						string dy = yField < fields.Length ? fields[yField].Trim() : string.Empty;
						if (dx == string.Empty && dy == string.Empty)
							continue;

						Point2D offset = new Point2D();
						offset.x = parseFloat(dx);
						offset.y = parseFloat(dy);
						// Region ids here are not checked against the regions file.
						_anchorOffsets[_anchorTypes[i]][id] = offset;
					}
				}
				catch (Exception e)
				{
					throw new ParseException("anchors line " + line.Key + ": " + e.Message);
				}
			}
		}

		// id, RegionType, owner civilization (capitals and VDLMs) or -, income, neighbours (comma list),
		// special location money, special location item id, display id, oriental 0/1, southern barbarians 0/1
		public void LoadInfoCSV(string text)
		{
			_regionTypes.Clear();
			_incomes.Clear();
			_neighbours.Clear();
			_specialLocationMoney.Clear();
			_specialLocationItemIDs.Clear();
			_displayIDs.Clear();
			_orientalRegions.Clear();
			_southernBarbarianRegions.Clear();
			_capitals.Clear();
			_VDLMRegions.Clear();

			foreach (KeyValuePair<int, string[]> line in readLines(text))
			{
				string[] fields = line.Value;
				try
				{
					int id = parseInt(fields[0]);
					if (_regionTypes.ContainsKey(id))
						throw new Exception("duplicate region " + id);

					// Enum.Parse takes a case-sensitive member name or a number.
					RegionType type = (RegionType)Enum.Parse(typeof(RegionType), fields[1].Trim());
					string owner = fields[2].Trim();
					// Capital and VDLM regions must name a civilization; any other type must give
					// '-'.
					if (type == RegionType.Capital || type == RegionType.VDLM)
					{
						CivilizationType civilization = (CivilizationType)Enum.Parse(typeof(CivilizationType), owner);
						if (type == RegionType.Capital)
						{
							if (_capitals.ContainsKey(civilization))
								throw new Exception("second capital for " + civilization);
							_capitals[civilization] = id;
						}
						else
						{
							// VDLMs are keyed by region, so a second one for a civilization is
							// found by a scan of the values.
							if (_VDLMRegions.ContainsValue(civilization))
								throw new Exception("second VDLM for " + civilization);
							_VDLMRegions[id] = civilization;
						}
					}
					else if (owner != "-")
					{
						throw new Exception("an owner is given to a " + type + " region");
					}

					List<int> neighbours = new List<int>();
					// '-' means no neighbours; the list is stored as given, with no check that the
					// other region lists this one back, so distances follow the listed direction.
					string neighboursField = fields[4].Trim();
					if (neighboursField != "-")
					{
						foreach (string neighbour in neighboursField.Split(','))
							neighbours.Add(parseInt(neighbour));
					}

					_regionTypes[id] = type;
					_incomes[id] = parseInt(fields[3]);
					_neighbours[id] = neighbours;
					_specialLocationMoney[id] = parseInt(fields[5]);
					_specialLocationItemIDs[id] = parseInt(fields[6]);
					_displayIDs[id] = parseInt(fields[7]);
					// Nonzero flags add the region to the oriental or southern barbarian lists.
					if (parseInt(fields[8]) != 0)
						_orientalRegions.Add(id);
					if (parseInt(fields[9]) != 0)
						_southernBarbarianRegions.Add(id);
				}
				catch (Exception e)
				{
					throw new ParseException("territoires line " + line.Key + ": " + e.Message);
				}
			}
		}

		/// <summary>
		/// Gives each non-blank line with its 1-based line number, so errors can point at the
		/// source line; fields are split on tabs and trimmed later by the parsers.
		/// </summary>
		private static IEnumerable<KeyValuePair<int, string[]>> readLines(string text)
		{
			List<KeyValuePair<int, string[]>> lines = new List<KeyValuePair<int, string[]>>();
			using (StringReader reader = new StringReader(text))
			{
				string line;
				int lineNumber = 0;
				while ((line = reader.ReadLine()) != null)
				{
					lineNumber++;
					int comment = line.IndexOf('#');
					if (comment != -1)
						line = line.Substring(0, comment);
					// TrimEnd also drops trailing tabs, so empty columns at the end of a line
					// vanish from the field array.
					line = line.TrimEnd();
					if (line.Trim() == string.Empty)
						continue;
					lines.Add(new KeyValuePair<int, string[]>(lineNumber, line.Split('\t')));
				}
			}
			return lines;
		}

		private static int parseInt(string field)
		{
			return int.Parse(field.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);
		}

		private static float parseFloat(string field)
		{
			// Invariant culture keeps '.' as the decimal mark whatever the machine's locale.
			return float.Parse(field.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		#endregion

		#region regions

		public int RegionCount
		{
			// Comes from the regions file, not the territories one.
			get { return _centers.Count; }
		}

		public bool IsSea(int regionID)
		{
			return getRegionType(regionID) == RegionType.Sea;
		}

		public bool IsCitySite(int regionID)
		{
			RegionType type = getRegionType(regionID);
			// Capital regions count as city sites too.
			return type == RegionType.City || type == RegionType.Capital;
		}

		public bool IsMonsterRegion(int regionID)
		{
			return getRegionType(regionID) == RegionType.Monster;
		}

		public bool IsSearchRegion(int regionID)
		{
			return getRegionType(regionID) == RegionType.Search;
		}

		public bool IsSouthernBarbarianRegion(int regionID)
		{
			return _southernBarbarianRegions.Contains(regionID);
		}

		public bool isOrientalRegion(int regionID)
		{
			return _orientalRegions.Contains(regionID);
		}

		public List<int> GetNeighbours(int regionID)
		{
			List<int> neighbours;
			if (_neighbours.TryGetValue(regionID, out neighbours))
				return new List<int>(neighbours);
			return new List<int>();
		}

		// number of moves between two regions, by land or by sea
		public int GetDistanceFromRegionToRegion(int fromRegion, int toRegion)
		{
			if (fromRegion == toRegion)
				return 0;

			// Breadth-first search, so the first time toRegion is met its distance is the
			// shortest. Example on a chain A-B-C: B gets 1 from A, then C is met from B and 2 is
			// returned.
			Dictionary<int, int> distances = new Dictionary<int, int>();
			Queue<int> toVisit = new Queue<int>();
			distances[fromRegion] = 0;
			toVisit.Enqueue(fromRegion);
			while (toVisit.Count > 0)
			{
				int region = toVisit.Dequeue();
				foreach (int neighbour in GetNeighbours(region))
				{
					if (distances.ContainsKey(neighbour))
						continue;
					if (neighbour == toRegion)
						return distances[region] + 1;
					distances[neighbour] = distances[region] + 1;
					toVisit.Enqueue(neighbour);
				}
			}
			// Unreachable regions, including unknown ones, give int.MaxValue.
			return int.MaxValue;
		}

		public int GetRegionIncome(int regionID)
		{
			int income;
			// An unknown region leaves the default 0; the lookups below work the same way.
			_incomes.TryGetValue(regionID, out income);
			return income;
		}

		public int GetRegionDisplayID(int regionID)
		{
			int displayID;
			_displayIDs.TryGetValue(regionID, out displayID);
			return displayID;
		}

		public int GetMoneyForSpecialLocation(int regionID)
		{
			int money;
			_specialLocationMoney.TryGetValue(regionID, out money);
			return money;
		}

		public int GetItemIDForSpecialLocation(int regionID)
		{
			int itemID;
			_specialLocationItemIDs.TryGetValue(regionID, out itemID);
			return itemID;
		}

		public int GetCapitalInitialPosition(CivilizationType civilization)
		{
			int regionID;
			// 0 when the civilization has no capital in the territories file.
			_capitals.TryGetValue(civilization, out regionID);
			return regionID;
		}

		public bool IsCapitalInitialPosition(int regionID)
		{
			return getRegionType(regionID) == RegionType.Capital;
		}

		public IDictionary<int, CivilizationType> VDLMRegions
		{
			// The live dictionary, not a copy.
			get { return _VDLMRegions; }
		}

		public int GetVDLMRegionForCivilization(CivilizationType civilization)
		{
			// Scans the values; 0 when the civilization has no VDLM.
			foreach (KeyValuePair<int, CivilizationType> pair in _VDLMRegions)
			{
				if (pair.Value == civilization)
					return pair.Key;
			}
			return 0;
		}

		private RegionType getRegionType(int regionID)
		{
			RegionType type;
			if (_regionTypes.TryGetValue(regionID, out type))
				return type;
			// Unknown regions are None, so the type tests above answer false for them.
			return RegionType.None;
		}

		#endregion

		#region texts

		public string GetRegionName(int regionID)
		{
			// Text keys such as Region/18/Name; a missing key is displayed as the key itself.
			return LocalizationManager.Instance.GetString("Region/" + regionID + "/Name");
		}

		public string GetRegionDescription(int regionID)
		{
			return LocalizationManager.Instance.GetString("Region/" + regionID + "/Description");
		}

		public string GetRegionContent(int regionID)
		{
			return LocalizationManager.Instance.GetString("Region/" + regionID + "/Content");
		}

		public string GetCityName(int regionID)
		{
			return LocalizationManager.Instance.GetString("City/" + regionID + "/Name");
		}

		public string GetCityDescription(int regionID)
		{
			return LocalizationManager.Instance.GetString("City/" + regionID + "/Description");
		}

		#endregion

		#region visuals

		public string GetTextureName(int regionID)
		{
			string name;
			_textureNames.TryGetValue(regionID, out name);
			// null for an unknown region; GetTextureRect gives an all-zero rectangle then.
			return name;
		}

		public Rect2D GetTextureRect(int regionID)
		{
			Rect2D rect;
			_textureRects.TryGetValue(regionID, out rect);
			return rect;
		}

		public ICollection<Type> AnchorTypes
		{
			get { return _anchorTypes; }
		}

		// the unit anchor is the region center, always present
		public bool HasAnchorForType(Type anchorType, int regionID)
		{
			// Regions missing from the regions file have no anchor at all.
			if (!_centers.ContainsKey(regionID))
				return false;
			if (anchorType == typeof(Unit))
				return true;
			Dictionary<int, Point2D> offsets;
			return _anchorOffsets.TryGetValue(anchorType, out offsets) && offsets.ContainsKey(regionID);
		}

		// position of the anchor : the region center moved by the anchor offset when there is one
		public Point2D GetAnchorForType(Type anchorType, int regionID)
		{
			Point2D anchor;
			// Example: center (100, 50) with a City offset of (12, -8) gives (112, 42); an unknown
			// region starts from (0, 0).
			_centers.TryGetValue(regionID, out anchor);

			Dictionary<int, Point2D> offsets;
			Point2D offset;
			if (_anchorOffsets.TryGetValue(anchorType, out offsets) && offsets.TryGetValue(regionID, out offset))
			{
				anchor.x += offset.x;
				anchor.y += offset.y;
			}
			return anchor;
		}

		public Point2D GetAnchor<T>(int regionID)
		{
			return GetAnchorForType(typeof(T), regionID);
		}

		#endregion

		#region prices

		public int GetBuildingPrice(BuildingType building)
		{
			return _buildingPrices[building];
		}

		// price of the defense level desiredDefenseLevel (1 to City.MAX_DEFENSE_LEVEL) when the city has the level below
		public int GetCityDefensePrice(int desiredDefenseLevel)
		{
			// Example: level 3 costs 750; values outside 0 to 6 throw IndexOutOfRangeException.
			return _cityDefensePrices[desiredDefenseLevel];
		}

		// damage reduction given by a defense level
		public float GetDefenseValue(int defenseLevel)
		{
			// Delegates to City, so both give the same value.
			return City.GetDamageReductionForDefenseLevel(defenseLevel);
		}

		// price to bring a city to cityLevel (1 : construction, to City.MAX_LEVEL)
		public int MoneyForCityUpgrade(int cityLevel)
		{
			// Example: level 2 costs 1000; levels outside 0 to 4 throw.
			return _cityUpgradePrices[cityLevel];
		}

		public float IncomeMultiplierForCityLevel(int cityLevel)
		{
			// Example: level 2 gives 2.0, no city (level 0) gives 1.0, and levels beyond 4 throw.
			return _cityIncomeMultipliers[cityLevel];
		}

		#endregion
	}
}
