/*
 * Drives the computer player one action at a time. Each PlayNextMove call first runs the strategic
 * and economic sub-controllers, then drains three priority-sorted request queues in a fixed order:
 * funds unlocking (recruiting, city building and upgrades, buildings, defenses), then ship moves,
 * then sub-unit moves. It stops at the first request that turns into a board action. When a full
 * pass does nothing and every queue is empty, the controller stops playing for the turn, and the
 * next call ends the turn. A per-turn map of reserved sub-units keeps lower-priority sub-unit
 * requests from taking sub-units already committed to a destination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PRIREREN.SubUnits;
using PRIREREN.Enums;
using PRIREREN.Scenarii;

namespace PRIREREN.IA
{
    /// <summary>
    /// 3 types of requests:
    /// - SubUnits requests
    /// - Funds unlocking requests
    /// - Ship requests 
    /// </summary>
    public class TopCPUController
    {
        /// <summary>
        /// Bound for the retry counter passed as the last argument to UnitPathfinder.GetNextRegion.
        /// The do-while loops call it with counter 0, 1, 2 and 3, so at most four attempts are
        /// made. They stop at the first non-zero region ID.
        /// </summary>
        private const int _MAXIMUM_PATHFINDING_RANGE_VALUE = 3;
        private const bool _RELOAD_REQUESTS_LIST_EVERYTIME = true;

        /// <summary>
        /// The three request queues are filled through the Add... methods below. Each execute
        /// method sorts its queue by priority and consumes it. The SU and ship queues are emptied
        /// only by StartTurn, Reset and the execute methods.
        /// </summary>
        private List<SubUnitsRequest> _subUnitsRequestsList;
        private List<FundsUnlockingRequest> _fundsUnlockingRequestsList;
        private List<ShipRequest> _shipRequestsList;
        /// <summary>
        /// Scratch list of the current player's units of every kind, ships included.
        /// buildAvailableUnitsList rebuilds it from the board at the start of each
        /// executeASURequest call, so it never carries state between calls.
        /// </summary>
        private List<Unit> _currentAvailableUnits;
        
        /// <summary>
        /// si un SU a la priorité déja remplie on ne le prend pas dans la liste des available units
        /// le KeyValuePair associe le
        /// <Destination, Priorité>
        /// de l'unité
        /// </summary>
        private Dictionary<SubUnit, KeyValuePair<int, float>> _usedSubUnitsWithPriority;

        /// <summary>
        /// True between StartTurn and the moment a PlayNextMove pass finds every queue empty and
        /// nothing done. While it is false, PlayNextMove ends the turn instead of playing.
        /// </summary>
        private bool _canStillPlay;

        /// <summary>
        /// When false, PlayNextMove returns at once without playing and without ending the turn.
        /// Reset sets it back to true, but StartTurn leaves it unchanged.
        /// </summary>
        private bool _AIEnabled;
        public bool AIEnabled
        {
            get { return _AIEnabled; }
            set { _AIEnabled = value; }
        }

        private static TopCPUController _instance;
        /// <summary>
        /// Lazily creates the shared instance on first access. The constructor is public, so
        /// instances built directly are separate from this one and do not share its queues.
        /// </summary>
        public static TopCPUController Instance
        {
            get { 
                _instance = _instance == null ? new TopCPUController() : _instance; 
                return TopCPUController._instance; 
            }
        }

        /// <summary>
        /// Starts with empty queues and _canStillPlay false. PlayNextMove therefore ends the turn
        /// until StartTurn has been called.
        /// </summary>
        public TopCPUController()
        {
            _subUnitsRequestsList = new List<SubUnitsRequest>();
            _fundsUnlockingRequestsList = new List<FundsUnlockingRequest>();
            _shipRequestsList = new List<ShipRequest>();
            _currentAvailableUnits = new List<Unit>();
            _usedSubUnitsWithPriority = new Dictionary<SubUnit,KeyValuePair<int,float>>();
            _canStillPlay = false;
            _AIEnabled = true;
        }

        /// <summary>
        /// Full reset. It does what StartTurn does, but leaves _canStillPlay false, re-enables the
        /// AI, and also resets both sub-controller singletons.
        /// </summary>
        public void Reset()
        {
            _subUnitsRequestsList.Clear();
            _fundsUnlockingRequestsList.Clear();
            _shipRequestsList.Clear();
            _currentAvailableUnits.Clear();
            _usedSubUnitsWithPriority.Clear();
            _canStillPlay = false;
            _AIEnabled = true;
            SubStrategicCPUController.Instance.Reset();
            SubEconomicCPUController.Instance.Reset();
        }

        /// <summary>
        /// Keeps only units whose Civilization equals the current player's. Ships are kept as well
        /// as armies, and the sub-unit logic later tells them apart with "as Army" and "as Ship"
        /// checks.
        /// </summary>
        private void buildAvailableUnitsList(BoardState currentBoardState)
        {
            _currentAvailableUnits.Clear();
            foreach (Unit u in currentBoardState.Units)
            {
                if (u.Civilization == currentBoardState.CurrentPlayer.Civilization)
                {
                    _currentAvailableUnits.Add(u);
                }
            }

        }

        /// <summary>
        /// Clears the requests of the previous turn and allows playing again
        /// </summary>
        public void StartTurn()
        {
            // Drops every request and reservation left from the previous turn. Setting
            // _canStillPlay to true is what lets PlayNextMove act. Without this call at the start
            // of a turn, PlayNextMove ends the turn immediately.
            _subUnitsRequestsList.Clear();
            _fundsUnlockingRequestsList.Clear();
            _shipRequestsList.Clear();
            _currentAvailableUnits.Clear();
            _usedSubUnitsWithPriority.Clear();
            _canStillPlay = true;
        }

        /// <summary>
        /// Decide selon une logique à faire émerger la meilleure manière d'utiliser les requests disponibles. 
        /// Commence par essayer de satisfaire une Funds unlocking request avant de passer aux Ship requests puis aux SU requests. 
        /// S'arrete dès qu'une request a été réalisée, ou quand toutes les listes sont vides.
        /// </summary>
        /// <param name="realBoardRulesManager"></param>
        public void PlayNextMove(BoardRulesManager realBoardRulesManager)
        {
            // A disabled AI neither plays nor calls NextTurn, so ending the turn is left to
            // whoever disabled it.
            if (!_AIEnabled)
            {
                return;
            }
            Logger.Log("[TopCC] play a move for " + realBoardRulesManager.GetCurrentPlayer().Civilization.ToString());

            // Plays only if this turn is still open and the scenario's restrictors authorize a
            // PlayerPlayEvent for the current civilization. Otherwise control goes to the else
            // branch, which ends the turn.
            if (_canStillPlay && ScenariiManager.Instance.Scenario.CheckRestrictorsForAuthorization(new PlayerPlayEvent(realBoardRulesManager.GetCurrentPlayer().Civilization), false))
            {
                // The outer loop repeats a full reload-and-drain pass until one request succeeds
                // or _canStillPlay drops. Each execute method removes or clears the request it
                // fails on, so a failing pass always empties all three queues. In practice the
                // outer loop therefore runs once or twice per call.
                bool requestIsDone = false;

                do
                {
                    if (_canStillPlay)
                    {
                        Logger.Log("[TopCC] " + _subUnitsRequestsList.Count + " subUnit requests and " + _fundsUnlockingRequestsList.Count + " fonds unlocking requests left");

                        Logger.Log("[TopCC] reloading subUnit requests list");
                        // The strategic controller's Rapport must run before its Proceed, and both
                        // run before the funds queue is rebuilt. The SU and ship queues are not
                        // cleared here, so any entries still in them stay alongside whatever is
                        // added now.
                        SubStrategicCPUController.Instance.Rapport(realBoardRulesManager);
                        SubStrategicCPUController.Instance.Proceed(realBoardRulesManager);

                        // Only the funds queue is emptied before the economic controller runs.
                        // Funds requests left from an earlier call are therefore discarded, while
                        // SU and ship requests carry over within the turn.
                        _fundsUnlockingRequestsList.Clear();
                        Logger.Log("[TopCC] reloading funds unlocking requests list");

                        SubEconomicCPUController.Instance.Proceed(realBoardRulesManager);

                        // Tries funds requests from highest priority down until one is carried out
                        // or the queue is empty. executeAFundsUnlockingRequest removes the head
                        // request whatever the outcome, so this loop always terminates.
                        do
                        {
                            requestIsDone = executeAFundsUnlockingRequest(realBoardRulesManager);
                            if (!requestIsDone)
                            {
                                Logger.Log("[TopCC] funds unlocking request REJECTED");
                            }
                            else
                            {
                                Logger.Log("[TopCC] funds unlocking request ACCEPTED");
                            }

                        } while (_fundsUnlockingRequestsList.Count > 0 && !requestIsDone);
                            // Ship requests are tried only if no funds request succeeded. A single
                            // successful action ends this call, so one move is made per
                            // PlayNextMove.
                            if (!requestIsDone)
                            {
                                do
                                {
                                    requestIsDone = executeAShipRequest(realBoardRulesManager);

                                    if (!requestIsDone)
                                    {
                                        Logger.Log("[TopCC] ship request REJECTED");
                                    }
                                    else
                                    {
                                        Logger.Log("[TopCC] ship request ACCEPTED");
                                    }
                                } while (!requestIsDone && _shipRequestsList.Count > 0);

                                // Sub-unit requests are the last resort. executeASURequest removes
                                // the request it fails on, or clears the whole list when the
                                // player has no units, which keeps this loop finite.
                                if (!requestIsDone)
                                {
                                    do
                                    {
                                        requestIsDone = executeASURequest(realBoardRulesManager);

                                        if (!requestIsDone)
                                        {
                                            Logger.Log("[TopCC] subUnit request REJECTED");
                                        }
                                        else
                                        {
                                            Logger.Log("[TopCC] subUnit request ACCEPTED");
                                        }
                                    } while (!requestIsDone && _subUnitsRequestsList.Count > 0);
                                }
                            }
                        }
                    
                    // Reached with nothing done only after every queue has been drained. Clearing
                    // _canStillPlay ends the outer loop, and the next PlayNextMove call takes the
                    // else branch and calls NextTurn.
                    if ((_subUnitsRequestsList.Count == 0 && _fundsUnlockingRequestsList.Count == 0 && _shipRequestsList.Count == 0) && !requestIsDone)
                    {
                        Logger.Log("[TopCC] Can't play anymore, no step/requests left");
                        _canStillPlay = false;
                    }

                } while (!requestIsDone && _canStillPlay);
            }
            else
            {
                // This branch covers both a finished turn and a scenario veto. In either case the
                // controller itself advances the game to the next turn.
                Logger.Log("[TopCC] no move is possible, auto end-turn");
                realBoardRulesManager.NextTurn();
                return;
            }
           
        }

        /// <summary>
        /// Ce struc permet de trier les unités avec un tri naif qui trie selon la distance puis selon le nombre de SU utilisables.
        /// </summary>
        public struct UnitDistancePair
        {
            /// <summary>
            /// Sort record for one candidate unit. Distance is 0 for units already in the
            /// destination region. MaxUsableSUNumber holds that unit's count from the first
            /// counting pass in executeASURequest.
            /// </summary>
            private Unit _unit;
            private int _distance;
            private int _maxUsableSUNumber;
            public UnitDistancePair(Unit unit, int distance, int maxUsableSUNumber)
            {
                _unit = unit;
                _distance = distance;
                _maxUsableSUNumber = maxUsableSUNumber;
            }

            public Unit Unit { get { return _unit; } }
            public int Distance { get { return _distance; } }
            public int MaxUsableSUNumber { get { return _maxUsableSUNumber; } }
        }

        #region SubUnit request

        /// <summary>
        /// Exécute la première request de la liste. reOrdonne les requetes su selon leur priorité, pour répondre en premier à la plus prioritaire.
        /// </summary>
        /// <param name="boardRulesManager"></param>
        /// <returns></returns>
        private bool executeASURequest(BoardRulesManager boardRulesManager)
        {
            // Handles the sub-unit request at the head of the queue after sorting. It ranks the
            // current player's units by distance to the destination, takes from each unit the
            // sub-units it may use, then either moves or splits toward the destination or, for
            // units already there, reserves sub-units. It returns true only when a unit actually
            // moved. Every false return removes the request first.
            Logger.Log("[TopCC] executing subUnits requests, number: " + _subUnitsRequestsList.Count);
            buildAvailableUnitsList(boardRulesManager.BoardState);
            // With no units at all, no SU request can be met this turn, so the whole queue is
            // dropped instead of failing request by request.
            if (_currentAvailableUnits.Count <= 0)
            {
                _subUnitsRequestsList.Clear();
                return false;
            }

            if (_subUnitsRequestsList.Count > 0)
            {
                // Higher Priority comes first. For equal priority, the request whose destination
                // is closest to any of the player's units comes first. If that also ties, requests
                // with SendSubUnitsAtSameTime set come first. The distances are recomputed inside
                // the comparator, so each comparison costs one distance lookup per available unit.
                _subUnitsRequestsList.Sort(delegate(SubUnitsRequest x, SubUnitsRequest y)
                {
                    if (y.Priority != x.Priority)
                    {
                        return y.Priority < x.Priority ? -1 : 1;
                    }
                    else
                    {

                        // Si deux request ont la meme priorité, on regarde laquelle doit etre traitée le plus rapidement
                        // pour cela on perd du temps à recalculer les distances, mais il n'y a pas plus simple.
                        int closestDist1 = MapInfo.Instance.RegionCount;
                        int closestDist2 = MapInfo.Instance.RegionCount;

                        // RegionCount seeds both minima as an upper bound. closestDist1 tracks y's
                        // destination and closestDist2 tracks x's.
                        foreach (Unit u in _currentAvailableUnits)
                        {
                            int dis1 = MapInfo.Instance.GetDistanceFromRegionToRegion(
                                boardRulesManager.GetRegionForUnit(u), y.DestinationRegion);
                            closestDist1 = dis1 < closestDist1 ? dis1 : closestDist1;
                            int dis2 = MapInfo.Instance.GetDistanceFromRegionToRegion(
                                boardRulesManager.GetRegionForUnit(u), x.DestinationRegion);
                            closestDist2 = dis2 < closestDist2 ? dis2 : closestDist2;
                        }
                        if (closestDist2 != closestDist1)
                        {

                            // Returns x's distance minus y's, so the nearer destination sorts
                            // first. Example: x is 2 regions away and y is 5, which gives 2 - 5 =
                            // -3, so x is placed before y.
                            return closestDist2 - closestDist1;
                        }

                        /// SI aucune request est plus importante que l'autre, on essaye de répondre en priorité à celle qui ne veut pas envoyer les su a la meme heure
                        /// Etant plus difficile, car on peut être bloqué, il faut mieux l'essayer avant d'avoir rentré les su pour rien dans une autre région
                        if (y.SendSubUnitsAtSameTime != x.SendSubUnitsAtSameTime)
                        {
                            // Returns -1, putting x first, when x sends all at once and y does
                            // not. Otherwise it returns 1 and y goes first. Either way, the
                            // request with SendSubUnitsAtSameTime true ends up ahead.
                            return !y.SendSubUnitsAtSameTime && x.SendSubUnitsAtSameTime ? -1 : 1;
                        }

                        return 0;
                    }
                });

                // The request is not removed yet. It leaves the queue on any failure, or once
                // NbSubUnits reaches zero.
                SubUnitsRequest currentRequest = _subUnitsRequestsList[0];

                Logger.Log("[TopCC] current threated request: " + currentRequest.NbSubUnits + " SU at " + currentRequest.DestinationRegion + " priority " + currentRequest.Priority);

                List<UnitDistancePair> currentUsableUnits = new List<UnitDistancePair>();

                // First counting pass, used only for ranking. For a unit away from the
                // destination, it counts sub-units with movement points left that pass the
                // PersonnageOnly filter and are not reserved at a priority equal to or above this
                // request's. A unit already at the destination counts all its sub-units.
                foreach (Unit u in _currentAvailableUnits)
                {
                    if (boardRulesManager.GetRegionForUnit(u) != currentRequest.DestinationRegion) // l'armée n'est pas deja sur la destination
                    {
                        int usableSubUnitsCount = 0;
                        foreach (SubUnit s in u.SubUnits)
                        {
                            if (s.MovementPoints > 0)
                            {
                                if(currentRequest.PersonnageOnly && s is Personnage || !currentRequest.PersonnageOnly)
                                {
                                    // A reservation blocks reuse here whatever its destination, as
                                    // long as its priority is at least the current one. Example: a
                                    // sub-unit reserved at 0.8 is skipped for a 0.5 request but
                                    // counted for a 0.9 request.
                                    if (_usedSubUnitsWithPriority.ContainsKey(s))
                                    {
                                        KeyValuePair<int, float> c = _usedSubUnitsWithPriority[s];

                                        if (c.Value >= currentRequest.Priority)
                                        {
                                            continue;
                                        }
                                    }
                                    usableSubUnitsCount++;
                                }
                            }
                        }
                        currentUsableUnits.Add(new UnitDistancePair(u, MapInfo.Instance.GetDistanceFromRegionToRegion(boardRulesManager.GetRegionForUnit(u), currentRequest.DestinationRegion), usableSubUnitsCount));
                    }
                    else
                    {
                        // Units already in the destination region get distance 0 and are sorted
                        // ahead of every moving candidate, since no move is needed to use them.
                        currentUsableUnits.Add(new UnitDistancePair(u, 0, u.SubUnits.Count));
                    }
                }

                Logger.Log("[TopCC] free units: " + currentUsableUnits.Count);

                if (currentUsableUnits.Count > 0)
                {
                    // Nearest unit first. Among equal distances, the unit with more usable
                    // sub-units comes first. Example: units at distance 1 holding 2 and 4 usable
                    // sub-units are ordered 4 then 2.
                    currentUsableUnits.Sort(delegate(UnitDistancePair x, UnitDistancePair y)
                    {
                        if (x.Distance != y.Distance)
                        {
                            return x.Distance - y.Distance;
                        }
                        else
                        {
                            return y.MaxUsableSUNumber - x.MaxUsableSUNumber;
                        }
                    });

                    // Second pass, which only totals free sub-units for the log and for the
                    // subUnitsAvailable check. Unlike the first pass, it has no PersonnageOnly
                    // filter and accepts sub-units reserved for this same destination.
                    int subUnitsAvailable = 0;

                    foreach (UnitDistancePair udp in currentUsableUnits)
                    {
                        int usableSubUnitCount = 0;

                        // For a unit already at the destination, the count from the first pass is
                        // reused as is, movement points included or not.
                        if (udp.Distance == 0)
                        {
                            subUnitsAvailable += udp.MaxUsableSUNumber;
                            usableSubUnitCount = udp.MaxUsableSUNumber;
                        }
                        else
                        {
                            foreach (SubUnit s in udp.Unit.SubUnits)
                            {
                                if (s.MovementPoints > 0)
                                {
                                    // A sub-unit reserved at an equal or higher priority is
                                    // excluded only when its reservation points at another region.
                                    // Reservations for this same destination do not block it.
                                    if (_usedSubUnitsWithPriority.ContainsKey(s))
                                    {
                                        KeyValuePair<int, float> c = _usedSubUnitsWithPriority[s];

                                        if (c.Value >= currentRequest.Priority)
                                        {
                                            if (c.Key != currentRequest.DestinationRegion)
                                            {
                                                continue;
                                            }
                                        }
                                    }

                                    subUnitsAvailable++;
                                    usableSubUnitCount++;
                                }
                            }
                        }

                        if (usableSubUnitCount > 0)
                        {
                            Logger.Log("[TopCC] " + usableSubUnitCount + " free SU in " + udp.Unit.Label + "(" + udp.Unit.GetType().Name + " at " + boardRulesManager.GetRegionForUnit(udp.Unit) + ")");
                        }
                    }
                    Logger.Log("[TopCC] free SU total: " + subUnitsAvailable);

                    // If nothing at all is free, the request is dropped without visiting any unit.
                    if (subUnitsAvailable > 0)
                    {

                        // Units are visited in sorted order. The first one that manages to move or
                        // split ends the call with true. Units that are skipped, fail to move, or
                        // only reserve sub-units let the loop go on to the next unit.
                        foreach (UnitDistancePair udp in currentUsableUnits)
                        {
                            
                            #region detachement

                            List<SubUnit> usableSubUnits = new List<SubUnit>();

                            /// on va utiliser le détachement , on fait une liste des SU utilisables
                            /// arret : plus de subUnits requeted, ou plus de place dans la zone cible             
                            List<SubUnit> sus = new List<SubUnit>();
                            // The unit's sub-units are copied into a local list before the
                            // selection loop runs.
                            foreach (SubUnit s in udp.Unit.SubUnits)
                            {
                                sus.Add(s);
                            }

                            for (int w = 0; w < sus.Count; w++)
                            {
                                SubUnit s = sus[w];
                              
                                // Takes sub-units only while fewer than NbSubUnits are chosen and
                                // fewer than the destination's empty slots for the current
                                // civilization. Example: NbSubUnits 5 with 3 empty slots stops
                                // after 3 sub-units.
                                if (usableSubUnits.Count < currentRequest.NbSubUnits && usableSubUnits.Count < boardRulesManager.GetRegionEmptySlotsForCivilization(currentRequest.DestinationRegion, boardRulesManager.GetCurrentPlayer().Civilization))
                                {
                                    // Sub-units of a unit already at the destination are taken
                                    // even with no movement points left. Away from it, each
                                    // sub-unit needs movement points. PersonnageOnly limits the
                                    // choice to Personnage sub-units.
                                    if ((udp.Distance == 0 || (udp.Distance != 0 && s.MovementPoints > 0)) && (!currentRequest.PersonnageOnly || s is Personnage))
                                    {
                                        // Same rule as the second counting pass: a reservation for
                                        // a different region at an equal or higher priority makes
                                        // this sub-unit unavailable.
                                        if (_usedSubUnitsWithPriority.ContainsKey(s))
                                        {
                                            KeyValuePair<int, float> c = _usedSubUnitsWithPriority[s];
                                            if (c.Value >= currentRequest.Priority)
                                            {
                                                if (c.Key != currentRequest.DestinationRegion)
                                                {
                                                    continue;
                                                }
                                            }
                                        }
                                        usableSubUnits.Add(s);

                                        // Any older reservation is dropped once the sub-unit is
                                        // chosen. markSUAsUsed uses Dictionary.Add, which throws
                                        // on a key that already exists, so this removal is what
                                        // lets the sub-unit be re-marked below.
                                        if (_usedSubUnitsWithPriority.ContainsKey(s))
                                        {
                                            _usedSubUnitsWithPriority.Remove(s);
                                        }
                                    }
                                }
                            }

                            if (usableSubUnits.Count > 0)
                            {
                                // An all-at-once request proceeds with this unit only if the unit
                                // alone supplies at least NbSubUnits sub-units. Otherwise this
                                // unit is passed over and the next one is tried.
                                if (
                                    (currentRequest.SendSubUnitsAtSameTime && usableSubUnits.Count >= currentRequest.NbSubUnits) // on veux les envoyer ensemble et donc on en a assez
                                    || !currentRequest.SendSubUnitsAtSameTime) // pas besoin d'envoyer ensemble
                                {

                                    #region mise en place du deplacement d'unité

                                    // The whole army is used, so it can move as one unit with no
                                    // split. Ships, and armies that would only be partly used,
                                    // take the else branches.
                                    if (usableSubUnits.Count == udp.Unit.SubUnits.Count && udp.Unit as Army != null) // ce n'est pas un bateau
                                    {
                                            if (boardRulesManager.GetRegionForUnit(udp.Unit) != currentRequest.DestinationRegion)
                                            {
                                                int nextRegionID;

                                                // Asks the pathfinder for the next region toward the
                                                // destination, retrying with counter 0 to 3. A
                                                // result of 0 is treated as no step found.
                                                int counter = 0;
                                                do
                                                {
                                                    nextRegionID = UnitPathfinder.Instance.GetNextRegion(udp.Unit, boardRulesManager.BoardState, boardRulesManager.GetRegionForUnit(udp.Unit), currentRequest.DestinationRegion, counter);
                                                    counter++;
                                                } while (nextRegionID == 0 && counter <= _MAXIMUM_PATHFINDING_RANGE_VALUE);

                                                // With no step found, this army is skipped. If
                                                // MoveUnit refuses, control falls through to the
                                                // next unit as well.
                                                if (nextRegionID != 0)
                                                {
                                                    if (boardRulesManager.MoveUnit(udp.Unit, nextRegionID))
                                                    {
                                                        // NbSubUnits counts down the sub-units still owed.
                                                        // Example: a request for 5 served by an army of 3
                                                        // keeps 2 owed and stays queued for later passes.
                                                        currentRequest.NbSubUnits -= usableSubUnits.Count;
                                                        if (currentRequest.NbSubUnits <= 0)
                                                        {
                                                            _subUnitsRequestsList.Remove(currentRequest);
                                                        }

                                                        return true;
                                                    }
                                                }
                                                else
                                                {
                                                    continue;
                                                }
                                            }
                                            else
                                            {
                                                #region encore moins efficace que le split algo (lol)
                                                // on marque toutes les su comme used avec la destination et la priorité actuelle
                                                Logger.Log("[TopCC] executeSURequest: " + usableSubUnits.Count + " SU are marked as used to " + currentRequest.DestinationRegion);

                                                // The whole army is already at the destination, so
                                                // nothing moves. Its sub-units are reserved for this
                                                // destination and priority, the owed count drops,
                                                // and the loop goes on without returning true.
                                                // Reserving alone never counts as a successful move.
                                                foreach (SubUnit su in usableSubUnits)
                                                {
                                                    markSUAsUsed(su, currentRequest.Priority, currentRequest.DestinationRegion);
                                                }
                                                currentRequest.NbSubUnits -= usableSubUnits.Count;
                                                if (currentRequest.NbSubUnits <= 0)
                                                {
                                                    _subUnitsRequestsList.Remove(currentRequest);
                                                }

                                                #endregion

                                                continue;
                                            }
                                    }
                                    else if (boardRulesManager.GetRegionForUnit(udp.Unit) != currentRequest.DestinationRegion)
                                    {
                                        #region on crée une unité temporaire pour fair le déplacement

                                        // The temporary army holds only the chosen sub-units. For
                                        // a land unit, the path is computed for this subset rather
                                        // than for the whole unit. It takes the source unit's
                                        // label and civilization.
                                        Army tempArmy = new Army(udp.Unit.Label, udp.Unit.Civilization);
                                        foreach (SubUnit s in usableSubUnits)
                                        {
                                            tempArmy.AddSubUnit(s);
                                        }
                                        int nextRegionID;

                                        // For a ship, the path is computed for the ship itself,
                                        // since the chosen sub-units travel aboard it until they
                                        // land.
                                        if (udp.Unit as Ship != null)
                                        {
                                            int counter = 0;
                                            do
                                            {
                                                nextRegionID = UnitPathfinder.Instance.GetNextRegion(udp.Unit, boardRulesManager.BoardState, boardRulesManager.GetRegionForUnit(udp.Unit), currentRequest.DestinationRegion, counter);
                                                counter++;
                                            } while (nextRegionID == 0 && counter <= _MAXIMUM_PATHFINDING_RANGE_VALUE);
                                        }
                                        else
                                        {
                                            int counter = 0;
                                            do
                                            {
                                                nextRegionID = UnitPathfinder.Instance.GetNextRegion(tempArmy, boardRulesManager.BoardState, boardRulesManager.GetRegionForUnit(udp.Unit), currentRequest.DestinationRegion, counter);
                                                counter++;
                                            } while (nextRegionID == 0 && counter <= _MAXIMUM_PATHFINDING_RANGE_VALUE);
                                        }

                                        if (nextRegionID != 0)
                                        {
                                            // When the next step is land, or the source is not a
                                            // ship, only the chosen sub-units are split off and
                                            // sent. When a ship's next step is sea, the whole ship
                                            // moves, carrying everything aboard.
                                            if ((udp.Unit as Ship != null && !MapInfo.Instance.IsSea(nextRegionID)) || udp.Unit as Ship == null)
                                            {
                                                if (boardRulesManager.SplitUnit(udp.Unit, usableSubUnits, nextRegionID))
                                                {
                                                    currentRequest.NbSubUnits -= usableSubUnits.Count;
                                                    if (currentRequest.NbSubUnits <= 0)
                                                    {
                                                        _subUnitsRequestsList.Remove(currentRequest);
                                                    }

                                                    return true;
                                                }
                                            }
                                            else
                                            {
                                                // The owed count drops by the number of chosen
                                                // sub-units even though the whole ship moves.
                                                if (boardRulesManager.MoveUnit(udp.Unit, nextRegionID))
                                                {
                                                    currentRequest.NbSubUnits -= usableSubUnits.Count;
                                                    if (currentRequest.NbSubUnits <= 0)
                                                    {
                                                        _subUnitsRequestsList.Remove(currentRequest);
                                                    }

                                                    return true;
                                                }
                                            }
                                        }
                                        else
                                        {
                                            continue;
                                        }
                                        #endregion
                                    }
                                    else
                                    {
                                        #region encore moins efficace que le split algo ou le dernier (lol)
                                        // on marque toutes les su comme used avec la destination et la priorité actuelle
                                        Logger.Log("[TopCC] executeSURequest: " + usableSubUnits.Count + " SU are marked as used to " + currentRequest.DestinationRegion);

                                        // A partial unit or a ship already at the destination: its
                                        // chosen sub-units are reserved as in the full-army case,
                                        // and the loop moves on without returning true.
                                        foreach (SubUnit su in usableSubUnits)
                                        {
                                            markSUAsUsed(su, currentRequest.Priority, currentRequest.DestinationRegion);
                                        }
                                        currentRequest.NbSubUnits -= usableSubUnits.Count;
                                        if (currentRequest.NbSubUnits <= 0)
                                        {
                                            _subUnitsRequestsList.Remove(currentRequest);
                                        }

                                        #endregion
                                        continue;
                                    }

                                    #endregion
                                }
                            }
                            #endregion
                        }

                        // No unit produced a move. The request is dropped even if reservations
                        // reduced its owed count, and the caller tries the next SU request.
                        _subUnitsRequestsList.Remove(currentRequest);
                        return false;
                    }
                    else
                    {
                        _subUnitsRequestsList.Remove(currentRequest);
                        return false;
                    }
                }
                else
                {
                    _subUnitsRequestsList.Remove(currentRequest);
                    return false;
                }

            }
            // Reached only when the queue was empty on entry.
            return false;
        }

        private void markSUAsUsed(SubUnit su, float priority, int destination)
        {
            // Records the destination as Key and the priority as Value. Dictionary.Add throws if
            // the sub-unit is already a key, which is why the selection loop removes earlier
            // entries first.
            _usedSubUnitsWithPriority.Add(su, new KeyValuePair<int, float>(destination, priority));
        }

        #endregion

        #region Funds unlocking request

        /// <summary>
        ///  Exécute la première request de la liste. reOrdonne les requetes de funds unlocking selon leur priorité, pour répondre en premier à la plus prioritaire.
        /// </summary>
        /// <param name="boardRulesManager"></param>
        /// <returns></returns>
        public bool executeAFundsUnlockingRequest(BoardRulesManager boardRulesManager)
        {
            // Sorts by descending priority and removes the head request before trying it. A
            // request that cannot be afforded or allowed is therefore discarded, not retried. Only
            // recruitment, city build or upgrade, building and defense requests are handled. Any
            // other subtype throws.
            if (_fundsUnlockingRequestsList.Count > 0)
            {
                _fundsUnlockingRequestsList.Sort(delegate(FundsUnlockingRequest x, FundsUnlockingRequest y)
                    {
                        return y.Priority == x.Priority ? 0 : y.Priority < x.Priority ? -1 : 1;
                    });

                FundsUnlockingRequest currentRequest = _fundsUnlockingRequestsList[0];
                // The request is removed before execution, so PlayNextMove's funds loop always
                // moves forward even when every request fails.
                _fundsUnlockingRequestsList.Remove(_fundsUnlockingRequestsList[0]);

                if (currentRequest as RecruitmentRequest != null)
                {
                    RecruitmentRequest fuReq = currentRequest as RecruitmentRequest;

                    // A recruitment in the region returned by GetVDLMRegionForCivilization for the
                    // current player is treated as buying a General. The unit's first sub-unit is
                    // cast to General, and if that purchase is not allowed, the method returns
                    // false without trying the ordinary recruitment path.
                    if(MapInfo.Instance.GetVDLMRegionForCivilization(boardRulesManager.GetCurrentPlayer().Civilization) == fuReq.RecruitmentRegion)
                    {
                        if (boardRulesManager.CanBuyGeneral(fuReq.UnitToRecruit.SubUnits[0] as General, boardRulesManager.GetVDLMForRegion(MapInfo.Instance.GetVDLMRegionForCivilization(boardRulesManager.GetCurrentPlayer().Civilization))))
                        {
                            boardRulesManager.BuyGeneralToVDLM(fuReq.UnitToRecruit as Army, MapInfo.Instance.GetVDLMRegionForCivilization(boardRulesManager.GetCurrentPlayer().Civilization), fuReq.DestinationAfterRecruitment);

                            Logger.Log("[TopCC] satisfied general recruit request with: " + fuReq.UnitToRecruit.SubUnits[0].Name);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                    // Ordinary recruitment. The last argument tells whether the recruited unit is
                    // a Ship, and the whole sub-unit set is checked before RecruitUnit places it
                    // toward DestinationAfterRecruitment.
                    if (boardRulesManager.CanRecruitSubUnitSetToRegion(fuReq.RecruitmentRegion,fuReq.DestinationAfterRecruitment, fuReq.UnitToRecruit.SubUnits, fuReq.UnitToRecruit as Ship != null))
                    {
                        boardRulesManager.RecruitUnit(fuReq.UnitToRecruit, fuReq.RecruitmentRegion, fuReq.DestinationAfterRecruitment);

                        Logger.Log("[TopCC] satisfied recruit request");
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                if (currentRequest as DefenseConstructionRequest != null)
                {
                    DefenseConstructionRequest fuReq = currentRequest as DefenseConstructionRequest;
                    City c = boardRulesManager.GetCityForRegion(fuReq.RegionID);
                    // Always targets the next defense level: a city at level 2 is checked and
                    // bought at level 3.
                    if (boardRulesManager.CanBuyDefensesForCity(c, c.DefenseLevel + 1))
                    {
                        boardRulesManager.BuyDefensesForCity(c, c.DefenseLevel + 1);
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                }

                if (currentRequest as BuildingConstructionRequest != null)
                {
                    BuildingConstructionRequest fuReq = currentRequest as BuildingConstructionRequest;
                    List<BuildingType> noBuildedBuildings = boardRulesManager.GetCityForRegion(fuReq.RegionID).GetNoBuildedBuildings();
                    if (noBuildedBuildings.Count > 0)
                    {
                        // Picks the unbuilt building with the lowest MapInfo price. Strict
                        // less-than keeps the earliest among equal prices. Example: prices 30, 20,
                        // 20 select the second entry. Only that cheapest building is tried, so if
                        // it cannot be bought the request fails.
                        BuildingType cheapestBuilding = noBuildedBuildings[0];
                        foreach (BuildingType b in noBuildedBuildings)
                        {
                            if (MapInfo.Instance.GetBuildingPrice(b) < MapInfo.Instance.GetBuildingPrice(cheapestBuilding))
                            {
                                cheapestBuilding = b;
                            }
                        }

                        if (boardRulesManager.CanBuyBuildingForCity(boardRulesManager.GetCityForRegion(fuReq.RegionID), cheapestBuilding))
                        {
                            boardRulesManager.BuyBuildingAtCity(boardRulesManager.GetCityForRegion(fuReq.RegionID), cheapestBuilding);
                            return true;
                        }
                    }
                    return false;
                }

                if (currentRequest as CityBuildRequest != null)
                {
                    CityBuildRequest fuReq = currentRequest as CityBuildRequest;

                    // on construit la ville
                    if (boardRulesManager.BoardState.CityForRegion(fuReq.RegionID).Level == 0)
                    {
                        if (boardRulesManager.CanBuildCity(fuReq.RegionID))
                        {
                            Logger.Log("[TopCC] satisfied city building request");
                            boardRulesManager.BuildCity(fuReq.RegionID);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }

                    // on upgrade la ville
                    else if (boardRulesManager.BoardState.CityForRegion(fuReq.RegionID).Level > 0 && boardRulesManager.BoardState.CityForRegion(fuReq.RegionID).Level <= City.MAX_LEVEL)
                    {
                        // An upgrade is attempted even at MAX_LEVEL. Whether it is allowed is left
                        // to CanUpgradeCity.
                        if (boardRulesManager.CanUpgradeCity(fuReq.RegionID))
                        {
                            Logger.Log("[TopCC] satisfied city upgrade request");
                            boardRulesManager.UpgradeCity(fuReq.RegionID);
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                    {
                        throw new SystemException("[TopCC] executeAFundsUnlockingRequest: city level out-of-bound");
                    }
                }
                else
                {
                    // Reached by any FundsUnlockingRequest subtype not matched above, even though
                    // the message names only two of them.
                    throw new SystemException("[TopCC] executeAFundsUnlockingRequest: current request is not recruitmentRequest nor cityBuildingRequest");
                }

               
            }
            return false;
        }

        #endregion

        #region Ship request

        /// <summary>
        ///  Exécute la première request de la liste. reOrdonne les requetes de navires selon leur priorité, pour répondre en premier à la plus prioritaire.
        /// </summary>
        /// <param name="boardRulesManager"></param>
        /// <returns></returns>
        public bool executeAShipRequest(BoardRulesManager boardRulesManager)
        {
            // Sorts by descending priority and removes the head request before trying it.
            // Candidate ships are all of the current player's ships, or only those with no
            // sub-units aboard when EmptyShipOnly is set. They are tried nearest first, and the
            // first one that MoveUnit accepts ends the call with true.
            if (_shipRequestsList.Count > 0)
            {
                 _shipRequestsList.Sort(delegate(ShipRequest x, ShipRequest y)
                    {
                        return y.Priority == x.Priority ? 0 : y.Priority < x.Priority ? -1 : 1;
                    });

                //après avoir effectué le premier on le retire
                ShipRequest currentRequest = _shipRequestsList[0];
                _shipRequestsList.Remove(currentRequest);

                List<KeyValuePair<Ship, int>> currentAvailableShips = new List<KeyValuePair<Ship, int>>();

                foreach (Unit u in boardRulesManager.BoardState.Units)
                {
                    if (u as Ship != null && u.Civilization == boardRulesManager.GetCurrentPlayer().Civilization)
                    {
                        // EmptyShipOnly keeps ships with zero sub-units. Otherwise every ship of
                        // the player qualifies, loaded or not.
                        if ((u.SubUnits.Count == 0 && currentRequest.EmptyShipOnly) || !currentRequest.EmptyShipOnly)
                        {
                            currentAvailableShips.Add(new KeyValuePair<Ship, int>(u as Ship, MapInfo.Instance.GetDistanceFromRegionToRegion(boardRulesManager.GetRegionForUnit(u), currentRequest.DestinationRegion)));
                        }

                    }
                }

                if (currentAvailableShips.Count > 0)
                {
                    // Returns 1 when y is nearer, so ships sort in ascending distance. Example:
                    // distances 4, 1, 3 are tried in the order 1, 3, 4.
                    currentAvailableShips.Sort(delegate(KeyValuePair<Ship, int> x, KeyValuePair<Ship, int> y) { return y.Value == x.Value ? 0 : y.Value < x.Value ? 1 : -1; });      // priorité au plus proches
                    foreach (KeyValuePair<Ship, int> kvp in currentAvailableShips)
                    {
                        // Each ship is sent straight to the destination region, not a single
                        // pathfinder step. Refusals fall through to the next nearest ship.
                        if (boardRulesManager.MoveUnit(kvp.Key, currentRequest.DestinationRegion))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }
        #endregion

        #region addRequest

        /// <summary>
        /// Ajoute une request de ville pour une région, à une certaine priorité.
        /// </summary>
        /// <param name="destinationRegionID"></param>
        /// <param name="priority"></param>
        public void addCityRequest(int destinationRegionID, float priority)
        {
            // Whether the region gets a new city or an upgrade is decided only at execution time,
            // from the city's level then.
            addFundsUnlockingRequest(new CityBuildRequest(destinationRegionID, priority));
        }

        /// <summary>
        /// Ajoute une request de construction pour une ville, à une certaine priorité.
        /// </summary>
        /// <param name="cityRegion"></param>
        /// <param name="priority"></param>
        public void addBuildingConstructionRequest(int cityRegion, float priority)
        {
            addFundsUnlockingRequest(new BuildingConstructionRequest(cityRegion, priority));
        }

        /// <summary>
        /// Ajoute une request d'amélioration des défenses d'une ville, à une certaine priorité.
        /// </summary>
        /// <param name="cityRegion"></param>
        /// <param name="priority"></param>
        public void addDefenseConstructionRequest(int cityRegion, float priority)
        {
            addFundsUnlockingRequest(new DefenseConstructionRequest(cityRegion, priority));
        }

        /// <summary>
        /// Ajoute une request de recrutement d'une unit, en spécifiant une destination, à une certaine priorité.
        /// </summary>
        /// <param name="unitToRecruit"></param>
        /// <param name="recruitmentRegion"></param>
        /// <param name="destinationAfterRecruiting"></param>
        /// <param name="priority"></param>
        public void AddRecruitRequest(Unit unitToRecruit, int recruitmentRegion, int destinationAfterRecruiting, float priority)
        {
            addFundsUnlockingRequest(new RecruitmentRequest(unitToRecruit, recruitmentRegion, destinationAfterRecruiting, priority));
        }

        /// <summary>
        /// Ajoute une request de type funds unlocking dans la liste de funds unlocking
        /// </summary>
        /// <param name="fundsUnlockingRequest"></param>
        private void addFundsUnlockingRequest(FundsUnlockingRequest fundsUnlockingRequest)
        {
            // Requests with zero or negative priority are dropped silently, and the same rule
            // applies to the SU and ship adders.
            if (fundsUnlockingRequest.Priority <= 0)
            {
                return;
            }
            Logger.Log("[TopCC] receive funds unlocking request");
            if (_fundsUnlockingRequestsList.Count == 0)
            {
                _fundsUnlockingRequestsList.Add(fundsUnlockingRequest);
            }
            else
            {
                // aleatoire sur les requetes funds unlocking similaires à la place de la request determinisée
                int randomIndex = RandomGenerator.Instance.Next(_fundsUnlockingRequestsList.Count);

                // The new request takes a randomly drawn index and the request it displaces moves
                // to the end. Example: [A, B, C] with index 1 becomes [A, N, C, B]. The execute
                // methods sort only on priority, so this shuffle varies which request comes first
                // among those with equal priority.
                FundsUnlockingRequest fuReq = _fundsUnlockingRequestsList[randomIndex];
                _fundsUnlockingRequestsList[randomIndex] = fundsUnlockingRequest;
                _fundsUnlockingRequestsList.Add(fuReq);
            }
        }

        /// <summary>
        /// Ajouter une request de subunits dans la liste
        /// </summary>
        /// <param name="nbSubUnits"></param>
        /// <param name="regionID"></param>
        /// <param name="priority"></param>
        public void AddSubUnitsRequest(int nbSubUnits, int regionID, float priority, bool sendSubUnitsAtSameTime, bool priorityToFastestUnits, bool personnageOnly)
        {
            // Here nbSubUnits becomes the request's owed count, which executeASURequest lowers as
            // units are sent or reserved.
            if (priority <= 0)
            {
                return;
            }
            Logger.Log("[TopCC] receive SU request: " + nbSubUnits + " SU in " + regionID + "priority " + priority);
            if (_subUnitsRequestsList.Count == 0)
            {
                _subUnitsRequestsList.Add(new SubUnitsRequest(regionID, nbSubUnits, priority, sendSubUnitsAtSameTime, priorityToFastestUnits, personnageOnly));
            }
            else
            {
                // aleatoire sur les requetes SU similaires à la place de la request determinisée
                int randomIndex = RandomGenerator.Instance.Next(_subUnitsRequestsList.Count);

                // Same random-slot insertion as the funds queue. The SU comparator still orders by
                // priority, then distance, then the all-at-once flag, so the shuffle only matters
                // when all of these tie.
                SubUnitsRequest suReq = _subUnitsRequestsList[randomIndex];
                _subUnitsRequestsList[randomIndex] = new SubUnitsRequest(regionID, nbSubUnits, priority, sendSubUnitsAtSameTime, priorityToFastestUnits, personnageOnly);
                _subUnitsRequestsList.Add(suReq);
            }
        }

        /// <summary>
        /// Ajouter une request de navire dans la liste
        /// </summary>
        /// <param name="regionID"></param>
        /// <param name="priority"></param>
        /// <param name="emptyShipOnly"></param>
        public void AddShipRequest(int regionID, float priority, bool emptyShipOnly)
        {
            // Ship requests use the same priority filter and random-slot insertion as the other
            // queues.
            if (priority <= 0)
            {
                return;
            }
            Logger.Log("[TopCC] receive ship request in " + regionID + ", priority " + priority);
            if (_shipRequestsList.Count == 0)
            {
                _shipRequestsList.Add(new ShipRequest(regionID, priority, emptyShipOnly));
            }
            else
            {
                // aleatoire sur les requetes ship similaires à la place de la request determinisée
                int randomIndex = RandomGenerator.Instance.Next(_shipRequestsList.Count);

                ShipRequest shReq = _shipRequestsList[randomIndex];
                _shipRequestsList[randomIndex] = new ShipRequest(regionID, priority, emptyShipOnly);
                _shipRequestsList.Add(shReq);
            }
        }

        #endregion
        #region Structures
        /// <summary>
        /// Une RÉQUETE de déplacement d'unité 
        /// </summary>
        public class SubUnitsRequest
        {
            /// <summary>
            /// Region ID compared against unit regions and passed to the pathfinder and to the
            /// empty-slot query.
            /// </summary>
            private int _destinationRegion;
            /// <summary>
            /// Destination de l'ordre de dépacemment d'unité
            /// </summary>
            public int DestinationRegion
            {
                get { return _destinationRegion; }
            }

            /// <summary>
            /// Settable because executeASURequest decrements it as sub-units are sent or reserved.
            /// The request is removed once it reaches zero or below.
            /// </summary>
            private int _nbSubUnits;
            /// <summary>
            /// Nombre de subunit demandé
            /// </summary>
            public int NbSubUnits
            {
                get { return _nbSubUnits; }
                set { _nbSubUnits = value; }
            }

            /// <summary>
            /// Read only by the sort comparator and by the reservation checks against
            /// _usedSubUnitsWithPriority.
            /// </summary>
            private float _priority;
            /// <summary>
            /// Priorité de la REQUETE
            /// </summary>
            public float Priority
            {
                get { return _priority; }
            }

            /// <summary>
            /// When true, a unit is used only if it can supply the whole remaining NbSubUnits by
            /// itself, and such requests sort ahead of others with equal priority and distance.
            /// </summary>
            private bool _sendSubUnitsAtSameTime;
            /// <summary>
            /// Margueur indiquant si l'ensemble d'unité doit etre envoyé en un seul coup ou pas
            /// </summary>
            public bool SendSubUnitsAtSameTime
            {
                get { return _sendSubUnitsAtSameTime; }
            }

            private bool _priorityToFastestUnits;
            /// <summary>
            /// Marqueur indiquant si la REQUETE doit être répondue aux dépends des Unités rapides
            /// </summary>
            public bool PriorityToFastestUnits
            {
                get { return _priorityToFastestUnits; }
            }

            /// <summary>
            /// Limits selection to sub-units that are Personnage instances.
            /// </summary>
            private bool _personnageOnly;
            /// <summary>
            /// Marqueur permettant de définir si la demande concerne uniquement les personnages
            /// </summary>
            public bool PersonnageOnly
            {
                get { return _personnageOnly; }
            }
            

            public SubUnitsRequest(int destinationRegion, int nbSubUnits, float priority, bool sendSubUnitsAtSameTime, bool priorityToFastestUnits, bool personnageOnly)
            {
                _destinationRegion = destinationRegion;
                _nbSubUnits = nbSubUnits;
                _priority = priority;
                _sendSubUnitsAtSameTime = sendSubUnitsAtSameTime;
                _priorityToFastestUnits = priorityToFastestUnits;
                _personnageOnly = personnageOnly;
            }
        }
        /// <summary>
        /// une request de dépacement d'unité
        /// </summary>
        public class ShipRequest
        {
            private int _destinationRegion;
            /// <summary>
            /// destination de l'ordre de dépacemment d'unité
            /// </summary>
            public int DestinationRegion
            {
                get { return _destinationRegion; }
            }

            /// <summary>
            /// Used only to order the ship queue before the head request is taken.
            /// </summary>
            private float _priority;
            /// <summary>
            /// Priorité de l'unité
            /// </summary>
            public float Priority
            {
                get { return _priority; }
            }

            /// <summary>
            /// When true, only ships with no sub-units aboard are candidates.
            /// </summary>
            private bool _emptyShipOnly;
            /// <summary>
            /// Booléen déterminant si il ne faut déplacer que les unités sans personne dessus
            /// </summary>
            public bool EmptyShipOnly
            {
                get { return _emptyShipOnly; }
            }

            public ShipRequest(int destinationRegion, float priority, bool emptyShipOnly)
            {
                _priority = priority;
                _destinationRegion = destinationRegion;
                _emptyShipOnly = emptyShipOnly;
            }
        }
        /// <summary>
        /// Marqueur de requetes de recrutement
        /// </summary>
        public class RecruitmentRequest : FundsUnlockingRequest
        {
            /// <summary>
            /// For a recruitment in the General-purchase region, the first sub-unit of this unit is
            /// cast to General and the unit itself is cast to Army.
            /// </summary>
            private Unit _unitToRecruit;
            /// <summary>
            /// UNITÉ à recruter
            /// </summary>
            public Unit UnitToRecruit
            {
                get { return _unitToRecruit; }
            }

            private int _recruitmentRegion;
            /// <summary>
            /// Région ou sera recruté l'unité
            /// </summary>
            public int RecruitmentRegion
            {
                get { return _recruitmentRegion; }
            }

            /// <summary>
            /// Passed to RecruitUnit or BuyGeneralToVDLM as the region where the recruited unit
            /// ends up.
            /// </summary>
            private int _destinationAfterRecruitment;
            /// <summary>
            /// destination de l'ordre de dépacemment d'unité (AVANT d'avoir potentiellement apres déplacer après le recrutement jusqu'a la région marquée par SubUnitsRequest() )
            /// </summary>
            public int DestinationAfterRecruitment
            {
                get { return _destinationAfterRecruitment; }
            }

            public RecruitmentRequest(Unit unitToRecruit, int recruitmentRegion, int destinationAfterRecruitment, float priority)
                : base(priority)
            {
                _unitToRecruit = unitToRecruit;
                _recruitmentRegion = recruitmentRegion;
                _destinationAfterRecruitment = destinationAfterRecruitment;
            }
        }
        /// <summary>
        /// Marqueurs de requetes de construction de ville
        /// </summary>
        public class CityBuildRequest : FundsUnlockingRequest
        {
            private int _regionID;
            /// <summary>
            /// Région possédant la ville recevant l'ordre de construction d'une ville
            /// </summary>
            public int RegionID
            {
                get { return _regionID; }
            }

            public CityBuildRequest(int regionID, float priority)
                : base(priority)
            {
                _regionID = regionID;
            }
        }
        /// <summary>
        /// Marqueurs de requetes de construction de bâtiments
        /// </summary>
        public class BuildingConstructionRequest : FundsUnlockingRequest
        {
            private int _regionID;
            /// <summary>
            /// Région possédant la ville recevant l'ordre de construction d'un batiment
            /// </summary>
            public int RegionID
            {
                get { return _regionID; }
            }

            public BuildingConstructionRequest(int regionID, float priority)
                : base(priority)
            {
                _regionID = regionID;
            }
        }
        /// <summary>
        /// Marqueurs de requetes de construction défensives
        /// </summary>
        public class DefenseConstructionRequest : FundsUnlockingRequest
        {
            private int _regionID;
            /// <summary>
            /// Région possédant la ville recevant l'ordre de construction défensive
            /// </summary>
            public int RegionID
            {
                get { return _regionID; }
            }

            public DefenseConstructionRequest(int regionID, float priority)
                : base(priority)
            {
                _regionID = regionID;
            }
        }
        /// <summary>
        /// Common base for queued spending requests. Its Priority drives the descending sort in
        /// executeAFundsUnlockingRequest and the zero-or-negative filter in
        /// addFundsUnlockingRequest.
        /// </summary>
        public abstract class FundsUnlockingRequest
        {
            private float _priority;
            public float Priority
            {
                get { return _priority; }
            }

            public FundsUnlockingRequest(float priority)
            {
                _priority = priority;
            }
        }
        #endregion
    }
}
