/*
 * Draws an empty group half the screen's width and height, centred on the screen, and recomputes
 * its size on each draw call.
 */
using UnityEngine;

internal class NetworkStatusPopup : PRIRERENWindow {

	// Use this for initialization
	void Start () {
		allowDisplay();
	}
	
	public override void DrawPRIRERENWindow(){
		_width = Screen.width / 2;
		_height = Screen.height / 2;
		GUI.BeginGroup(new Rect((Screen.width - _width) / 2f, (Screen.height - _height) / 2f, _width, _height));
			doWindow(0);
		GUI.EndGroup();
    }
	
   	void doWindow(int id)
    {
		
    }
	
}
