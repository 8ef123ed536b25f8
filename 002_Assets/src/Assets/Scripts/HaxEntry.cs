/*
 * Watches typed characters for cheat words and runs a matching board command on the next frame.
 * OnGUI appends each KeyDown character to a rolling buffer that keeps the last 20 characters; on a
 * match it clears the buffer and stores a command number in _toPlayHax. Update runs that command
 * once for the current player through BoardRulesManager and BoardState, plays a sound from
 * AssetHolder, and resets the number to 0. Start must run first to cache the rules manager and the
 * asset holder.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using PRIREREN;
using SubUnits = PRIREREN.SubUnits;

public class HaxEntry : MonoBehaviour {
  private BoardRulesManager _boardRulesManager;
  private AssetHolder _assetHolder;
  private string _cheatString = string.Empty;
  /// <summary>
  /// Command waiting to run: 0 means none, 1–8 pick a branch of the switch in Update.
  /// </summary>
  private int _toPlayHax = 0;

  private void Start() {
    _boardRulesManager = GameSingleton.Instance.BoardRulesManager;
    _assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
  }

  private void OnGUI() {
    if (Event.current.rawType == EventType.KeyDown && Event.current.character != 0) {
      _cheatString += Event.current.character;
      // Keeps only the last 20 characters, so the longest word (14 letters) still fits.
      _cheatString = _cheatString.Substring(Math.Max(0, _cheatString.Length - 20));
      // Each match empties the buffer, so the checks that follow cannot also match on this
      // keystroke.
      if (_cheatString.Contains("zeushelpme")) {
        Debug.Log("[HaxEntry] detected: zeushelpme");
        _cheatString = string.Empty;
        _toPlayHax = 1;
      }
      if (_cheatString.Contains("givemefive")) {
        Debug.Log("[HaxEntry] detected: givemefive");
        _cheatString = string.Empty;
        _toPlayHax = 2;
      }
      if (_cheatString.Contains("killthemall")) {
        Debug.Log("[HaxEntry] detected: killthemall");
        _cheatString = string.Empty;
        _toPlayHax = 3;
      }
      if (_cheatString.Contains("fromhell")) {
        Debug.Log("[HaxEntry] detected: fromhell");
        _cheatString = string.Empty;
        _toPlayHax = 4;
      }
      if (_cheatString.Contains("lifegen")) {
        Debug.Log("[HaxEntry] detected: lifegen");
        _cheatString = string.Empty;
        _toPlayHax = 5;
      }
      if (_cheatString.Contains("harvestfest")) {
        Debug.Log("[HaxEntry] detected: harvestfest");
        _cheatString = string.Empty;
        _toPlayHax = 6;
      }
      if (_cheatString.Contains("totalrecall")) {
        Debug.Log("[HaxEntry] detected: totalrecall");
        _cheatString = string.Empty;
        _toPlayHax = 7;
      }
      if (_cheatString.Contains("nostringforyou")) {
        Debug.Log("[HaxEntry] detected: nostringforyou");
        _cheatString = string.Empty;
        _toPlayHax = 8;
      }
    }
  }

  private void Update() {
    // Runs in Update rather than OnGUI, so each command runs once per frame instead of once per
    // GUI event.
    switch (_toPlayHax) {
    case 1:
      Debug.Log("[HaxEntry] detected: zeushelpme");
      _cheatString = string.Empty;
      _boardRulesManager.GetCurrentPlayer().Finances.EarnMoneyFromEvent(5000);
      _assetHolder.audio.PlayOneShot(_assetHolder.SoundWindowCashNoise, SaveManager.Instance.SoundVolume);
      break;
    case 2:
      Debug.Log("[HaxEntry] detected: givemefive");
      _cheatString = string.Empty;
      {
        List<int> forListing = new List<int>();
        // Region IDs run from 1 to RegionCount. Candidates are unowned land regions.
        for (int i = 1; i <= MapInfo.Instance.RegionCount; i++) {
          if (_boardRulesManager.BoardState.OwnerForRegion(i) == null && !MapInfo.Instance.IsSea(i)) {
            forListing.Add(i);
          }
        }
        if (forListing.Count > 0) {
          // Takes up to five distinct regions; with three candidates, three are taken. Each one
          // becomes the player's, any unit on it is removed, and it is dropped from the list so it
          // cannot be picked again.
          int pillage = Math.Min(5, forListing.Count);
          for (int i = 0; i < pillage; i++) {
            int selectedRegion = forListing[RandomGenerator.Instance.Next(forListing.Count)];
            _boardRulesManager.BoardState.UpdateOwner(selectedRegion, _boardRulesManager.GetCurrentPlayer().Civilization);
            if (_boardRulesManager.GetUnitForRegion(selectedRegion) != null) {
              _boardRulesManager.BoardState.RemoveUnit(_boardRulesManager.GetUnitForRegion(selectedRegion));
            }
            forListing.Remove(selectedRegion);
          }
          _assetHolder.audio.PlayOneShot(_assetHolder.SoundPonay, SaveManager.Instance.SoundVolume);
        }
      }
      break;
    case 3:
      Debug.Log("[HaxEntry] detected: killthemall");
      _cheatString = string.Empty;
      {
        List<Unit> unitsToRemove = new List<Unit>();
        // Targets are gathered first, so the board's unit collection is not changed while it is
        // enumerated.
        foreach (Unit unit in _boardRulesManager.BoardState.Units) {
          if (_boardRulesManager.BoardState.IsPlayingCivilization(unit.Civilization) && unit.Civilization != _boardRulesManager.GetCurrentPlayer().Civilization) {
            unitsToRemove.Add(unit);
          }
        }
        if (unitsToRemove.Count > 0) {
          foreach (Unit unit in unitsToRemove) {
            // Each unit is cut down to its first sub-unit, which then goes to ExecuteSubUnit.
            while (unit.SubUnits.Count > 1) {
              unit.RemoveSubUnit(unit.SubUnits[unit.SubUnits.Count - 1]);
            }
            if (unit.SubUnits.Count > 0) {
              _boardRulesManager.ExecuteSubUnit(unit.SubUnits[0], 1.0f, false);
            }
          }
          _assetHolder.audio.PlayOneShot(_assetHolder.SoundWooooh, SaveManager.Instance.SoundVolume);
        }
      }
      break;
    case 4:
      Debug.Log("[HaxEntry] detected: fromhell");
      _cheatString = string.Empty;
      {
        bool toPlay = false;
        // Five tries. Each builds a new one-sub-unit Mythique army and recomputes candidates, so
        // earlier drops affect CanDropUnitToRegion for later tries.
        for (int i = 0; i < 5; i++) {
          Army demons = new Army(string.Empty, _boardRulesManager.GetCurrentPlayer().Civilization);
          demons.AddSubUnit(new SubUnits.Mythique(_boardRulesManager.GetCurrentPlayer().Civilization));
          List<int> forListing = new List<int>();
          for (int j = 1; j <= MapInfo.Instance.RegionCount; j++) {
            if (_boardRulesManager.CanDropUnitToRegion(demons, j) && _boardRulesManager.BoardState.OwnerForRegion(j) == _boardRulesManager.GetCurrentPlayer()) {
              // Search regions qualify only while their special location is empty; other regions
              // need no such check.
              if ((_boardRulesManager.IsSearchRegion(j) && _boardRulesManager.BoardState.IsSpecialLocationEmpty(j)) || !_boardRulesManager.IsSearchRegion(j)) {
                forListing.Add(j);
              }
            }
          }
          if (forListing.Count > 0) {
            _boardRulesManager.DropUnit(demons, forListing[RandomGenerator.Instance.Next(forListing.Count)]);
            toPlay = true;
          }
        }
        if (toPlay) {
          _assetHolder.audio.PlayOneShot(_assetHolder.SoundMonsterEncounter, SaveManager.Instance.SoundVolume);
        }
      }
      break;
    case 5:
      Debug.Log("[HaxEntry] detected: lifegen");
      _cheatString = string.Empty;
      {
        List<int> toCapture = new List<int>();
        List<int> toDestroy = new List<int>();
        // Every land region is classified before anything changes, so this pass's captures and
        // removals do not affect its own neighbour counts.
        for (int i = 1; i <= MapInfo.Instance.RegionCount; i++) {
          if (!MapInfo.Instance.IsSea(i)) {
            List<int> neighbours = MapInfo.Instance.GetNeighbours(i);
            // A land region with fewer than two neighbours always goes to the destroy list.
            if (neighbours.Count < 2) {
              toDestroy.Add(i);
              continue;
            }
            // Counts neighbours with any owner, not only the current player.
            int mineCount = neighbours.FindAll((int region) => { return _boardRulesManager.BoardState.OwnerForRegion(region) != null; }).Count;
            // Exactly 3 owned neighbours means capture; fewer than 2 or more than 3 means destroy;
            // exactly 2 leaves the region as it is.
            if (mineCount == 3) {
              toCapture.Add(i);
            }
            else if (mineCount > 3 || mineCount < 2) {
              toDestroy.Add(i);
            }
          }
        }
        foreach (int id in toCapture) {
          // Only unowned regions are captured, after removing any unit there.
          if (_boardRulesManager.BoardState.OwnerForRegion(id) == null) {
            if (_boardRulesManager.GetUnitForRegion(id) != null) {
              _boardRulesManager.BoardState.RemoveUnit(_boardRulesManager.GetUnitForRegion(id));
            }
            _boardRulesManager.BoardState.UpdateOwner(id, _boardRulesManager.GetCurrentPlayer().Civilization);
          }
        }
        foreach (int id in toDestroy) {
          // Only owned regions are cleared: first the unit, then the city on a city site, then the
          // ownership.
          if (_boardRulesManager.BoardState.OwnerForRegion(id) != null) {
            if (_boardRulesManager.GetUnitForRegion(id) != null) {
              _boardRulesManager.BoardState.RemoveUnit(_boardRulesManager.GetUnitForRegion(id));
            }
            if (MapInfo.Instance.IsCitySite(id)) {
                _boardRulesManager.GetCityForRegion(id).Destroy();
            }
            _boardRulesManager.BoardState.RemoveOwner(id);
          }
        }
        _assetHolder.audio.PlayOneShot(_assetHolder.SoundTokenDestruction4, SaveManager.Instance.SoundVolume);
      }
      break;
    case 6:
      Debug.Log("[HaxEntry] detected: harvestfest");
      _cheatString = string.Empty;
      {
        List<SubUnit> mySubUnits = new List<SubUnit>();
        foreach (Unit unit in _boardRulesManager.BoardState.Units) {
          if (unit.Civilization == _boardRulesManager.GetCurrentPlayer().Civilization) {
            mySubUnits.AddRange(unit.SubUnits);
          }
        }
        // Needs at least two sub-units. One random sub-unit goes to ExecuteSubUnit, and every
        // remaining one gets at least 1 movement point (0 becomes 1, 3 stays 3).
        if (mySubUnits.Count > 1) {
          SubUnit subUnit = mySubUnits[RandomGenerator.Instance.Next(mySubUnits.Count)];
          _boardRulesManager.ExecuteSubUnit(subUnit, 1.0f, false);
          mySubUnits.Remove(subUnit);
          foreach (SubUnit msu in mySubUnits) {
            msu.MovementPoints = Math.Max(1, msu.MovementPoints);
          }
          _assetHolder.audio.PlayOneShot(_assetHolder.SoundM3Victory, SaveManager.Instance.SoundVolume);
        }
      }
      break;
    case 7:
      Debug.Log("[HaxEntry] detected: totalrecall");
      _cheatString = string.Empty;
      {
        bool toPlay = false;
        // 0 means no capital, and nothing happens.
        int capital = _boardRulesManager.GetCapitalForCivilization(_boardRulesManager.GetCurrentPlayer().Civilization);
        if (capital != 0) {
          // Free slots at the capital. Example: a capital unit with two fewer sub-units than
          // Unit.MAX_SUBUNITS gives at most two teleports.
          int toDrop = (_boardRulesManager.GetUnitForRegion(capital) != null)
            ? (Unit.MAX_SUBUNITS - _boardRulesManager.GetUnitForRegion(capital).SubUnits.Count)
            : Unit.MAX_SUBUNITS;
          if (toDrop > 0) {
            for (int i = 0; i < toDrop; i++) {
              // The sub-unit list is rebuilt on every pass because each teleport changes where
              // sub-units are.
              List<SubUnit> mySubUnits = new List<SubUnit>();
              foreach (Unit unit in _boardRulesManager.BoardState.Units) {
                if (unit.Civilization == _boardRulesManager.GetCurrentPlayer().Civilization) {
                    mySubUnits.AddRange(unit.SubUnits);
                }
              }
              if (mySubUnits.Count > 0) {
                List<SubUnit> subUnitsToRemove = new List<SubUnit>();
                foreach (SubUnit unit in mySubUnits) {
                  Army army = new Army(string.Empty, _boardRulesManager.GetCurrentPlayer().Civilization);
                  army.AddSubUnit(unit);
                  // Each sub-unit is wrapped in a temporary army to test the drop. Sub-units that
                  // cannot be dropped there, or already sit in the capital, are filtered out.
                  if (!_boardRulesManager.CanDropUnitToRegion(army, capital)) {
                    subUnitsToRemove.Add(unit);
                  }
                  if (_boardRulesManager.GetRegionForUnit(_boardRulesManager.GetSubUnitUnit(unit)) == capital) {
                    subUnitsToRemove.Add(unit);
                  }
                }
                mySubUnits.RemoveAll(subUnit => subUnitsToRemove.Contains(subUnit));
                if (mySubUnits.Count > 0) {
                  List<SubUnit> subUnits = new List<SubUnit>();
                  subUnits.Add(mySubUnits[RandomGenerator.Instance.Next(mySubUnits.Count)]);
                  // Teleports one random remaining sub-unit from its own unit to the capital.
                  _boardRulesManager.TeleportSubUnits(_boardRulesManager.GetSubUnitUnit(subUnits[0]), subUnits, capital);
                  toPlay = true;
                }
              }
            }
          }
        }
        if (toPlay) {
          _assetHolder.audio.PlayOneShot(_assetHolder.SoundCombo6More, SaveManager.Instance.SoundVolume);
        }
      }
      break;
    case 8:
     // Does nothing if no BoardDualAudioPlayer exists. Otherwise the player is restarted for the
     // current civilization with the pair (0, 0).
     BoardDualAudioPlayer boardDualAudioPlayer = FindObjectOfType(typeof(BoardDualAudioPlayer)) as BoardDualAudioPlayer;
      if (boardDualAudioPlayer != null) {
        _assetHolder.audio.PlayOneShot(_assetHolder.SoundShipTokenDestruction, SaveManager.Instance.SoundVolume);
        boardDualAudioPlayer.StopPlaying();
        boardDualAudioPlayer.StartPlaying(_boardRulesManager.GetCurrentPlayer().Civilization, new KeyValuePair<int, int>(0, 0));
      }
      break;
    }
    // Cleared after every frame, so a command runs only once.
    _toPlayHax = 0;
  }
}
