/*
 * Recruits one new unit at a city and places it at a chosen destination; the unit is either a Ship
 * or an Army holding one randomly chosen recruitable subunit type. Drop regions are tried in
 * order: destination, city, then a neighbour the player may use. The first that accepts gets a
 * recruit request and the agent ends. If the destination is neither the city nor next to it, or no
 * region accepts the unit, the agent returns false and retries.
 */
using System;
using System.Collections.Generic;

using PRIREREN.Enums;

namespace PRIREREN.IA
{
    /// <summary>
    /// This class tries to create and heal and upgrade who it can and who it need to
    /// </summary>
    public class AIRecruitAgent : AIAgent
    {
        /// <summary>
        /// Number of subunits one ship is counted against in the ship interest check.
        /// </summary>
        private const int _SUBUNITS_NUMBER_PER_SHIP = 15;

        private int _cityRegion;
        /// <summary>
        /// Must be the city region or one of its neighbours; otherwise findRegionToRecruit never
        /// places the unit.
        /// </summary>
        private int _destinationAfterRecruiting;
        /// <summary>
        /// When set, a Ship is recruited instead of an Army, and the interest is based on the
        /// subunit-per-ship ratio.
        /// </summary>
        private bool _tryShipRecruit;



        public AIRecruitAgent(int cityRegion, int destinationAfterRecruiting, bool tryShipRecruit, Player allegedPlayer, float tendance)
            : base(allegedPlayer, tendance)
        {
            _cityRegion = cityRegion;
            _destinationAfterRecruiting = destinationAfterRecruiting;
            _tryShipRecruit = tryShipRecruit;
        }




        public override bool NextStep()
        {
            if (Tendance == 0)
            {
                return true;
            }

            return createUnitToRecruit();

        }



        private bool createUnitToRecruit()
        {
            // Read before the branch even when a ship is recruited; an empty list only blocks the
            // Army path.
            IList<Type> unitsToCreate = _boardRulesManager.GetCityForRegion(_cityRegion).GetRecruitableUnits();
            if (_tryShipRecruit)
            {
                return findRegionToRecruit(new Ship(string.Empty, _allegedPlayer.Civilization));
            }
            else if (unitsToCreate.Count > 0)
            {
                Army unitToRecruit = new Army("AIRA", AllegedPlayer.Civilization);

                // Builds the subunit by reflection, so each recruitable type needs a public
                // constructor taking a single CivilizationType. The civilization passed is the
                // current player's, while the Army uses AllegedPlayer's.
                unitToRecruit.AddSubUnit((SubUnit)unitsToCreate[RandomGenerator.Instance.Next(unitsToCreate.Count)].GetConstructor(new Type[] { typeof(CivilizationType) }).Invoke(new Object[] { _boardRulesManager.GetCurrentPlayer().Civilization }));

                return findRegionToRecruit(unitToRecruit);
            }
            return false;

        }

        private bool findRegionToRecruit(Unit unitToRecruit)
        {
            List<int> cityNeighbours = MapInfo.Instance.GetNeighbours(_cityRegion);

            // Checked before any drop test, so a distant destination returns false with no
            // request.
            if (cityNeighbours.Contains(_destinationAfterRecruiting) || _destinationAfterRecruiting == _cityRegion)
            {
                if (_boardRulesManager.CanDropUnitToRegion(unitToRecruit, _destinationAfterRecruiting))
                {
                    TopCPUController.Instance.AddRecruitRequest(unitToRecruit, _cityRegion, _destinationAfterRecruiting, interestCalculation());
                    return true;
                }
                //if not dropable to the final destination, check the city
                else if (_boardRulesManager.CanDropUnitToRegion(unitToRecruit, _cityRegion))
                {
                    // The unit still leaves from _cityRegion when the city is used as the fallback
                    // drop region.
                    TopCPUController.Instance.AddRecruitRequest(unitToRecruit, _cityRegion, _cityRegion, interestCalculation());
                    return true;
                }
                //if not dropable to the city or the final destination, check city's neighbours
                else
                {
                    foreach (int neighbour in cityNeighbours)
                    {
                        if (_boardRulesManager.CanDropUnitToRegion(unitToRecruit, neighbour))
                        {
                            if (_boardRulesManager.BoardState.OwnerForRegion(neighbour) == AllegedPlayer ||
                                    (_boardRulesManager.BoardState.OwnerForRegion(neighbour) == null && (_boardRulesManager.GetUnitForRegion(neighbour) == null ||
                                    _boardRulesManager.GetUnitForRegion(neighbour).Civilization == AllegedPlayer.Civilization)))
                            {
                                // A neighbour is used only if this player owns it, or if it is
                                // unowned and either empty or holding this civilization's unit;
                                // the first in adjacency order wins.
                                TopCPUController.Instance.AddRecruitRequest(unitToRecruit, _cityRegion, neighbour, interestCalculation());
                                return true;
                            }
                        }
                    }
                }
            }
            return false;
        }

        private float interestCalculation()
        {
            float score = Tendance;
            var civilizations = SubStrategicCPUController.Instance.GetInfluenceValueForCivilizations(_cityRegion, _boardRulesManager);
            float influenceOfOtherPlayers = 0f;
            foreach (var civ in civilizations)
            {
                if (civ.Key != AllegedPlayer.Civilization)
                {
                    influenceOfOtherPlayers += civ.Value.Key;
                }
            }
            // Average influence of the other civilizations, dividing by the entry count minus one.
            influenceOfOtherPlayers = influenceOfOtherPlayers / (civilizations.Count - 1);

            if (!_tryShipRecruit)
            {
                // Army interest grows with outside pressure: tendance 0.5 and an average of 0.4
                // give 0.5 × 1.4 = 0.7, while a negative average lowers it.
                score *= 1.0f + influenceOfOtherPlayers;

                if (_boardRulesManager.GetCapitalForCivilization(_allegedPlayer.Civilization) == _cityRegion)
                {
                    //if the region is a capital, recrute prioritarily
                    score *= 1.1f;
                    if (influenceOfOtherPlayers > 0)
                    {
                        // At the capital with outside influence, the score is reset to twice the
                        // tendance, dropping both earlier multipliers.
                        score = Tendance * 2;
                    }
                }
            }
            else
            {
                int subUniCount = 0;
                int shipCount = 0;
                // Counts every subunit and every ship this civilization has on the board.
                foreach (Unit unit in _boardRulesManager.BoardState.Units)
                {
                    if (unit.Civilization == _allegedPlayer.Civilization)
                    {
                        subUniCount += unit.SubUnits.Count;
                        if (unit is Ship)
                        {
                            shipCount++;
                        }
                    }
                }
                // With no ship yet, the score rises by 1.1 and the division below is skipped.
                // Otherwise integer division decides: 40 subunits and 2 ships give 40/15/2 = 1, so
                // the score rises by 1.1, while 40 subunits and 3 ships give 0 and the score drops
                // to 0.
                if (shipCount == 0)
                {
                    score *= 1.1f;
                }
                else if (subUniCount / _SUBUNITS_NUMBER_PER_SHIP / shipCount > 0)
                {
                    score *= 1.1f;
                }
                else
                {
                    score = 0;
                }
            }
            return score;
        }
    }
}
