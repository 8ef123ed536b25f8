/*
 * Finds the next region a unit should enter on its way to a destination, through a depth-limited
 * recursive search over region neighbours. GetNextRegion asks the recursive search for a complete
 * path and returns only its first step. At each level the search tests whether the unit may enter
 * a region through a BoardRulesManager. It keeps only regions that are unowned or owned by the
 * unit's civilization and hold no foreign unit. Among the paths that reach the destination it
 * keeps the shortest, prefers those starting at sea and picks one at random.
 */
using System;
using System.Collections.Generic;
using PRIREREN.IA;

namespace PRIREREN.IA
{
    public class UnitPathfinder
    {
        private const bool _ALLOW_FIGHTS_DURING_DISPLACMENT	= false;
        private const bool _ENABLE_PATH_RANDOM_FACTOR		= true;

        /// <summary>
        /// Created on first access to Instance and reused afterwards.
        /// </summary>
        private static UnitPathfinder _instance = null;
        public static UnitPathfinder Instance
        {
            get
            {
                _instance = (_instance == null) ? new UnitPathfinder() : _instance;
                return _instance;
            }
        }

        /// <summary>
        /// Returns 0 when no path to the destination fits within pathfinderRange steps.
        /// </summary>
        public int GetNextRegion(Unit unit, BoardState boardState, int startingRegion, int destinationID, int pathfinderRange)
        {
            List<int> paths = recursivePathFinder(unit, boardState, startingRegion, destinationID, pathfinderRange);

            if (paths.Count > 0)
                return paths[0];

            return 0;
        }

        /// <summary>
        /// The returned path omits startingRegion and ends with finalDestination; it is empty when
        /// nothing is found within maxRecursivityValue steps. Example: with range 2 and a route
        /// A→B→D, the call from A returns [B, D], while range 1 finds nothing.
        /// </summary>
        private List<int> recursivePathFinder(Unit unit, BoardState boardState, int startingRegion, int finalDestination, int maxRecursivityValue)
        {
            BoardRulesManager boardManager = new BoardRulesManager(boardState, Enums.Difficulty.Hard);
            List<int> path = new List<int>();

            if (maxRecursivityValue > 0)
            {
                List<int> neighbours = MapInfo.Instance.GetNeighbours(startingRegion);
                // When the destination is adjacent, only the direct step is tried; if it cannot be
                // entered, no detour is searched from this region.
                if (neighbours.Contains(finalDestination))
                {
                    Unit localUnit;
                    // A ship carrying sub-units into a land region is tested as a temporary army
                    // of those same sub-units, so landing is checked under army rules.
                    if (unit is Ship && !MapInfo.Instance.IsSea(finalDestination) && unit.SubUnits.Count > 0)
                    {
                        localUnit = new Army(string.Empty, unit.Civilization);
                        foreach (SubUnit subUnit in unit.SubUnits)
                            ((Army)localUnit).AddSubUnit(subUnit);
                    }
                    else
                        localUnit = unit;
                     
                    if (boardManager.CanDropUnitToRegion(localUnit, finalDestination))
                        path.Add(finalDestination);
                }
                else if (neighbours.Count > 0)
                {
                    List<List<int>> validPaths = new List<List<int>>();
                    foreach (int n in neighbours)
                    {
                        Unit localUnit;
                        if (unit is Ship && !MapInfo.Instance.IsSea(n) && unit.SubUnits.Count > 0)
                        {
                            localUnit = new Army(string.Empty, unit.Civilization);
                            foreach (SubUnit subUnit in unit.SubUnits)
                                ((Army)localUnit).AddSubUnit(subUnit);
                        }
                        else
                            localUnit = unit;

                        if (boardManager.CanDropUnitToRegion(localUnit, n))
                        {
                            // The owner and foreign-unit checks apply only to intermediate
                            // regions. The destination itself is checked only by
                            // CanDropUnitToRegion.
                            if ((boardState.OwnerForRegion(n) == null) || (boardState.OwnerForRegion(n).Civilization == localUnit.Civilization))
                            {
                                if ((boardState.UnitForRegion(n) != null) && boardState.UnitForRegion(n).Civilization != localUnit.Civilization)
                                    continue;

                                // The deeper search starts from n with one step fewer. n is put in
                                // front of its result, so each candidate lists its regions in
                                // travel order.
                                List<int> rec = recursivePathFinder(unit, boardState, n, finalDestination, maxRecursivityValue - 1);
                                if (rec.Contains(finalDestination))
                                {
                                    List<int> localList = new List<int>();
                                    localList.Add(n);
                                    localList.AddRange(rec);                                        
                                    validPaths.Add(localList);
                                }
                            }
                        }
                    }
                    if (validPaths.Count > 0)
                    {
                        int smallest = validPaths[0].Count;

                        List<List<int>> subValidPaths = new List<List<int>>();
                        foreach(List<int> validPath in validPaths) {
                            if (validPath.Count < smallest) {
                                smallest = validPath.Count;
                            }
                        }
                        foreach(List<int> validPath in validPaths) {
                            if (validPath.Count == smallest) {
                                subValidPaths.Add(validPath);
                            }
                        }
                        // When any shortest path begins with a sea region, the paths that begin on
                        // land are dropped.
                        if (subValidPaths.Exists(validPath => { return MapInfo.Instance.IsSea(validPath[0]); }))
                        {
                            subValidPaths.RemoveAll(validPath => { return !MapInfo.Instance.IsSea(validPath[0]); });
                        }

                        // Ties are broken at random, so equal routes can differ from one call to
                        // the next.
                        path = subValidPaths[RandomGenerator.Instance.Next(subValidPaths.Count)];
                    }
                }
            }

            return path;
        }
    }
}
