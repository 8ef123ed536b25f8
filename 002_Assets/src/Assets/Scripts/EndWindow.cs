using System;
using PRIREREN;
using UnityEngine;

/// <summary>
/// Common frame for the end windows. Subclasses pick the victory or defeat picture in
/// initializeWindow and draw their texts through DrawSubset.
/// </summary>
public abstract class EndWindow : PRIRERENWindow
{
    #region Attributes
    
    /// <summary>
    /// Defaults to false, so the defeat picture is shown unless initializeWindow sets otherwise.
    /// </summary>
    private bool _useVictorySkin;

    #endregion

    #region Abstract Methods

    /// <summary>
    /// Dessine le contenu propre à la fenêtre fille dans la zone donnée.
    /// </summary>
    protected abstract void DrawSubset(Rect usableRect);

    #endregion

    #region Initializing Methods

    /// <summary>
    /// Effectue l'initialisation spécifique à chaque objet.
    /// </summary>
    protected abstract void initializeWindow();

    #endregion

    #region Constructor

    protected EndWindow() : base() { }

    #endregion

    #region Unity CallBacks

    void Start()
    {
        _skin = _assetHolder.EndWindowSkin;
        _width =  _skin.window.normal.background.width;
        _height =  _skin.window.normal.background.height;
        _top = (Screen.height - _height) / 2;
        _left = (Screen.width - _width) / 2;
        // Runs after the size and position are known and before display is allowed, so subclasses
        // can rely on them.
        initializeWindow();
        allowDisplay();
    }

    public override void DrawPRIRERENWindow()
    {
        GUI.skin = _skin;
        GUI.BeginGroup(new Rect(_left, _top, _width, _height), _skin.window);

        EndWindowDisplay(0);

        GUI.EndGroup();
    }

    /// <summary>
    /// Méthode commune aux fenetre de fin (Défaite, Civilization détruite, Victoire).
    /// Chargée d'afficher une image de fond (Gagné ou perdu).
    /// Appel la méthode fille de la classe de manière a ce que chaque fenêtre puisse s'afficher indépendamment.
    /// </summary>
    private void EndWindowDisplay(int id)
    {
        //Calcul des proportions du Groupe
        int groupwidth = Convert.ToInt32(_width * 29f / 32);
        int groupheight = Convert.ToInt32(_height * 23f / 32);

        // The group is offset 1/32 from the left and 4/32 from the top, and spans 29/32 by 23/32
        // of the window.
        GUI.BeginGroup(new Rect(_width / 32f, _height * 4f / 32f, groupwidth, groupheight));

        Texture endWindowTexture = _useVictorySkin ? _assetHolder.EndWindowVictoryTex : _assetHolder.EndWindowDefeatTex;

        //calcul des proportions de la boite d'affichage pour l'image
        int endWindowTextureHeight = groupheight;
        // The picture fills the group height and keeps its aspect: a 400x300 texture in a 230-high
        // group is drawn 306 wide.
        int endWindowWidth = endWindowTextureHeight * endWindowTexture.width / endWindowTexture.height;
        GUI.DrawTexture(new Rect(0, 0, endWindowWidth, endWindowTextureHeight), endWindowTexture);

        //Calcul des proportions de la boite pour les textes
        int subGroupwidth = groupwidth * 13 / 32;
        int subGroupheight = groupheight;

        // The text box is right-aligned and 13/32 of the group wide, so it can overlap the right
        // part of the picture.
        GUI.BeginGroup(new Rect(groupwidth - subGroupwidth, 0, subGroupwidth, subGroupheight));
        //Appel de la méthode de la classe fille. Ajustement des positions pour correspondre au skin.
        DrawSubset(new Rect(0, 0, subGroupwidth, subGroupheight));
        GUI.EndGroup();
        GUI.EndGroup();

        // The close button sits at fixed pixel offsets from the bottom-right corner, whatever the
        // skin size.
        if (GUI.Button(new Rect(_width -85, _height - 65, 65, 55), string.Empty))
        {
            closeWindow();
        }
    }

    #endregion

    #region Protected Methods

    protected void setSkinToDisplay(bool useVictorySkin)
    {
        _useVictorySkin = useVictorySkin;
    }

    #endregion
}
