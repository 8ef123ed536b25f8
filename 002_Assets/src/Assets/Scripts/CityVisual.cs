using UnityEngine;
using PRIREREN;

/// <summary>
/// Provides visual representation and functionality for City readability objects.
/// </summary>
public class CityVisual : VisualBase {

  private PRIREREN.City _city;
  public PRIREREN.City City {
    get { return _city; }
    set { _city = value; }
  }

  public event CitySelectedHandler Selected;
  public delegate void CitySelectedHandler(CityVisual visual);

  private void Awake() {
    InteractionEnabled = true;
  }

  private void OnMouseDown() {
    // Fires only while interaction is allowed and a handler exists; invoking an empty event would
    // throw.
    if(CanInteract && (Selected != null)) {
      Selected(this);
    }
  }
}
