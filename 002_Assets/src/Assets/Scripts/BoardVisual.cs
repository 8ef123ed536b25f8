/*
 * Draws the board's coloured region overlay into a render texture and turns mouse input on the
 * board into region clicks and camera drags. The alpha channel of SelectionTexture holds the
 * region IDs, so a click raycasts against the board collider, reads the hit UV and looks up the
 * region. Start, a fullscreen toggle and regaining focus each rebuild the overlay texture and
 * attach it to the material as _OverlayTex. LateUpdate redraws the overlay when it is dirty or
 * while pulsing regions exist: it clears the texture, draws the static regions, then draws the
 * pulsing ones last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PRIREREN;
using PRIREREN.Scenarii;

/// <summary>
/// Handles visual aspects of the ("earth") board and forwards interaction events.
/// <para>
///   Correspondence between location on the screen and location on the map :
/// </para>
/// <code>
///   screen [0,1]x[0,1] ->
///   [-0.5,0.5]x[-0.5,0.5] ->
///   [-5,5]x5,-5] -> (board local [x,?,z]) ->
///   rotation around the Y axis (board transform euler angle [0,?,0] ->
///   scaling (board transform [x,?,0] ->
///   map [0,2048/1024 or dynamic]x[0,1024]
/// </code>
/// </summary>
public class BoardVisual : VisualBase {

  #region Attributes and properties

  /// <summary>
  /// Each pixel's alpha times 255 is a region ID. The texture's width and height also set the
  /// map-point space used by the coordinate conversions and by drawRegion.
  /// </summary>
  public Texture2D SelectionTexture;

  /// <summary>
  /// Used to build _blendMaterial, which draws every region quad into the overlay.
  /// </summary>
  public Shader BlendingShader;
  /// <summary>
  /// Only the RGB part is used; the alpha is replaced each frame by the pulse intensity.
  /// </summary>
  public Color PulseColor;

  private Material _blendMaterial;
  private RenderTexture _overlayTexture;

  /// <summary>
  /// Persistent region colours, keyed by region ID. Changing them through Add/Remove/ClearOverlay
  /// marks the overlay dirty.
  /// </summary>
  private Dictionary<int, Color> _regionsToDraw = new Dictionary<int, Color>();
  /// <summary>
  /// Holds the scenario's own collection object, and it is compared by reference.
  /// </summary>
  private ICollection<int> _regionsToPulse;

  /// <summary>
  /// Starts true so that the first LateUpdate draws the overlay.
  /// </summary>
  private bool _overlayDirty = true;
  private bool _wasFullScreen;
  /// <summary>
  /// Set while coCreateOverlayTexture runs, so focus events cannot start a second copy.
  /// </summary>
  private bool _creatingOverlay;

  private bool _rmbDown;
  /// <summary>
  /// Board-space point grabbed when the right-mouse drag began.
  /// </summary>
  private Vector3 _rmbDownWorldPos;

  #endregion

  /// <summary>
  /// Raised only with a nonzero region ID.
  /// </summary>
  public event BoardVisualHandler RegionClicked;
  public delegate void BoardVisualHandler(int regionID);

  private void Start() {
    _wasFullScreen = Screen.fullScreen;
    // The material must exist before any drawRegion call in LateUpdate.
    _blendMaterial = new Material(BlendingShader);
    createOverlayTexture();
  }

  private void OnApplicationQuit() {
    // Detaches the overlay from the material on quit.
    renderer.material.SetTexture("_OverlayTex", null);
  }

  private void OnMouseDown() {
    if(!CanInteract) return;

    Collider selfCollider = GetComponent<Collider>();
    Ray mouseDownRay = Camera.main.ScreenPointToRay(Input.mousePosition);
    RaycastHit raycastHit = new RaycastHit();
    // Only this board's collider is tested. The hit's textureCoord is the UV passed to
    // GetRegionAt.
    if(!selfCollider.Raycast(mouseDownRay, out raycastHit, Mathf.Infinity)) {
      return;
    }

    int clickedRegionID = GetRegionAt(raycastHit.textureCoord.x, raycastHit.textureCoord.y);
    // ID 0 means the hit pixel has zero alpha or lies out of range, so no event is raised.
    if(clickedRegionID != 0 && RegionClicked != null) {
      RegionClicked(clickedRegionID);
    }
  }

  private void Update() {
    if(_wasFullScreen != Screen.fullScreen) {
      Logger.Log("Fullscreen status changed");
      _wasFullScreen = Screen.fullScreen;
      // The texture is rebuilt at once here, while focus changes go through the delayed coroutine.
      createOverlayTexture();
    }
  }

  private void OnApplicationFocus(bool focus) {
    Logger.Log("OnApplicationFocus " + focus);
    if(focus && !_creatingOverlay) {
      StartCoroutine(coCreateOverlayTexture());
    }
  }

  private IEnumerator coCreateOverlayTexture() {
    if(!_creatingOverlay) {
      Logger.Log("coCreateOverlayTexture");
      _creatingOverlay = true;

      // Waits for the end of five frames before rebuilding. The flag stays set until one more
      // frame end after the rebuild, so focus events in that window are ignored.
      yield return new WaitForEndOfFrame();
      yield return new WaitForEndOfFrame();
      yield return new WaitForEndOfFrame();
      yield return new WaitForEndOfFrame();
      yield return new WaitForEndOfFrame();

      createOverlayTexture();

      yield return new WaitForEndOfFrame();

      _creatingOverlay = false;
    }
  }

  private void createOverlayTexture() {
    Logger.Log("createOverlayTexture");
    Logger.Log("overlayTexture was " + _overlayTexture);
    // HACK ultra is missing higher resolution for shaders clean support
    // does not work so well for transparent detection
    if(_overlayTexture != null) {
      // The old texture is released and destroyed before being replaced.
      _overlayTexture.Release();
      Destroy(_overlayTexture);
    }
    // Square, with no depth buffer: 2048 pixels at Fantastic quality, 1024 otherwise.
    if(QualitySettings.currentLevel == QualityLevel.Fantastic) {
      _overlayTexture = new RenderTexture(2048, 2048, 0);
    }
    else {
      _overlayTexture = new RenderTexture(1024, 1024, 0);
    }
    Logger.Log("overlayTexture is " + _overlayTexture);
    _overlayTexture.format = RenderTextureFormat.ARGB32;
    _overlayTexture.isPowerOfTwo = true;
    _overlayTexture.filterMode = FilterMode.Bilinear;
    renderer.material.SetTexture("_OverlayTex", _overlayTexture);
    // The new texture starts empty, so marking it dirty makes the next LateUpdate redraw every
    // region.
    _overlayDirty = true;
  }

  private void clearOverlayTexture() {
    // Leaves RenderTexture.active pointing at the overlay and clears it to transparent.
    RenderTexture.active = _overlayTexture;
    GL.Clear(true, true, Color.clear);
  }

  private void LateUpdate() {
    // Releasing the button ends the drag and restores the normal cursor.
    if(!Input.GetMouseButton(1) && _rmbDown) {
      _rmbDown = false;
      ((CustomCursor)FindObjectOfType(typeof(CustomCursor))).SetIndex(CustomCursor.CursorType.Normal);
    }
    if(CanInteract) {
      if(Input.GetMouseButton(1)) {
        Collider selfCollider = GetComponent<Collider>();
        Ray mouseDownRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit raycastHit = new RaycastHit();
        if(selfCollider.Raycast(mouseDownRay, out raycastHit, Mathf.Infinity)) {
          // Hit UV goes to map point, then to board-local position.
          Vector3 RMBcursorWorldPos = Point2WorldCoordinates(Texture2PointCoordinates(raycastHit.textureCoord));

          // On the first frame of a drag, the grab point is stored and the grip cursor shown.
          if(!_rmbDown) {
            _rmbDown = true;
            _rmbDownWorldPos = RMBcursorWorldPos;
            ((CustomCursor)FindObjectOfType(typeof(CustomCursor))).SetIndex(CustomCursor.CursorType.Grip);
          }

          BoardCameraController CamController = (BoardCameraController)FindObjectOfType(typeof(BoardCameraController));

          Vector3 CamLookAt = CamController.RealLookAt;
          // Shifts the camera by the grab point minus the current cursor point, so the grabbed
          // spot follows the cursor. Example: grab at x=2 and cursor now at x=3 moves the look-at
          // by -1 in x.
          Vector3 AdvancedLookAt = CamLookAt + (_rmbDownWorldPos - RMBcursorWorldPos);

          CamController.FastLookAt(AdvancedLookAt);

          // If the controller did not land exactly on the target, the drag resets, and the next
          // frame with the button held grabs anew at the cursor.
          if(CamController.RealLookAt != AdvancedLookAt) {
            _rmbDown = false;
          }
        }
      }
    }

    // Pulsing regions
    if(ScenariiManager.Instance.Scenario != null) {
      ICollection<int> regionsOfInterest = ScenariiManager.Instance.Scenario.GetRegionsOfInterest();
      
      // A new collection object counts as a change even when its contents are the same.
      if(regionsOfInterest != _regionsToPulse) {
        _regionsToPulse = regionsOfInterest;
        _overlayDirty = true;

        if(_regionsToPulse != null) {
          string colors = "Regions to pulse:";
          foreach(int regionID in _regionsToPulse) {
            colors += " " + regionID;
          }
          Debug.Log(colors);
        }
      }
    }

    // "static" regions
    if(_overlayDirty || (_regionsToPulse != null)) {
      clearOverlayTexture();
      foreach(KeyValuePair<int, Color> kvp in _regionsToDraw) {
        // Pulsing regions are skipped here so they are drawn only once, in the pulse colour.
        if((_regionsToPulse == null) || !_regionsToPulse.Contains(kvp.Key)) {
          drawRegion(kvp.Key, kvp.Value);
        }
      }
      _overlayDirty = false;

      // pulse with correct intensity
      if(_regionsToPulse != null) {
        foreach(int region in _regionsToPulse) {
          // Ranges from 0 (sin = -1) to 2/3 (sin = 1) with a period of 2π/5 ≈ 1.26 s. Every region
          // uses the same Time.time, so all pulse in phase.
          var Spulse = (1 + Mathf.Sin(Time.time * 5)) / 3;
          Color Cpulse = new Color(PulseColor.r, PulseColor.g, PulseColor.b, Spulse);
          drawRegion(region, Cpulse);
        }
      }
    }
  }

  public Vector3 Point2WorldCoordinates(MapInfo.Point2D p) {
    // Maps x from 0 to width onto -5 to +5 times scale.x, and y from 0 to height onto +5 to -5
    // times scale.z. The map centre lands at the origin, with world y at 0.
    return new Vector3((0.5f - p.x / SelectionTexture.width) * -10.0f * transform.localScale.x, 0.0f, (-0.5f + p.y / SelectionTexture.height) * -10.0f * transform.localScale.z);
  }

  public MapInfo.Point2D Texture2PointCoordinates(Vector2 v) {
    MapInfo.Point2D p = new MapInfo.Point2D();
    p.x = v.x * SelectionTexture.width;
    // V is flipped: UV v=0, the bottom, becomes map y = height, because map y grows downward.
    p.y = (1.0f - v.y) * SelectionTexture.height;
    return p;
  }

  public Vector3 GetAnchorWorldPosition<T>(int regionID) {
    // The generic T is passed on to MapInfo to choose which anchor to use.
    MapInfo.Point2D p = MapInfo.Instance.GetAnchor<T>(regionID);
    return Point2WorldCoordinates(p);
  }

  public int GetRegionAt(float x, float y) {
    // Return 0 if out of range
    if(x < 0 || x > 1 || y < 0 || y > 1)
      return 0;

    int texX = Mathf.FloorToInt(x * SelectionTexture.width);
    int texY = Mathf.FloorToInt(y * SelectionTexture.height);
    // Example: alpha 12/255 gives 12*255/255 = 12. This channel holds IDs from 0 to 255.
    return Mathf.RoundToInt(255 * SelectionTexture.GetPixel(texX, texY).a);
  }

  public void AddRegionToOverlay(int regionID, Color color) {
    Color existing = new Color();

    // Marks the overlay dirty only for a new region or a changed colour.
    if(_regionsToDraw.TryGetValue(regionID, out existing) == false || color != existing) {
      _regionsToDraw[regionID] = color;
      _overlayDirty = true;
    }
  }

  public void RemoveRegionFromOverlay(int regionID) {
    _regionsToDraw.Remove(regionID);
    _overlayDirty = true;
  }

  public void ClearOverlay() {
    // Redraws only if there was something to erase.
    _overlayDirty = (_regionsToDraw.Count != 0);
    _regionsToDraw.Clear();
  }

  private void drawRegion(int regionID, Color color) {
    // load texture from resources

    string regionname = MapInfo.Instance.GetTextureName(regionID);
    // The region texture is loaded by name through Resources on every draw.
    Texture tex = Resources.Load(regionname) as Texture;

    // set bez texture
    _blendMaterial.mainTexture = tex;

    // draw the area of the rendering texture by using a rect
    MapInfo.Rect2D rect = MapInfo.Instance.GetTextureRect(regionID);

    // NOTE selection textures are a bit "off" somehow
    // And most notably the Texture2D size does not correspond to board size => have to do crappy temporary solution
    MapInfo.Point2D ul = rect.topLeft;
    ul.x = ul.x;
    ul.y = ul.y;
    // Normalizes to 0..1 and flips y, because GL.LoadOrtho puts the origin at the bottom left.
    // Example: map y=0 becomes 1.
    ul.x /= SelectionTexture.width;
    ul.y /= SelectionTexture.height;
    ul.y = 1.0f - ul.y;


    MapInfo.Point2D lr = rect.bottomRight;
    // Before normalizing, the right edge moves one pixel further right and y moves one pixel
    // toward the top.
    lr.x += 1;
    lr.y -= 1;
    lr.x /= SelectionTexture.width;
    lr.y /= SelectionTexture.height;
    lr.y = 1.0f - lr.y;

    RenderTexture.active = _overlayTexture;

    // Binds the blend material for the quad drawn into the active overlay texture.
    _blendMaterial.SetPass(0);

    GL.PushMatrix();
    GL.LoadOrtho();

    // The whole region texture is stretched over its rect. GL.Color, set before the first vertex,
    // applies to all four vertices.
    GL.Begin(GL.QUADS);
    {
      // wrapmode --> edge is important
      float u0 = 0.0f, u1 = 1.0f;
      float v0 = 0.0f, v1 = 1.0f;
      GL.TexCoord2(u0, v1);
      GL.Color(color);
      GL.Vertex(new Vector3(ul.x, ul.y));

      GL.TexCoord2(u1, v1);
      GL.Vertex(new Vector3(lr.x, ul.y));

      GL.TexCoord2(u1, v0);
      GL.Vertex(new Vector3(lr.x, lr.y));

      GL.TexCoord2(u0, v0);
      GL.Vertex(new Vector3(ul.x, lr.y));
    }
    GL.End();

    GL.PopMatrix();
  }
}
