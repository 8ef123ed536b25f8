/*
 * Stretches the attached GUITexture once to full screen height, keeping its aspect ratio and
 * centring it horizontally.
 */
using UnityEngine;

public class BackgroundImage : MonoBehaviour 
{
	// Use this for initialization
	void Start()
	{
		if(guiTexture != null)
		{
			Texture background = guiTexture.texture;
			if(background != null)
			{
				// A 1024x512 image on a 1280x720 screen gives width 1440 and inset x −80,
				// overflowing equally on both sides.
				int wantedWidth = background.width * Screen.height / background.height;
				guiTexture.pixelInset = new Rect((Screen.width - wantedWidth)/2, 0, wantedWidth, Screen.height);
			}
		}
	}
}
