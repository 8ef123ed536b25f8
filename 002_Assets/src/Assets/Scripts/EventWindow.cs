/*
 * Draws, for an event window, a row of clickable unit portraits taken from the current strategic
 * event, with a clickable item icon under each portrait for units that carry an item. Clicking a
 * portrait raises EventWindowSubUnitClicked with a region ID. That ID is read straight from the
 * event's sub-unit/region pairs, or for item carriers looked up through the board rules manager
 * from the sub-unit's unit. Clicking an item adds an ItemDescriptionWindow component to the same
 * game object. drawInfosRect places each group by arithmetic inside a given rectangle, while
 * drawInfosRect2 lets GUILayout flow them in a centred horizontal row. Both read _currentEvent, so
 * it has to be set before either runs.
 */
using PRIREREN;
using PRIREREN.Items;

using UnityEngine;

public abstract class EventWindow : PRIRERENWindow
{
    public delegate void EventWindowSubUnitClickedHandler(int regionID);

    /// <summary>
    /// Raised from both drawing methods, with the region of the unit whose portrait was clicked.
    /// </summary>
    public event EventWindowSubUnitClickedHandler EventWindowSubUnitClicked;

    /// <summary>
    /// Supplies SubUnitAtRegion, which pairs sub-units with region IDs, and PersonnageItemList,
    /// which pairs sub-units with the items they carry.
    /// </summary>
    protected PRIREREN.StrategicEvent _currentEvent;
    protected PRIREREN.PuzzleRuleManager _ruleManager;
 
    #region GUI

    protected void drawInfosRect(Rect canvas)
    {
        if (_currentEvent.SubUnitAtRegion.Count > 0)
        {
            int itCount = 0;
            // Portraits take two thirds of the canvas height and are centred vertically; for a
            // height of 90 the portrait is 60 px with a 15 px top offset.
            int portraitSize = System.Convert.ToInt32(canvas.height * 2f / 3f);

            foreach (var unitRegion in _currentEvent.SubUnitAtRegion)
            {
                // Each portrait is centred on one of Count evenly spaced points; for a width of
                // 400 with 3 units the points are 100, 200 and 300, so 60 px portraits start at
                // 70, 170 and 270.
                GUI.BeginGroup(new Rect(canvas.width / (_currentEvent.SubUnitAtRegion.Count + 1) * (itCount + 1) - portraitSize / 2, 0f, portraitSize, canvas.height));
                //portrait
                Rect unitPanel = new Rect(0, (canvas.height - portraitSize) / 2f, portraitSize, portraitSize);
                // The texture is chosen by the sub-unit's civilization folder and its runtime type
                // name.
                string path = "SubUnits/Portraits_thumbs/" + unitRegion.Key.Civilization + "/" + unitRegion.Key.GetType().Name;
                GUI.DrawTexture(unitPanel, Resources.Load(path) as Texture);

                // An invisible button over the same rectangle makes the drawn portrait clickable
                // without hiding it.
                if (GUI.Button(unitPanel, string.Empty, _skin.GetStyle("InvisibleButton")))
                {
                    EventWindowSubUnitClicked.Invoke(unitRegion.Value);
                }
                GUI.EndGroup();

                itCount++;
            }
        }

        if (_currentEvent.PersonnageItemList.Count > 0)
        {
            int itCount = 0;
            // Two squares share the height, portrait at the top and item at the bottom; for a
            // height of 110, 550 / 11 gives 50 px squares at 0 and 60, leaving a 10 px gap.
            int portraitSize = System.Convert.ToInt32(canvas.height * 5f) / 11;

            foreach (var unitItem in _currentEvent.PersonnageItemList)
            {
                GUI.BeginGroup(new Rect(canvas.width / (_currentEvent.PersonnageItemList.Count + 1) * (itCount + 1) - portraitSize / 2, 0f, portraitSize, canvas.height));
                //portrait
                Rect unitPanel = new Rect(0, 0, portraitSize, portraitSize);
                string path = "SubUnits/Portraits_thumbs/" + unitItem.Key.Civilization + "/" + unitItem.Key.GetType().Name;
                GUI.DrawTexture(unitPanel, Resources.Load(path) as Texture);
                if (GUI.Button(unitPanel, string.Empty, _skin.GetStyle("InvisibleButton")))
                {
                    // The region comes from two lookups: the sub-unit's owning unit, then that
                    // unit's region.
                    EventWindowSubUnitClicked.Invoke(_boardRulesManager.GetRegionForUnit(_boardRulesManager.GetSubUnitUnit(unitItem.Key)));
                }
                //item
                Rect itemPanel = new Rect(0, canvas.height - portraitSize, portraitSize, portraitSize);
                GUI.DrawTexture(itemPanel, Resources.Load("items/" + unitItem.Value.ItemID.ToString()) as Texture);

                if (GUI.Button(itemPanel, string.Empty, _skin.GetStyle("InvisibleButton")))
                {
                    // Each click adds a new description window component showing this item.
                    ItemDescriptionWindow w = gameObject.AddComponent<ItemDescriptionWindow>();
                    w.SetItemToDisplay(unitItem.Value);
                }
                GUI.EndGroup();

                itCount++;
            }
        }
    }
    
    protected void drawInfosRect2()
    {
        GUILayout.BeginHorizontal();
        GUILayout.FlexibleSpace();
        foreach (var unitRegion in _currentEvent.SubUnitAtRegion)
        {
            Texture portrait = Resources.Load("SubUnits/Portraits_thumbs/" + unitRegion.Key.Civilization + "/" + unitRegion.Key.GetType().Name
            ) as Texture;
            // The button takes the texture's own pixel size, so the row width follows the image
            // assets.
            var w = portrait.width;
            var h = portrait.height;
            if (GUILayout.Button(portrait, _skin.GetStyle("InvisibleButton"), GUILayout.Width(w), GUILayout.Height(h)))
            {
                EventWindowSubUnitClicked.Invoke(unitRegion.Value);
            }
        }

        foreach (var unitItem in _currentEvent.PersonnageItemList)
        {
            // Each item carrier gets a column with its portrait above its item.
            GUILayout.BeginVertical();
            Texture portrait = Resources.Load("SubUnits/Portraits_thumbs/" + unitItem.Key.Civilization + "/" + unitItem.Key.GetType().Name
            ) as Texture;
            var w = portrait.width;
            var h = portrait.height;

            if (GUILayout.Button(portrait, _skin.GetStyle("InvisibleButton"), GUILayout.Width(w), GUILayout.Height(h)))
            {
                EventWindowSubUnitClicked.Invoke(_boardRulesManager.GetRegionForUnit(_boardRulesManager.GetSubUnitUnit(unitItem.Key)));
            }


            Texture itemTexture = Resources.Load("items/" + unitItem.Value.ItemID.ToString()) as Texture;
            // The item button reuses the portrait's width and height, so both icons in a column
            // are the same size.
            if (GUILayout.Button(itemTexture, _skin.GetStyle("InvisibleButton"), GUILayout.Width(w), GUILayout.Height(h)))
            {
                ItemDescriptionWindow itemWindow = this.gameObject.AddComponent<ItemDescriptionWindow>();
                itemWindow.SetItemToDisplay(unitItem.Value);
            }
            GUILayout.EndVertical();
        }
        // The flexible spaces on both sides keep the whole row centred.
        GUILayout.FlexibleSpace();
        GUILayout.EndHorizontal();
    }
    
    #endregion
}
