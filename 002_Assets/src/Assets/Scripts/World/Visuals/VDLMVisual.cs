using UnityEngine;

/// <summary>
///  Class used to interact with the VDLMs of the game
/// </summary>
public class VDLMVisual : VisualBase
{
	/// <summary>
	/// VDLM selection event handler that take a VDLMVisual as parameter
	/// </summary>
	public delegate void VDLMSelectedHandler(VDLMVisual visual);

    /// <summary>
    /// Event raised when a VDLM is selected
    /// </summary>
    public event VDLMSelectedHandler Selected;

    private PRIREREN.VDLM _vdlm;

    /// <summary>
    /// Get or set the VDLM associated to this VDLMVisual
    /// </summary>
    public PRIREREN.VDLM VDLM
    {
        get
        {
            return _vdlm;
        }
        set
        {
            _vdlm = value;
        }
    }

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        // VisualBase starts with interaction disabled, so a VDLM enables it as soon as it awakes.
        InteractionEnabled = true;
    }

	void OnMouseDown()
    {
        // Clicks are ignored while interaction is disabled or no handler is attached.
        if (CanInteract && Selected != null)
        {
            Selected(this);
        }
    }
}
