/*
 * Loads one tab-separated table of monster data keyed by region ID and answers lookups for it.
 * LoadCSV builds a fresh dictionary and swaps it in only after every line has parsed, so a failing
 * load keeps the previous table. Each getter goes through getSpec, which throws
 * KeyNotFoundException for a region without a row.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using PRIREREN.Effects;

namespace PRIREREN.SubUnits
{
    /// <summary>
    /// Static data of the monsters, one per monster region:
    /// region, id, max hit points, max power points, strike total damage and its six percentages
    /// (lines 0 to 4, weakest), attack item ids
    /// </summary>
    public class MonsterInfo
    {
        private class MonsterSpec
        {
            public int ID;
            public int MaxHitPoints;
            public int MaxPowerPoints;
            public List<Effect> StrikeEffects;
            /// <summary>
            /// Starts empty, which is what a row without column 11 keeps.
            /// </summary>
            public List<int> ItemIDs = new List<int>();
        }

        private static MonsterInfo _instance = new MonsterInfo();

        public static MonsterInfo Instance
        {
            get { return _instance; }
        }

        private Dictionary<int, MonsterSpec> _specs = new Dictionary<int, MonsterSpec>();

        /// <summary>
        /// Columns: 0 region, 1 id, 2 max hit points, 3 max power points, 4 total strike damage, 5
        /// to 10 its six percentages, 11 optional comma-separated item IDs. Text after '#' and
        /// blank lines are skipped; numbers use the invariant culture.
        /// </summary>
        public void LoadCSV(string text)
        {
            Dictionary<int, MonsterSpec> specs = new Dictionary<int, MonsterSpec>();
            using (StringReader reader = new StringReader(text))
            {
                string line;
                int lineNumber = 0;
                while ((line = reader.ReadLine()) != null)
                {
                    lineNumber++;
                    int comment = line.IndexOf('#');
                    if (comment != -1)
                    {
                        line = line.Substring(0, comment);
                    }
                    if (line.Trim() == string.Empty)
                    {
                        continue;
                    }

                    try
                    {
                        string[] fields = line.Split('\t');
                        int regionID = int.Parse(fields[0], CultureInfo.InvariantCulture);
                        MonsterSpec spec = new MonsterSpec();
                        spec.ID = int.Parse(fields[1], CultureInfo.InvariantCulture);
                        spec.MaxHitPoints = int.Parse(fields[2], CultureInfo.InvariantCulture);
                        spec.MaxPowerPoints = int.Parse(fields[3], CultureInfo.InvariantCulture);
                        spec.StrikeEffects = SubUnitInfo.ParseStrikeEffects(fields, 4);
                        if (fields.Length > 11)
                        {
                            // Empty entries are skipped; spaces around an ID are accepted because
                            // int.Parse allows leading and trailing white space by default, so "3,
                            // 7" gives 3 and 7.
                            foreach (string itemID in fields[11].Split(','))
                            {
                                if (itemID.Trim() != string.Empty)
                                {
                                    spec.ItemIDs.Add(int.Parse(itemID, CultureInfo.InvariantCulture));
                                }
                            }
                        }
                        // Unlike SubUnitInfo, a repeated region is an error, reported through the
                        // FormatException below with its line number.
                        if (specs.ContainsKey(regionID))
                        {
                            throw new Exception("duplicate region " + regionID);
                        }
                        specs[regionID] = spec;
                    }
                    catch (Exception e)
                    {
                        throw new FormatException("[MonsterInfo] line " + lineNumber + ": " + e.Message, e);
                    }
                }
            }
            // Replaces the whole table, so regions absent from the new text are no longer found.
            _specs = specs;
        }

        private MonsterSpec getSpec(int regionID)
        {
            MonsterSpec spec;
            if (!_specs.TryGetValue(regionID, out spec))
            {
                throw new KeyNotFoundException("[MonsterInfo] no monster for region " + regionID);
            }
            return spec;
        }

        public int ID(int regionID)
        {
            return getSpec(regionID).ID;
        }

        public int MaxHitPoints(int regionID)
        {
            return getSpec(regionID).MaxHitPoints;
        }

        public int MaxPowerPoints(int regionID)
        {
            return getSpec(regionID).MaxPowerPoints;
        }

        public IList<Effect> StrikeEffects(int regionID)
        {
            // A new list is returned so callers can change it without touching the stored row.
            return new List<Effect>(getSpec(regionID).StrikeEffects);
        }

        public IList<int> ItemIDs(int regionID)
        {
            // The stored list is returned itself; changes made by a caller show in later lookups
            // and in monsters built afterwards.
            return getSpec(regionID).ItemIDs;
        }
    }
}
