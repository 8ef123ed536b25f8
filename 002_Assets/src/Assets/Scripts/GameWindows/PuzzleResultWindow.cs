using UnityEngine;

/// <summary>
/// Base class for result windows for the puzzle mode (win or loss).
/// </summary>
public abstract class PuzzleResultWindow : PRIRERENWindow
{
	#region Fields

	protected bool _disableInterfaceUnderItemWindow = false;

	#endregion

	private void Start()
	{
		// The subclass sets up the window before display is allowed.
		initializeWindow();
		base.allowDisplay();
	}

	public override void DrawPRIRERENWindow()
	{
		GUI.skin = _skin;
		// The skin's window style draws the background; the subclass sets the position and size.
		GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);

		puzzleResultWindowDisplay(0);

		GUI.EndGroup();
	}

    protected void onItemDescriptionWindowClosed()
    {
        _disableInterfaceUnderItemWindow = false;
    }

	/* ABSTRACT METHODS */

	protected abstract void puzzleResultWindowDisplay(int id);
	protected abstract void initializeWindow();
}
