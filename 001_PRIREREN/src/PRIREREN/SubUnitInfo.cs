/*
 * Holds sub-unit statistics per civilization, loaded from tab-separated text, and answers lookups
 * by civilization and sub-unit type. LoadCSV parses one civilization's text into a table keyed by
 * each row's trimmed first field and replaces that civilization's whole table. Every stat getter
 * goes through getSpec, which matches on the type's simple Name and throws KeyNotFoundException
 * when either the civilization or the type has no row. LoadCSV must therefore run for a
 * civilization before any stat is read for it; Name and Description only build localization keys
 * and need no loaded data.
 */
namespace PRIREREN
{
	using System;
	using System.Collections.Generic;
	using System.Globalization;
	using System.IO;
	using PRIREREN.Effects;
	using PRIREREN.Enums;

	public class SubUnitInfo
	{
		/// <summary>
		/// One parsed row. Columns a row does not reach keep these defaults: zero bonuses, a
		/// DefenseBonus of 1.0 and empty filter lists.
		/// </summary>
		private class Spec
		{
			public int MaxMovementPoints;
			public int MaxHitPoints;
			public int MaxPowerPoints;
			public int Cost;
			public float Upkeep;
			public int Desertion;
			public List<Effect> StrikeEffects = new List<Effect> ();
			public int StrikeBonus;
			public float DefenseBonus = 1.0f;
			public int PowerBonus;
			public int MovementBonus;
			public List<Type> StrikeBonusSUFilter = new List<Type> ();
			public List<Type> DefenseBonusSUFilter = new List<Type> ();
			public List<Type> PowerBonusSUFilter = new List<Type> ();
		}

		/// <summary>
		/// Created once when the class is first used; every caller shares this instance and the
		/// tables loaded into it.
		/// </summary>
		private static SubUnitInfo _instance = new SubUnitInfo ();

		public static SubUnitInfo Instance {
			get { return _instance; }
		}

		/// <summary>
		/// Outer key is the civilization, inner key the sub-unit class's simple name as written in
		/// the row's first field.
		/// </summary>
		private Dictionary<CivilizationType, Dictionary<string, Spec>> _specs = new Dictionary<CivilizationType, Dictionary<string, Spec>> ();

		/// <summary>
		/// Text after '#' is dropped and blank lines are skipped. Columns by index: 0 name, 1
		/// movement, 2 hit points, 3 power points, 4 cost, 5 upkeep, 6 desertion, 7 total strike
		/// damage, 8 to 13 its six percentages, 14 to 17 bonuses, 18 to 20 optional filters.
		/// Numbers use the invariant culture, so decimals take a dot.
		/// </summary>
		public void LoadCSV (CivilizationType civilization, string text)
		{
			// Rows go into a new dictionary that replaces the stored one only at the end, so a
			// failing line leaves this civilization's previous table in place.
			Dictionary<string, Spec> specs = new Dictionary<string, Spec> ();
			using (StringReader reader = new StringReader(text)) {
				string line;
				// Counted before comments and blanks are skipped, so error messages give the line
				// number in the source text.
				int lineNumber = 0;
				while ((line = reader.ReadLine ()) != null) {
					lineNumber++;
					int comment = line.IndexOf ('#');
					if (comment != -1) {
						line = line.Substring (0, comment);
					}
					if (line.Trim () == string.Empty) {
						continue;
					}

					try {
						string[] fields = line.Split ('\t');
						Spec spec = new Spec ();
						spec.MaxMovementPoints = int.Parse (fields [1], CultureInfo.InvariantCulture);
						spec.MaxHitPoints = int.Parse (fields [2], CultureInfo.InvariantCulture);
						spec.MaxPowerPoints = int.Parse (fields [3], CultureInfo.InvariantCulture);
						spec.Cost = int.Parse (fields [4], CultureInfo.InvariantCulture);
						spec.Upkeep = float.Parse (fields [5], CultureInfo.InvariantCulture);
						spec.Desertion = int.Parse (fields [6], CultureInfo.InvariantCulture);
						spec.StrikeEffects = ParseStrikeEffects (fields, 7);
						// The four bonuses are read together, only when the row reaches index 17;
						// a row of 14 to 17 fields keeps all four defaults.
						if (fields.Length > 17) {
							spec.StrikeBonus = int.Parse (fields [14], CultureInfo.InvariantCulture);
							spec.DefenseBonus = float.Parse (fields [15], CultureInfo.InvariantCulture);
							spec.PowerBonus = int.Parse (fields [16], CultureInfo.InvariantCulture);
							spec.MovementBonus = int.Parse (fields [17], CultureInfo.InvariantCulture);
						}
						// Each filter column is optional on its own and read only if the row
						// reaches its index.
						if (fields.Length > 18) {
							spec.StrikeBonusSUFilter = parseTypeList (fields [18]);
						}
						if (fields.Length > 19) {
							spec.DefenseBonusSUFilter = parseTypeList (fields [19]);
						}
						if (fields.Length > 20) {
							spec.PowerBonusSUFilter = parseTypeList (fields [20]);
						}
						// A later row with the same name overwrites an earlier one without error.
						specs [fields [0].Trim ()] = spec;
					} catch (Exception e) {
						// A bad number, a missing column or an unknown filter type is rethrown
						// with the civilization and line number; the first exception stays as
						// InnerException.
						throw new FormatException ("[SubUnitInfo] " + civilization + " line " + lineNumber + ": " + e.Message, e);
					}
				}
			}
			// Replaces rather than merges, so types absent from the new text are no longer found
			// for this civilization.
			_specs [civilization] = specs;
		}

