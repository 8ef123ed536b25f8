using UnityEngine;

public class VisualBase : MonoBehaviour
{

    /// <summary>
    /// Off by default, so nothing responds to clicks until this is enabled.
    /// </summary>
    private bool _interactionEnabled = false;

    /// <summary>
    /// Set to true if the interaction is enabled with the unit for user 
    /// (if this unit is currently possessed by the player or not)
    /// </summary>
    public bool InteractionEnabled
    {
        // Write-only; read the state through CanInteract.
        set
        {
            _interactionEnabled = value;
        }
    }

    /// <summary>
    /// Gets true if the unit interaction is allowed
    /// </summary>
    public bool CanInteract
    {
        get
        {
            return _interactionEnabled;;
        }
    }
}
