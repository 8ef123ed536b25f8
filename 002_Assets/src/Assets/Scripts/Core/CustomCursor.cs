using System;
using System.Collections;
using PRIREREN;
using UnityEngine;

/// <summary>
/// Basic cursor that change cursor depending on the game context
/// </summary>
public partial class CustomCursor : MonoBehaviour
{
    /// <summary>
    /// An array of cursor textures, in this order :
    /// 0 : Regular pointer
    /// 1 : No move
    /// </summary>
    public Texture[] Textures;

    private int HotSpotX = 35;
    private int HotSpotY = 6;
    private float Scale = 0.4f;
    private bool _hidden = false;
    private int _textureIndex = 0;
    private Material _loadingMaterial;

    /// <summary>
    /// Awake
    /// </summary>
    void Awake()
    {
        _loadingMaterial = new Material("Shader \"Basic\" { Properties { _MainTex(\"Base\",2D)=\"white\" {} } SubShader { Blend SrcAlpha OneMinusSrcAlpha Tags {\"Queue\" = \"Transparent\" }  Pass {   ZTest Always Cull Off ZWrite Off   SetTexture [_MainTex] { combine texture }  } }}");
        SetIndex(CursorType.Normal);
    }

    /// <summary>
    /// Sets the cursor index
    /// </summary>
    /// <param name="index">Index</param>
    public void SetIndex(int index)
    {
        _textureIndex = index;
        _loadingMaterial.mainTexture = Textures[_textureIndex];
    }

    /// <summary>
    /// Show the custom cursor
    /// </summary>
    public void Show()
    {
        _hidden = false;
    }

    /// <summary>
    /// Hides the custom cursor
    /// </summary>
    public void Hide()
    {
        _hidden = true;
    }

    /// <summary>
    /// OnPostRender
    /// </summary>
    IEnumerator OnPostRender()
    {
        Screen.showCursor = SaveManager.Instance.HardwareCursor && (!_hidden);
        if ((!_hidden) && (!SaveManager.Instance.HardwareCursor))
        {
            Screen.showCursor = false;

            yield return new WaitForEndOfFrame();

            if (_loadingMaterial != null)
            {
                _loadingMaterial.SetPass(0);

                GL.PushMatrix();
                GL.LoadPixelMatrix();

                GL.Begin(GL.QUADS);

                var x = Input.mousePosition.x - HotSpotX * Scale * (Screen.height / 768.0f);
                var y = Input.mousePosition.y + HotSpotY * Scale * (Screen.height / 768.0f);
                var width = Textures[_textureIndex].width * Scale * (Screen.height / 768.0f);
                var height = Textures[_textureIndex].height * Scale * (Screen.height / 768.0f);

                GL.TexCoord2(0, 0); GL.Vertex3(x, y - height, 0);
                GL.TexCoord2(0, 1); GL.Vertex3(x, y, 0);
                GL.TexCoord2(1, 1); GL.Vertex3(x + width, y, 0);
                GL.TexCoord2(1, 0); GL.Vertex3(x + width, y - height, 0);

                GL.End();
                GL.PopMatrix();
            }
        }
    }
    
    /// <summary>
    /// OnApplicationQuit
    /// </summary>
    void OnApplicationQuit()
    {
        bool debugUsed = false;
        #if DEBUG
        debugUsed = true;
        #endif

        if (debugUsed)
        {
            Application.CancelQuit();
            Application.LoadLevel("Outro");
        }
    }
}