		/// <summary>
		/// Rebuilds strike effects from a total damage followed by six percentages of it:
		/// lines 0 to 4, then the weakest sub-unit.
		/// </summary>
		public static List<Effect> ParseStrikeEffects (string[] fields, int totalIndex)
		{
			List<Effect> effects = new List<Effect> ();
			float total = float.Parse (fields [totalIndex], CultureInfo.InvariantCulture);
			for (int k = 0; k < 6; k++) {
				int percent = int.Parse (fields [totalIndex + 1 + k], CultureInfo.InvariantCulture);
				if (percent > 0) {
					HealthVariationEffect effect = new HealthVariationEffect (total * percent / 100f, true, false);
					if (k < 5) {
						effect.AddSelector (new LineNumberSelector (k, true));
					} else {
						effect.AddSelector (new WeakestSubUnitSelector ());
					}
					effects.Add (effect);
				}
			}
			return effects;
		}

		/// <summary>
		/// Comma-separated simple class names, resolved under PRIREREN.SubUnits in the assembly
		/// that defines SubUnit; with throwOnError true an unknown name throws. Empty entries, such
		/// as from a trailing comma or an empty column, are skipped.
		/// </summary>
		private static List<Type> parseTypeList (string field)
		{
			List<Type> types = new List<Type> ();
			foreach (string name in field.Split (',')) {
				if (name.Trim () != string.Empty) {
					Type type = typeof(SubUnit).Assembly.GetType ("PRIREREN.SubUnits." + name.Trim (), true);
					types.Add (type);
				}
			}
			return types;
		}

		/// <summary>
		/// Matching is by simple type name only, so two classes with the same name in different
		/// namespaces would share one row.
		/// </summary>
		private Spec getSpec (CivilizationType civilization, Type type)
		{
			Dictionary<string, Spec> specs;
			Spec spec;
			if (!_specs.TryGetValue (civilization, out specs) || !specs.TryGetValue (type.Name, out spec)) {
				throw new KeyNotFoundException ("[SubUnitInfo] no specs for " + civilization + " " + type.Name);
			}
			return spec;
		}

		/// <summary>
		/// Keys have the form civilization/TypeName/Name, for example Rome/Infanterie/Name.
		/// </summary>
		public string NamePath (CivilizationType civilization, Type type)
		{
			return civilization + "/" + type.Name + "/Name";
		}

		public string DescriptionPath (CivilizationType civilization, Type type)
		{
			return civilization + "/" + type.Name + "/Description";
		}

		public string Name (CivilizationType civilization, Type type)
		{
			return LocalizationManager.Instance.GetString (NamePath (civilization, type));
		}

		public string Description (CivilizationType civilization, Type type)
		{
			return LocalizationManager.Instance.GetString (DescriptionPath (civilization, type));
		}

		public int MaxMovementPoints (CivilizationType civilization, Type type)
		{
			return getSpec (civilization, type).MaxMovementPoints;
		}

		public int MaxHitPoints (CivilizationType civilization, Type type)
		{
			return getSpec (civilization, type).MaxHitPoints;
		}

		public int MaxPowerPoints (CivilizationType civilization, Type type)
		{
			return getSpec (civilization, type).MaxPowerPoints;
		}

		public int Cost (CivilizationType civilization, Type type)
		{
			return getSpec (civilization, type).Cost;
		}

		public float Upkeep (CivilizationType civilization, Type type)
		{
			return getSpec (civilization, type).Upkeep;
		}

		public int Desertion (CivilizationType civilization, Type type)
		{
			return getSpec (civilization, type).Desertion;
		}

		/// <summary>
		/// A new list is returned so callers can add or remove effects without changing the stored
		/// row; the Effect objects themselves are the same ones.
		/// </summary>
		public IList<Effect> StrikeEffects (CivilizationType civilization, Type type)
		{
			return new List<Effect> (getSpec (civilization, type).StrikeEffects);
		}

		public int StrikeBonus (CivilizationType civilization, Type type)
		{
			return getSpec (civilization, type).StrikeBonus;
		}

		public float DefenseBonus (CivilizationType civilization, Type type)
		{
			return getSpec (civilization, type).DefenseBonus;
		}

		public int PowerBonus (CivilizationType civilization, Type type)
		{
			return getSpec (civilization, type).PowerBonus;
		}

		public int MovementBonus (CivilizationType civilization, Type type)
		{
			return getSpec (civilization, type).MovementBonus;
		}

		/// <summary>
		/// Unlike StrikeEffects, the filter lists are returned as stored, so a caller's change to
		/// them shows in every later lookup.
		/// </summary>
		public List<Type> StrikeBonusSUFilter (CivilizationType civilization, Type type)
		{
			return getSpec (civilization, type).StrikeBonusSUFilter;
		}

		public List<Type> DefenseBonusSUFilter (CivilizationType civilization, Type type)
		{
			return getSpec (civilization, type).DefenseBonusSUFilter;
		}

		public List<Type> PowerBonusSUFilter (CivilizationType civilization, Type type)
		{
			return getSpec (civilization, type).PowerBonusSUFilter;
		}
	}
}
