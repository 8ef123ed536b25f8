using System.Collections.Generic;
using PRIREREN;
using PRIREREN.Scenarii;
using UnityEngine;

/// <summary>
/// Base class of the graphical management of the game.
/// Some methods are left virtual for testing purposes, editors and engine call backs.
/// </summary>
public class GameManager : MonoBehaviour
{
	#region really virtual
	/// <summary>
	/// Sets if the user is allowed to modify the game state
	/// </summary>
	/// <param name='allow'>true if user can modify game state</param>
	public virtual void AllowPlay(bool allow)
	{
		
	}
	
	/// <summary>
	/// Callback invoked when a window has been opened
	/// </summary>
	/// <param name='windowType'>Type of the opened window</param>
	public virtual void WindowOpened(string windowType)
	{
		
	}
	#endregion
	
	#region concrete (but not completely virtual)
	/// <summary>
	/// To be called by a concrete manager, to be registered
	/// on any goal being accomplished in the game.
	/// </summary>
	/// <param name="texts">Texts to display in the window</param>
	protected void onGoalAccomplishmentNotified(List<Scenario.DialogDefinition> texts)
	{
        // A null list means there is nothing to show, and no window is created.
        if (texts != null)
        {
		    // A new DialogWindow component is added on every notification, so several goals give
		    // several windows on the same object.
		    DialogWindow window = gameObject.AddComponent<DialogWindow>();
		    window.SetTextsToDisplay(texts);
        }		
	}

    /// <summary>
    /// To be called by a concrete manager, to be registered
    /// on any trophy being unlocked by the player
    /// </summary>
    /// <param name="id">Trophy id</param>
    protected void onTrophyUnlocked(int id)
    {
        Debug.Log("Trophy unlocked: " + id);

        // Unlike dialogs, one trophy window is reused; a component is added only when the object
        // has none yet.
        TrophyUnlockedWindow window = 
            this.gameObject.GetComponent<TrophyUnlockedWindow>() ?? this.gameObject.AddComponent<TrophyUnlockedWindow>();
        window.DisplayTrophy(id);
    }
	#endregion
}
