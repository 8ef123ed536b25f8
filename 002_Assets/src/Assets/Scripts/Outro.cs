/*
 * Ends the game from a Start coroutine, finally quitting the application and opening a web page.
 * When the flag is set, it first shows a localized outro image and waits for a full release, press
 * and release of input. It then fades the camera background from white to black.
 */
using UnityEngine;
using System.Collections;

public class Outro : MonoBehaviour
{
	IEnumerator Start()
	{
		bool demoVersion = false;
		if(demoVersion)
		{
			GameObject go = new GameObject();
			go.transform.localScale = Vector3.zero;
			GUITexture gt = go.AddComponent<GUITexture>();
			
			Texture texture = Resources.Load("Locales/" + PRIREREN.SaveManager.Instance.LocaleID + "/outro") as Texture;
			// The image is capped at screen height and keeps its aspect ratio, e.g. 1024 by 768 on
			// a 600 screen becomes 800 by 600.
			float h = Mathf.Min(Screen.height, texture.height);
			float w = h * texture.width / texture.height;
			gt.texture = texture;
			gt.pixelInset = new Rect((Screen.width - w) / 2, (Screen.height - h) / 2, w, h);

			// Input still held from before must be released before a new press counts.
			while(Input.anyKey || Input.GetMouseButton(0))
			yield return new WaitForEndOfFrame();
			while(!Input.anyKey || !Input.GetMouseButton(0))
			yield return new WaitForEndOfFrame();
			while(Input.anyKey || Input.GetMouseButton(0))
			yield return new WaitForEndOfFrame();
			
			Destroy(go);

			float duration = 0.4f;
			float k = 0;
			// k rises by deltaTime / 0.4, so the fade lasts about 0.4 seconds, about 24 frames at
			// 60 fps.
			while(k < 1)
			{
				Camera.main.backgroundColor = Color.Lerp(Color.white, Color.black, k);
				yield return new WaitForEndOfFrame();
				k = Mathf.Min(1f, k + Time.deltaTime / duration);
			}
			yield return new WaitForEndOfFrame();
		}
		Application.Quit();
		Application.OpenURL("http://www.game-homepage.example");
	}
}
