/*
 * Draws the board's top HUD bar: current money, owned regions out of 60, and either the current
 * CPU player's civilization name or the global score, plus a laurel button that opens the user
 * menu. Start requires a BoardGameManager on the same GameObject and takes the bar size from the
 * skin's wallpaper texture. OnGUI re-centres the bar horizontally on every pass.
 */
using UnityEngine;
using PRIREREN;

public class TopBar : MonoBehaviour
{
    #region Déclarations

    // Positionnement
    private float _top, _left, _width, _height;

    // Paramètres afférents
    private BoardRulesManager _boardRulesManager;
    [SerializeField]
    public float[] _buttonPos = { 1.1f, .83f };    // Position relative (/1) en x et y du bouton ouvrant le menu

    // tests d'état
    private BoardGameManager _boardGameManager;
    private UserMenuWindow _userMenuWindow;
    private AssetHolder _assetHolder;
    #endregion




    private void Start()
    {
        // GetComponent looks only on this GameObject, so the bar must share it with the
        // BoardGameManager.
        _boardGameManager = GetComponent<BoardGameManager>();
        _boardRulesManager = _boardGameManager.RulesManager;
		_assetHolder = FindObjectOfType(typeof(AssetHolder)) as AssetHolder;
        _width = _boardGameManager.TopBarSkin.GetStyle("Wallpaper").normal.background.width;
        _height = _boardGameManager.TopBarSkin.GetStyle("Wallpaper").normal.background.height;

        _top = 0;
    }

    private void OnGUI()
    {
        // IMGUI draws lower depth values on top, so other GUI with a depth below 5 covers the bar.
        GUI.depth = 5;
        // Placement de la fenêtre à chaque rafraichissement (en cas de resize de la fenêtre de l'appli, permet de s'adapter)
        _left = (Screen.width - _width) / 2;

        GUI.BeginGroup(new Rect(_left, _top, _width, _height));

        GUI.DrawTexture(new Rect(0, 0, _width, _height), _boardGameManager.TopBarSkin.GetStyle("Wallpaper").normal.background);

        // Positions are fractions of the bar size. For example, a 512-wide bar puts the money
        // label at 22/128*512 = 88px.
        GUI.Label(new Rect(((float)22 / 128) * _width, ((float)8 / 64) * _height, ((float)12 / 64) * _width, ((float)26 / 64) * _height), _boardRulesManager.GetCurrentPlayer().CurrentMoney.ToString(), _boardGameManager.TopBarSkin.GetStyle("Money_Font"));
        GUI.Label(new Rect(((float)45 / 64) * _width, ((float)8 / 64) * _height, ((float)12 / 64) * _width, ((float)26 / 64) * _height), _boardRulesManager.GetOwnedRegionsNumberForPlayer(_boardRulesManager.GetCurrentPlayer()) + "/60", _boardGameManager.TopBarSkin.GetStyle("territory_Font"));
        // A CPU-driven current player shows its localized civilization name; otherwise the global
        // score is shown.
        GUI.Label(new Rect(((float)83 / 256) * _width, ((float)10 / 64) * _height, ((float)57 / 128) * _width, ((float)26 / 64) * _height), _boardRulesManager.GetCurrentPlayer().CPUDriven ? LocalizationManager.Instance.GetString(_boardRulesManager.GetCurrentPlayer().Civilization + "/Name") : GameSingleton.Instance.Score.ToString(), _boardGameManager.TopBarSkin.GetStyle("Score_Font"));

        // The upper layer is drawn after the labels so that it overlays them.
        GUI.DrawTexture(new Rect(0, 0, _width, _height), _assetHolder.TopBarUpperLayer);

		Texture laureltexture = _boardGameManager.TopBarSkin.GetStyle("Laurier").normal.background;
        // For example, with a bar 512 wide and a 64-wide laurel, x = 448*0.5*1.1 = 246.4.
        if (GUI.Button(new Rect((_width - laureltexture.width) * 0.5f * _buttonPos[0], _buttonPos[1] * (_height - laureltexture.height), laureltexture.width, laureltexture.height), string.Empty, _boardGameManager.TopBarSkin.GetStyle("Laurier")))
        {
            // A menu opens only when none is tracked here and none exists on the board object. A
            // destroyed menu compares equal to null, so the laurel works again after the menu
            // closes.
            if (_userMenuWindow == null && _boardGameManager.GetComponents<UserMenuWindow>().Length == 0)
            {
                // Saving is allowed only when the board accepts actions; loading is always
                // allowed.
                bool allowPlay = _boardGameManager.PlayAuthorizations == BoardGameManager.Authorization.ACTION_ALLOWED;
                _userMenuWindow = gameObject.AddComponent<UserMenuWindow>();
                _userMenuWindow.SetSaveAuthorization(allowPlay, true);
            }
        }

        GUI.EndGroup();
    }
}
