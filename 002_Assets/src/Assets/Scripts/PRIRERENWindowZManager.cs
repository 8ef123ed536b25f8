/*
 * Draws every registered window, in registration order, inside one full-screen IMGUI window that
 * is brought to the front on each GUI pass. Windows add and remove themselves from their own
 * OnEnable and OnDisable. Only the last window in the list is drawn with GUI enabled; the ones
 * beneath it are drawn but cannot react to input.
 */
using System.Collections.Generic;
using UnityEngine;

public class PRIRERENWindowZManager : MonoBehaviour
{
    private AssetHolder _assetHolder;
    /// <summary>
    /// List order is stacking order: the last element is the topmost window. Remove drops only the
    /// first matching entry.
    /// </summary>
    private List<PRIRERENWindow> _windowStack = new List<PRIRERENWindow>();

    private void Start()
    {
        _assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
    }

    private void OnGUI()
    {       
        // Nothing is drawn at all while no window is registered.
        if (_windowStack.Count > 0)
        {
            GUI.skin = _assetHolder.PRIRERENWindowZManagerSkin;
            // The same id is used for the window and for BringWindowToFront, so this window stays
            // above other IMGUI windows.
            GUI.Window(32767, new Rect(0, 0, Screen.width, Screen.height), windowsDisplay, string.Empty);
            GUI.BringWindowToFront(32767);
        }
    }


    private void windowsDisplay(int id)
    {   
        for (int i = 0; i < _windowStack.Count; i++)
        {
            if (_windowStack[i].DisplayStarted)
            {
                // For example, with A, B and C registered, A and B are drawn with GUI disabled and
                // C enabled, so clicks reach only C.
                if (i != _windowStack.Count - 1) // Deactivates components if it is not the most recent window
                {
                    GUI.color = new Color(1, 1, 1, 2);
                    GUI.enabled = false;
                }
                else
                {
                    GUI.color = new Color(1, 1, 1, 1);
                    GUI.enabled = true;
                }
                _windowStack[i].DrawPRIRERENWindow();
            }
            else
                Debug.Log("[PRIRERENWindowZManager] " + _windowStack[i].GetType().Name + " is currently not marked as can-be-displayed and won't appear unless its allowDisplay method is called after initialization");
        }
    }

    public void RegisterWindow(PRIRERENWindow windowToRegister)
    {
        _windowStack.Add(windowToRegister);
    }

    public void UnRegisterWindow(PRIRERENWindow windowToRegister)
    {
        _windowStack.Remove(windowToRegister);
    }

    public void FlushWindows()
    {
        // Clears the list without calling anything on the windows, which stay enabled.
        _windowStack.Clear();
    }
}
