using UnityEngine;

/** Base class for puzzle interaction managers
 * 
 * Provides basic access to puzzle grid visual
 */

public abstract class PuzzleInteractionManager : MonoBehaviour
{
	//=================
	// Attributes
	//=================
	
	/// <summary>
	/// Background texture for the puzzle
	/// </summary>
    public Texture BackgroundTexture;
	
	/// <summary>
	/// Backing field for the cached _gridVisual lookup.
	/// </summary>
	private GridVisual __gridVisual;
	
	//======================
	// Accessors / Mutators
	//======================
	
	/// <summary>
	/// Enables or disables puzzle player interaction.
	/// </summary>
	/// <param name="interactionEnabled">Interaction enabled flag.</param>
	public void EnableInteraction(bool interactionEnabled)
	{
		// This does nothing when the scene has no GridVisual.
		if(_gridVisual != null)
		{
			_gridVisual.InteractionEnabled = interactionEnabled;
		}
	}
	
	/// <summary>
	/// Gets the GridVisual component of the current scene.
	/// </summary>
	/// <value>The GridVisual, first in scene node.</value>
	protected GridVisual _gridVisual
	{
		get
		{
			// The scene search is cached. Unity's null check is also true for a destroyed object,
			// so a destroyed GridVisual triggers a new search.
			if(__gridVisual == null)
			{
				__gridVisual = FindObjectOfType(typeof(GridVisual)) as GridVisual;
			}
			return __gridVisual;
		}
	}
}
