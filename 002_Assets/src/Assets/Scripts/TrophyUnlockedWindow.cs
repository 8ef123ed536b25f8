/*
 * Queues unlocked trophy ids and shows them one at a time, three seconds each, adding 3000 score
 * when each trophy comes up. The window destroys itself when the queue empties. The first
 * DisplayTrophy call sets a fixed 400x256 centred layout and starts the coroutine; later calls
 * only append to the queue. Drawing happens only while the coroutine's effect object exists.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

internal class TrophyUnlockedWindow : PRIRERENWindow
{
    private GameObject _effectRoot;
    /// <summary>
    /// The head of the list is the trophy currently shown; it is removed once its three seconds are
    /// over.
    /// </summary>
    private IList<int> _trophiesToDisplay = new List<int>();

    // layout
    public float _titleHeight = 0.193f;
    /// <summary>
    /// Like the other layout fields, this is a fraction of the window height.
    /// </summary>
    public float _trophyScale = 0.62f;
    public float _trophyHeight = 0.7f;
    public float _trophyRight = 0.1f;

    public void DisplayTrophy(int id)
    {
        _trophiesToDisplay.Add(id);
        // A null _skin marks the first call, so the layout is set and the coroutine started only
        // once.
        if (_skin == null)
        {
            _skin = _assetHolder.TrophyUnlockedWindowSkin;
            _width = 400;
            _height = 256;
            _top = (Screen.height - _height) / 2;
            _left = (Screen.width - _width) / 2;
            StartCoroutine(coDisplayTrophies());
        }
        allowDisplay();
    }

    // effect coroutine:
    private IEnumerator coFade(Color from, Color to, float duration)
    {
        _effectRoot.guiTexture.color = from;
        // The time is normalised by duration and capped at 1, so the last frame lands exactly on
        // the target colour. A 0.5s fade at 60 frames per second takes about 30 frames.
        for (float time = 0f; time < 1f;)
        {
            yield return new WaitForEndOfFrame();
            time = Mathf.Min(time + Time.deltaTime / duration, 1f);
            _effectRoot.guiTexture.color = Color.Lerp(from, to, time);
        }
    }

    // action coroutine:
    private IEnumerator coDisplayTrophies()
    {
        _effectRoot = new GameObject("EffectRoot");
        // Ids appended during a wait are shown as well, because the loop rechecks the count.
        while (_trophiesToDisplay.Count != 0)
        {
            // The score is added when a trophy starts showing, and skipped when there is no rules
            // manager.
            if (GameSingleton.Instance.BoardRulesManager != null)
                GameSingleton.Instance.BoardRulesManager.AddScore(3000);
            yield return new WaitForSeconds(3f);
            _trophiesToDisplay.RemoveAt(0);
        }
        Destroy(_effectRoot);
        // Destroying the component triggers the base OnDisable, which unregisters the window and
        // re-allows play.
        Destroy(this);
    }

    public override void DrawPRIRERENWindow()
    {
        // _effectRoot exists only from the coroutine's start to its end, so nothing is drawn
        // outside that span.
        if (_effectRoot != null)
        {
            GUI.skin = _skin;
            GUILayout.BeginArea(new Rect(_left, _top, _width, _height), _skin.window);
            windowDisplay(0);
            GUILayout.EndArea();
        }
    }

    private void windowDisplay(int windowId)
    {
        if (_trophiesToDisplay.Count > 0)
        {
            int trophy = _trophiesToDisplay[0];

            // The texture path is built from the numeric id, so trophy 4 loads "Trophies/Trophy4".
            Texture texture = Resources.Load("Trophies/Trophy" + trophy) as Texture;
            GUILayout.BeginVertical();

            GUILayout.BeginHorizontal(GUILayout.Height(_height * _titleHeight));
            GUILayout.FlexibleSpace();
            GUILayout.Label(LocalizationManager.Instance.GetString(LocalizationID.GUI_TROPHIES_CONGRATS), _skin.GetStyle("Title"));
            GUILayout.FlexibleSpace();
            GUILayout.EndHorizontal();

            GUILayout.BeginHorizontal(GUILayout.Height(_height * _trophyHeight));
            GUILayout.FlexibleSpace();

            float height = _height * _trophyScale;
            // For example, a 256-high window gives a height of 158.72, and a square texture then
            // gets the same width.
            float width = getWidthRatio(texture, height);
            GUILayout.Label(texture, GUILayout.Width(width), GUILayout.Height(height));

            GUILayout.FlexibleSpace();

            // The text column is as wide as the trophy image plus a right margin of 0.1 of the
            // window height.
            GUILayout.BeginVertical(GUILayout.Width(width + _height * _trophyRight));
            GUILayout.FlexibleSpace();

            GUILayout.Label(LocalizationManager.Instance.GetString("Trophy/" + trophy + "/Name"), _skin.GetStyle("Name"));
            GUILayout.FlexibleSpace();
            GUILayout.Label(LocalizationManager.Instance.GetString("Trophy/" + trophy + "/Description"), _skin.GetStyle("Description"));

            // The two flexible spaces below the description push the text block upward.
            GUILayout.FlexibleSpace();
            GUILayout.FlexibleSpace();

            GUILayout.EndVertical();

            GUILayout.FlexibleSpace();

            GUILayout.EndHorizontal();

            GUILayout.EndVertical();
        }
    }

    private float getWidthRatio(Texture texture, float height)
    {
        return height * texture.width / texture.height;
    }
}
