/*
 * Checks that the English locale turns every text the map and the mission scenarios display into
 * real words rather than leaving lookup keys. The first test reads region indices 1 through
 * RegionCount from the map singleton and passes each displayed string through Shown. The second
 * starts every scenario whose name contains an underscore, collects its keys by reflection through
 * Collect, and requires that each one translates to something other than itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using PRIREREN.Enums;
using PRIREREN.Scenarii;
using Xunit;

namespace PRIREREN.Tests
{
    /// <summary>What the map and the missions show comes from the locale, one name a region.</summary>
    public class TextTests
    {
        [Fact]
        public void EveryRegionShowsOneNameADescriptionAndWhatItHides()
        {
            LogicBoard.New(true, Difficulty.Medium);
            GameSingleton.Instance.SetLocale(LocaleID.English);
            MapInfo map = MapInfo.Instance;
            HashSet<string> names = new HashSet<string>();
            for (int i = 1; i <= map.RegionCount; i++)
            {
                // HashSet.Add returns false for a name already seen, so two regions showing the
                // same name fail, with that name as the message.
                Assert.True(names.Add(Shown(map.GetRegionName(i))), map.GetRegionName(i));
                // The result is discarded; only the key-shape check in Shown matters here.
                Shown(map.GetRegionDescription(i));
                if (map.IsSearchRegion(i) || map.IsMonsterRegion(i)) Shown(map.GetRegionContent(i));
                if (map.IsCitySite(i)) Assert.Equal(map.GetRegionName(i), Shown(map.GetCityName(i)));
            }
            // the names that the missions give: Babylon and Sidonia (Persia 3), Alexandria (Greece 3), Tractyssa and Thebes (Persia 2)
            Assert.Equal(new[] { "Babylon", "Sidonia", "Alexandria", "Tractyssa", "Thebes" }, new[] { 27, 66, 15, 11, 68 }.Select(map.GetCityName));
        }

        [Fact]
        public void EveryTextThatAMissionCanShowIsInTheLocale()
        {
            GameSingleton.Instance.SetLocale(LocaleID.English);
            // Each entry is its scenario's class name, the difficulty and the flag passed to
            // Start, in that order.
            foreach (object[] m in LogicTests.AllScenarios().Where(m => ((string)m[0]).Contains("_")))
            {
                // GetType with true throws when no class has that name, so a misnamed entry fails
                // the test instead of being skipped.
                LogicBoard b = LogicBoard.Start(typeof(Scenario).Assembly.GetType("PRIREREN.Scenarii." + m[0], true), (Difficulty)m[1], (bool)m[2]);
                HashSet<string> keys = new HashSet<string>();
                // Reference equality keeps objects with their own Equals apart and makes cycles
                // end at the first revisit.
                Collect(b.Scenario, keys, new HashSet<object>(ReferenceEqualityComparer.Instance));
                // Without at least one dialog key, an empty collection would pass the next check
                // trivially.
                Assert.Contains(keys, k => k.StartsWith("Scenarios/Dialog/"));
                // A GetString result equal to its key is treated as a missing translation.
                Assert.DoesNotContain(keys, k => LocalizationManager.Instance.GetString(k) == k);
            }
        }

        private static string Shown(string text)
        {
            // The whole string must not be slash-joined word runs: "A/B" and "A/B/C" fail, while a
            // sentence with spaces or punctuation passes.
            Assert.DoesNotMatch(@"^\w+(/\w+)+$", text);
            return text;
        }

        /// <summary>The keys that the scenario's goals, steps and dialogs hold: its "Scenarios/..." strings and each dialog's speaker.</summary>
        private static void Collect(object o, HashSet<string> keys, HashSet<object> seen)
        {
            // Delegates, the rules manager, the board state and primitives are not descended into;
            // seen.Add returns false on a revisit.
            if (o == null || o is Delegate || o is BoardRulesManager || o is BoardState || o.GetType().IsPrimitive || !seen.Add(o)) return;
            // Strings are IEnumerable of chars, so they are excluded here and read as field values
            // below.
            if (o is IEnumerable list && !(o is string))
            {
                foreach (object item in list) Collect(item, keys, seen);
                return;
            }
            // The class chain is climbed only while it stays in the game's assembly, and
            // DeclaredOnly reads each level's own fields once.
            for (Type t = o.GetType(); t != null && t.Assembly == typeof(Scenario).Assembly; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(o);
                    if (v is string s)
                    {
                        // A dialog's _name is kept whatever its prefix; other strings only with
                        // the "Scenarios/" prefix.
                        if (s.StartsWith("Scenarios/") || (o is Scenario.DialogDefinition && f.Name == "_name")) keys.Add(s);
                    }
                    else if (!f.FieldType.IsValueType) Collect(v, keys, seen);
                }
        }
    }
}
