/*
 * Loads a weighted table of strategic events from tab-separated text and draws events at random in
 * proportion to their weights. LoadCSV appends each parsed row to a list, paired with the running
 * total of all weights so far. GetRandomEvent draws a number below that total and walks the
 * cumulative values. The shared Instance keeps its state across calls, so repeated loads append
 * rows and keep adding to the total.
 */
namespace PRIREREN
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using PRIREREN.Enums;

	public class StrategicEventInfo
	{
		public class ParseException : Exception
		{
			private int _lineNumber;

			public ParseException (int lineNumber)
			{
				_lineNumber = lineNumber;
			}

			public override string ToString ()
			{
				// Puts the failing line number in front of the usual exception text.
				return "line " + _lineNumber + " " + base.ToString ();
			}
		}

		public class DuplicateIdException : ParseException
		{
			public DuplicateIdException (int lineNumber, int id) : base (lineNumber)
			{
			}
		}

		public static class IDs { public const int GoldenAge = 34; }
		private int _totalWeight;
		/// <summary>
		/// Each value is the cumulative weight up to and including that entry, so the values rise
		/// in file order.
		/// </summary>
		private IList<KeyValuePair<StrategicEvent, int>> _eventDataProba = new List<KeyValuePair<StrategicEvent, int>> ();
		/// <summary>
		/// Distinct type names in order of first appearance; an event stores the position of its
		/// name here.
		/// </summary>
		IList<string> _typeNames = new List<string> (); 

		public StrategicEventInfo ()
		{
		}

		private static StrategicEventInfo _instance = new StrategicEventInfo ();

		public static StrategicEventInfo Instance {
			get { return _instance; }
		}

		public StrategicEvent GetRandomEvent ()
		{
			int r = RandomGenerator.Instance.Next<StrategicEvent> (_totalWeight);

			int i=0;
			// Picks the first entry whose cumulative value is greater than r: weights 3, 5, 2 give
			// values 3, 8, 10, so r = 4 selects the second entry.
			while (i < _eventDataProba.Count && _eventDataProba [i].Value <= r) {
				i++;
			}
			return _eventDataProba [i].Key;

		}

		public StrategicEvent GetEvent (int index)
		{
			// The index is 1-based, so index 1 returns the first loaded event.
			return _eventDataProba [index-1].Key;
		}



		public IList<int> GetAllIDs()
		{
			IList<int> ids = new List<int> ();
			foreach (KeyValuePair<StrategicEvent, int> entry in _eventDataProba) {
				ids.Add (entry.Key.ID);
			}
			return ids;
		}

		public void LoadCSV (string text)
		{
			using (StringReader reader = new StringReader(text)) {
				string line;
				int lineNumber = 0;
				while ((line = reader.ReadLine ()) != null) {
					lineNumber++;
					// Everything from '#' to the end of the line is dropped, and a line that ends
					// up empty is skipped.
					int comment = line.IndexOf ('#');
					if (comment != -1) {
						line = line.Substring (0, comment);
					}
					if (line == string.Empty) {
						continue;
					}

					try {
						// Columns: ID, type name, weight, a divine flag (0 or not), then five
						// token counts.
						string[] fields = line.Split ('\t');
						int ID = int.Parse (fields [0]);

						int typeIndex = _typeNames.IndexOf(fields[1]);

						if (typeIndex == -1)
						{
							_typeNames.Add(fields[1]);
							typeIndex = _typeNames.Count - 1;
						}

						_totalWeight += int.Parse (fields [2]);
						bool isDivineRequired = (int.Parse (fields [3]) == 0 ? false : true);

						Dictionary<TokenType, int> tokenTypeList = new Dictionary<TokenType, int> ();

						if (isDivineRequired) {
							// Token counts are read only when the flag is set, and only positive
							// ones are kept: counts 0 2 0 0 1 map Event0+1 to 2 and Event0+4 to 1.
							for (int i = 0; i < 5; i++) {
								if (int.Parse (fields [4 + i]) > 0) {
									tokenTypeList.Add (TokenType.Event0 + i, int.Parse (fields [4 + i]));
								}
							}
						}

						foreach (KeyValuePair<StrategicEvent, int> entry in _eventDataProba) {
							if (entry.Key.ID == ID) {
								throw new DuplicateIdException (lineNumber, ID);
							}
						}
						_eventDataProba.Add (new KeyValuePair<StrategicEvent, int> (new StrategicEvent(ID, typeIndex, isDivineRequired, tokenTypeList), _totalWeight));
					} catch (Exception) {
						// Any failure on the line, a duplicate ID included, surfaces as a
						// ParseException carrying the line number.
						throw new ParseException (lineNumber);
					}
				}
			}
		}
	}
}
