/*
 * Loads the item catalog from tab-separated text and hands out copies of its items. LoadCSV parses
 * each line into an Item, with parseTypes resolving sub-unit class names and parseEffects building
 * effect objects and their selectors through splitCall. Any failure is rethrown with the line
 * number. GetItemFromID clones the stored template, so each held item has its own power points.
 */
namespace PRIREREN
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using PRIREREN.Effects;
	using PRIREREN.Enums;
	using PRIREREN.Items;

	public class ItemsInfo
	{
		/// <summary>
		/// Templates by id; they are never handed out directly.
		/// </summary>
		private IDictionary<int, Item> _items = new Dictionary<int, Item> ();

		public ItemsInfo ()
		{
		}

		private static ItemsInfo _instance = new ItemsInfo ();

		public static ItemsInfo Instance {
			get { return _instance; }
		}

		/// <summary>
		/// Each call gives a new item: an item holds its own power points
		/// </summary>
		public Item GetItemFromID (int itemID)
		{
			// An unknown id throws instead of returning null.
			if (!_items.ContainsKey (itemID)) {
				throw new Exception ("[ItemsInfo] unknown item " + itemID);
			}
			return _items [itemID].Clone ();
		}

		/// <summary>
		/// One item a line, fields separated by tabs, '#' starts a comment, '-' is an empty field:
		/// id token maxPP buyCost sellCost usableInFight strikeBonusMultiplicator strikeBonusOnlyForShip defenseBonus defenseBonusSUFilter expBonus beginFightEffects manualUseEffects
		/// Effects are separated by ';', each one is Kind(args) followed by its selectors @Selector(args)
		/// </summary>
		public void LoadCSV (string text)
		{
			using (StringReader reader = new StringReader(text)) {
				string line;
				int lineNumber = 0;
				while ((line = reader.ReadLine ()) != null) {
					lineNumber++;
					// A '#' anywhere cuts the rest of the line, so no field can contain one.
					int comment = line.IndexOf ('#');
					if (comment != -1) {
						line = line.Substring (0, comment);
					}
					if (line.Trim () == string.Empty) {
						continue;
					}

					try {
						string[] fields = line.Split ('\t');
						int ID = int.Parse (fields [0]);
						// The catalog is not cleared, so a second load of the same ids fails here;
						// items read before a failing line stay loaded.
						if (_items.ContainsKey (ID)) {
							throw new Exception ("duplicate id " + ID);
						}
						_items [ID] = new Item (ID,
						                        (TokenType)Enum.Parse (typeof(TokenType), fields [1]),
						                        int.Parse (fields [2]),
						                        int.Parse (fields [3]),
						                        int.Parse (fields [4]),
						                        int.Parse (fields [5]) != 0,
						                        float.Parse (fields [6], CultureInfo.InvariantCulture),
						                        int.Parse (fields [7]) != 0,
						                        float.Parse (fields [8], CultureInfo.InvariantCulture),
						                        parseTypes (fields [9]),
						                        float.Parse (fields [10], CultureInfo.InvariantCulture),
						                        parseEffects (fields [11]),
						                        parseEffects (fields [12]));
					} catch (Exception e) {
						// Errors from the parsers, including a missing column or argument, come
						// out here with their line number.
						throw new Exception ("[ItemsInfo] parse error at line " + lineNumber + ": " + e.Message, e);
					}
				}
			}
		}

		private static bool isEmpty (string field)
		{
			// A field that is blank or just '-' gives an empty list.
			return field.Trim () == string.Empty || field.Trim () == "-";
		}

		private static List<Type> parseTypes (string field)
		{
			List<Type> types = new List<Type> ();
			if (isEmpty (field)) {
				return types;
			}
			foreach (string name in field.Split (',')) {
				// The SubUnits namespace is tried first, then PRIREREN itself; an unknown name
				// fails the whole line.
				Type t = typeof(SubUnit).Assembly.GetType ("PRIREREN.SubUnits." + name.Trim ());
				if (t == null) {
					t = typeof(SubUnit).Assembly.GetType ("PRIREREN." + name.Trim ());
				}
				if (t == null) {
					throw new Exception ("unknown sub-unit class " + name);
				}
				types.Add (t);
			}
			return types;
		}

		private static List<Effect> parseEffects (string field)
		{
			List<Effect> effects = new List<Effect> ();
			if (isEmpty (field)) {
				return effects;
			}
			foreach (string effectText in field.Split (';')) {
				// Example: HealthVariation(-20,1,0)@Line(1,0)@Weakest gives a HealthVariation
				// effect with arguments -20, 1 and 0, then two selectors; boolean arguments count
				// as true unless exactly 0.
				string[] parts = effectText.Split ('@');
				string[] args;
				string kind = splitCall (parts [0], out args);
				Effect effect;
				switch (kind) {
				case "HealthVariation":
					effect = new HealthVariationEffect (float.Parse (args [0], CultureInfo.InvariantCulture), args [1] != "0", args [2] != "0");
					break;
				case "PowerPointVariation":
					effect = new PowerPointVariationEffect (int.Parse (args [0]), args [1] != "0", args [2] != "0", args [3] != "0");
					break;
				case "OneStepAheadForPersonnage":
					effect = new OneStepAheadForPersonnageEffect (args [0] != "0");
					break;
				case "ReplayInPuzzle":
					effect = new ReplayInPuzzleEffect ();
					break;
				case "TwicePPEarned":
					effect = new TwicePPEarnedEffect ();
					break;
				case "UnitHPRelativeReorganization":
					effect = new UnitHPRelativeReorganizationEffect (args [0] != "0", args [1] != "0");
					break;
				case "ForceToStrike":
					effect = new ForceToStrikeEffect ();
					break;
				default:
					throw new Exception ("unknown effect " + kind);
				}
				// Selectors keep their text order, which is the order in which ForceToStrikeEffect
				// applies them.
				for (int i = 1; i < parts.Length; i++) {
					effect.AddSelector (parseSelector (parts [i]));
				}
				effects.Add (effect);
			}
			return effects;
		}

		private static UnitSelector parseSelector (string text)
		{
			string[] args;
			string kind = splitCall (text, out args);
			switch (kind) {
			case "Line":
				return new LineNumberSelector (int.Parse (args [0]), args [1] != "0");
			case "Weakest":
				return new WeakestSubUnitSelector ();
			case "Random":
				return new RandomSubUnitSelector ();
			case "RandomType":
				return new RandomSubUnitTypeSelector ();
			case "HighestPower":
				return new HightestPowerValueUnitSelector (args [0] != "0");
			case "Wounded":
				return new WoundedSubUnitsSelector ();
			case "PerSubUnitClass":
				// The arguments are joined back so each one is read as a class name, e.g.
				// PerSubUnitClass(A,B) gives two types.
				return new PerSubUnitClassSelector (parseTypes (string.Join (",", args)));
			default:
				throw new Exception ("unknown selector " + kind);
			}
		}

		// "Name(a,b)" gives Name and { a, b }; "Name" gives Name and no argument
		private static string splitCall (string text, out string[] args)
		{
			text = text.Trim ();
			int open = text.IndexOf ('(');
			if (open == -1) {
				args = new string[0];
				return text;
			}
			// The arguments run from the first '(' to the last ')'; with no ')' the length goes
			// negative and Substring throws.
			string inner = text.Substring (open + 1, text.LastIndexOf (')') - open - 1).Trim ();
			// Name() also gives no argument.
			args = inner == string.Empty ? new string[0] : inner.Split (',');
			for (int i = 0; i < args.Length; i++) {
				args [i] = args [i].Trim ();
			}
			return text.Substring (0, open).Trim ();
		}
	}
}
