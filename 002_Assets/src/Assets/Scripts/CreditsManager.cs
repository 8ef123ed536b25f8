/*
 * Scrolls a credits image upward over a translucent white backdrop and then closes the window.
 * Awake adds the image as a GUITexture. Start places the image just below the screen and adds a
 * child overlay backed by a 1x1 render texture. Update fades the overlay in, moves the image, and
 * on finish or click starts coQuit once. coQuit fades the overlay out, destroys both textures and
 * calls closeWindow.
 */
using UnityEngine;
using System.Collections;

public class CreditsManager : PRIRERENWindow
{
    /// <summary>
    /// The scroll speed is in pixels per second, because Update multiplies it by deltaTime.
    /// </summary>
    public float _scrollSpeed = 90.0f;
    private float _yPos;
    GameObject _go;
    GUITexture _guiTexture;
    float _t0;
    bool _fading;

    void Awake()
    {
        _assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
        _skin = _assetHolder.CreditsManagerSkin;

        _guiTexture = gameObject.AddComponent<GUITexture>();
        _guiTexture.texture = GetComponent<MenuIntroGameManager>().CreditsTexture;
        // With a zero scale, the GUITexture is sized and placed purely by its pixelInset in screen
        // pixels.
        transform.localScale = Vector3.zero;
    }

    // Use this for initialization
    void Start()
    {
        // pixelInset y is measured from the bottom of the screen, so starting at minus the texture
        // height places the image fully below view.
        _yPos = -_guiTexture.texture.height;
        allowDisplay();

        _go = new GameObject();
        _go.transform.parent = this.transform;
        GUITexture guiTexture = _go.AddComponent<GUITexture>();
        var renderTexture = new RenderTexture(1, 1, 0);
        renderTexture.Create();
        guiTexture.texture = renderTexture;
        // The overlay spans the full screen height in a column exactly as wide as the credits
        // image and centred like it.
        guiTexture.pixelInset = new Rect((Screen.width - _guiTexture.texture.width) / 2, 0, _guiTexture.texture.width, Screen.height);

        _t0 = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        // Over the first 0.5 s, the overlay is cleared to white with alpha rising from 0 to 0.6.
        float t = (Time.time - _t0) / 0.5f;
        if (t < 1.0f)
        {
            RenderTexture.active = (RenderTexture)_go.guiTexture.texture;
            GL.Clear(false, true, new Color(1f, 1f, 1f, t * 0.6f));
            RenderTexture.active = null;
        }

        _yPos += Time.deltaTime * _scrollSpeed;
        _guiTexture.pixelInset = new Rect((Screen.width - _guiTexture.texture.width) / 2, _yPos, _guiTexture.texture.width, _guiTexture.texture.height);
        // The _fading flag ensures coQuit starts only once. The exit happens when the bottom of
        // the image passes the top of the screen or on a left click.
        if (!_fading && (_yPos > Screen.height || Input.GetMouseButtonDown(0)))
        {
            _fading = true;
            StartCoroutine(coQuit());
        }
    }
    
    IEnumerator coQuit()
    {
        float t = 0;
        while (t < 1.0f)
        {
            yield return new WaitForEndOfFrame();
            RenderTexture.active = (RenderTexture)_go.guiTexture.texture;
            GL.Clear(false, true, new Color(1f, 1f, 1f, (1f - t) * 0.6f));
            RenderTexture.active = null;
            // The fade-out mirrors the fade-in: alpha goes from 0.6 to 0 over about 0.5 s, and Min
            // stops t exactly at 1 so the loop ends.
            t = Mathf.Min(1.0f, t + Time.deltaTime / 0.5f);
        }
        Destroy(_go);
        Destroy(_guiTexture);
        closeWindow();
        yield return 0;
    }

    #region implemented abstract members of PRIRERENWindow

    public override void DrawPRIRERENWindow()
    {
    }

    #endregion
}
