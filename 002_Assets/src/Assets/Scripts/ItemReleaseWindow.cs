/*
 * Shows the items in a list one at a time, each for one second, beside a localized line saying
 * whether the player or the enemy used an item, and then removes itself. SetItemsToDisplay
 * supplies the item IDs and enables display. Start sizes and centres the window from the skin.
 * Update advances a timer whose whole-second value picks the item to draw, and destroys the
 * component once that value reaches the list's length.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ItemReleaseWindow : PRIRERENWindow
{
  //class variables
  List<int> _itemsToDisplay;
  bool _usedByEnnemy;
  float _timeElapsedSinceStartup;


  #region class_constructor
  public ItemReleaseWindow()
    : base()
  {
  }
  #endregion

  //MonoBehaviour funcs
  void Awake()
  {
    _playSoundAtStartup = false;
  }

  void Start()
  {
    _skin = _assetHolder.ItemReleaseWindowSkin;
    _height = _skin.window.normal.background.height;
    // Width keeps the background's aspect ratio at _height; because _height is the background
    // height, this works out to the background width.
    _width = _height * _skin.window.normal.background.width / _skin.window.normal.background.height;
    _top = (Screen.height - _height) / 2;
    _left = (Screen.width - _width) / 2;
  }

  public override void DrawPRIRERENWindow()
  {
    GUI.skin = _skin;

    GUI.BeginGroup(new Rect(_left, _top, _width, _height),_skin.window);
    itemReleaseWindowDisplay(0);
    GUI.EndGroup();
  }

  void itemReleaseWindowDisplay(int id)
  {
    int groupWidth = Convert.ToInt32(_width * 14f / 16f);
    int groupHeight = Convert.ToInt32(_height * 15f / 16f);

    GUI.BeginGroup(new Rect(_width / 16f, _height / 32f, groupWidth, groupHeight));

      int imageSize = groupHeight / 2;
      // The index is the floor of the elapsed seconds, so 0.0–0.99 s shows item 0 and 1.0–1.99 s
      // shows item 1.
      GUI.DrawTexture(new Rect(0, (groupHeight - imageSize) / 2, imageSize, imageSize),
                      Resources.Load("Items/" + _itemsToDisplay[Convert.ToInt32(Mathf.Floor(_timeElapsedSinceStartup))].ToString()) as Texture);

      // The text fills the width left after the picture plus a tenth of its size, right-aligned.
      int textWidth = groupWidth - imageSize * 11 / 10;
      GUI.Label(new Rect(groupWidth - textWidth, 0, textWidth, groupHeight), LocalizationManager.Instance.GetString(_usedByEnnemy ? LocalizationID.ENNEMY_USES_ITEM : LocalizationID.YOU_USE_ITEM), _skin.GetStyle("Label_UND"));


    GUI.EndGroup();
  }

  public void SetItemsToDisplay(List<int> itemsToDisplay, bool usedByEnnemy)
  {
    _itemsToDisplay = itemsToDisplay;
    _usedByEnnemy = usedByEnnemy;
    allowDisplay();
  }

  /// <summary>
  /// SetItemsToDisplay must run before the first Update, because the count check reads the list.
  /// </summary>
  void Update()
  {
    _timeElapsedSinceStartup += Time.deltaTime;
    // With three items, the component is destroyed once elapsed time reaches 3 s.
    if (Convert.ToInt32(Mathf.Floor(_timeElapsedSinceStartup)) >= _itemsToDisplay.Count)
    {
      Destroy(this);
    }
  }
}
