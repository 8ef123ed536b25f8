using System;
using System.Collections.Generic;
using System.IO;
using PRIREREN;
using UnityEngine;

/// <summary>
/// Outils pour le travail sur les cartes.
/// </summary>
public class MapTools : MonoBehaviour {
	/// <summary>
	/// La visualisation du jeu.
	/// </summary>
	private BoardVisual _boardVisual;

	/// <summary>
	/// Le highlight du placement d'icone.
	/// </summary>
	private UnitVisual _anchorVisual;

	/// <summary>
	/// Indique si le numero de regions doit etre visible.
	/// </summary>
	private bool _showRegionID;

	/// <summary>
	/// Indique si le nom des regions doit etre visible.
	/// </summary>
	private bool _showRegionName;

	/// <summary>
	/// Le coefficient au pixel du centre des regions.
	/// </summary>
	private Dictionary<int, MapInfo.Point2D> _center = new Dictionary<int, MapInfo.Point2D>();

	/// <summary>
	/// Les offsets des icones.
	/// </summary>
	private Dictionary<int, Dictionary<Type, MapInfo.Point2D>> _pixelOffset = new Dictionary<int, Dictionary<Type, MapInfo.Point2D>>();

	/// <summary>
	/// L'identifiant du pays actif.
	/// </summary>
	private int _selectedRegion;

	/// <summary>
	/// Le type d'icone auquel on s'interesse.
	/// </summary>
	private Type _selectedType;

	/// <summary>
	/// Initializes the script.
	/// </summary>
	private void Awake() {
		// Always loads the French tables, whatever locale is saved. A missing resource throws
		// here.
		string staticText = ((TextAsset)Resources.Load("Locales/French/static")).text;
		string dynamicText = ((TextAsset)Resources.Load("Locales/French/dynamic")).text;

		// Change language to French
		LocalizationManager.Instance.ParseLocale(staticText, dynamicText);

		// Remember the board visual
		_boardVisual = FindObjectOfType(typeof(BoardVisual)) as BoardVisual;
		// Requires a BoardVisual in the scene.
		_boardVisual.InteractionEnabled = true;
	}

	/// <summary>
	/// Starts the script after its activation.
	/// </summary>
	private void Start() {
		MapInfo.Instance.LoadTextureCSV(((TextAsset)Resources.Load("regions")).text);
		
		// Remember history's data
		for (int region = 1; region <= MapInfo.Instance.RegionCount; region++) {
			// Centres come from the Unit anchors before anchors.txt replaces them. Regions run
			// from 1 to RegionCount; 0 means none is selected.
			_center[region] = MapInfo.Instance.GetAnchor<Unit>(region);

			_pixelOffset[region] = new Dictionary<Type, MapInfo.Point2D>();
			foreach (Type anchorType in MapInfo.Instance.AnchorTypes) {
				if (MapInfo.Instance.HasAnchorForType(anchorType, region)) {
					_pixelOffset[region][anchorType] = MapInfo.Instance.GetAnchorForType(anchorType, region);
				}
			}
		}

		Type[] array = new Type[MapInfo.Instance.AnchorTypes.Count];
		MapInfo.Instance.AnchorTypes.CopyTo(array, 0);
		// Defaults to the first anchor type in enumeration order, so at least one type must exist.
		_selectedType = array[0];

		// Icons positions
		try {
			// A relative path, so a file in the working directory overrides the bundled resource.
			// Only FileNotFoundException falls back.
			using (TextReader reader = new StreamReader("anchors.txt")) {
				MapInfo.Instance.LoadAnchorCSV(reader.ReadToEnd());
			}
		} catch (FileNotFoundException) {
			MapInfo.Instance.LoadAnchorCSV(((TextAsset)Resources.Load("anchors")).text);
		}
		
		// Remember new data
		for (int region = 1; region <= MapInfo.Instance.RegionCount; region++) {
			foreach (Type anchorType in MapInfo.Instance.AnchorTypes) {
				if (MapInfo.Instance.HasAnchorForType(anchorType, region)) {
					MapInfo.Point2D virginOffset = MapInfo.Instance.GetAnchorForType(anchorType, region);
					// Stored relative to the centre. A centre of (400,300) and an anchor at
					// (410,290) give (10,-10).
					virginOffset.x -= _center[region].x;
					virginOffset.y -= _center[region].y;
					_pixelOffset[region][anchorType] = virginOffset;
				}
			}
		}

		// Regions informations
		MapInfo.Instance.LoadInfoCSV(((TextAsset)Resources.Load("territoires")).text);

		// Add toolset
		_boardVisual.RegionClicked += OnRegionClicked;

		GameObject anchorGO = GameObject.CreatePrimitive(PrimitiveType.Cube);
		anchorGO.transform.localScale = Vector3.one * 0.3f;
		_anchorVisual = anchorGO.AddComponent<UnitVisual>();
		_anchorVisual.InteractionEnabled = true;
		_anchorVisual.Dropped += onDropped;
		_anchorVisual.gameObject.active = false;
	}

	/// <summary>
	/// Updates changed anchors infrastructure.
	/// </summary>
	/// <returns><c>true</c>, si le panel peut etre détruit, <c>false</c> sinon.</returns>
	/// <param name="sender">L'objet à l'origine de l'évènement.</param>
	/// <param name="hasHit">Si définie à <c>true</c>, <paramref name="uv"/> est valide, sinon elle
	/// est égale à (-1, -1).</param>
	/// <param name="uv">La position normalisée du curseur dans l'icone.</param>
	private bool onDropped(UnitVisual sender, bool hasHit, Vector2 uv) {
		if (hasHit) {
			// Needs a selected region; region 0 has no entry in either dictionary.
			MapInfo.Point2D point = _boardVisual.Texture2PointCoordinates(uv);
			point.x -= _center[_selectedRegion].x;
			point.y -= _center[_selectedRegion].y;
			_pixelOffset[_selectedRegion][_selectedType] = point;
			updateVisualPosition();
		}
		return true;
	}

	/// <summary>
	/// Displays an element per OnGUI event.
	/// </summary>
	private void OnGUI() {
		GUILayout.BeginVertical();
		GUILayout.BeginHorizontal();

		if (GUILayout.Button("Save")) {
			TextWriter writer;
			try {
				// Saves into Assets/Resources when that folder exists under the working directory,
				// otherwise into the working directory.
				writer = new StreamWriter(@"Assets/Resources/anchors.txt");
			} catch (DirectoryNotFoundException) {
				writer = new StreamWriter(@"anchors.txt");
			}

			foreach (KeyValuePair<int, Dictionary<Type, MapInfo.Point2D>> anchor in _pixelOffset) {
				int index = anchor.Key;
				string line = index.ToString();

				bool good = false;
				foreach (Type anchorType in MapInfo.Instance.AnchorTypes) {
					if (anchor.Value.ContainsKey(anchorType)) {
						MapInfo.Point2D pixelValue = anchor.Value[anchorType];
						// Row format: the region id, then tab x tab y per anchor type in
						// AnchorTypes order, or two empty fields. For example "12\t5\t-3\t\t".
						line += "\t" + Mathf.RoundToInt(pixelValue.x) + "\t" + Mathf.RoundToInt(pixelValue.y);
						// A region is written only if some offset is non-zero or it has a City
						// entry.
						if (pixelValue.x != 0 || pixelValue.y != 0 || anchorType == typeof(City)) {
							good = true;
						}
					} else {
						line += "\t\t";
					}
				}

				if (good) {
					writer.WriteLine(line);
				}
			}

			writer.Dispose();
		}

		_showRegionID = GUILayout.Toggle(_showRegionID, "Region ID");
		_showRegionName = GUILayout.Toggle(_showRegionName, "Region Name");

		foreach (Type anchorType in MapInfo.Instance.AnchorTypes) {
			// Toggles act as radio buttons. The selected one returns true on every OnGUI call, so
			// updateVisualPosition runs each time.
			if (GUILayout.Toggle(anchorType == _selectedType, anchorType.Name)) {
				_selectedType = anchorType;
				updateVisualPosition();
			}
		}

		if (_selectedRegion != 0) {
			if (GUILayout.Button("Reset")) {
				if (_pixelOffset[_selectedRegion].ContainsKey(_selectedType)) {
					_pixelOffset[_selectedRegion][_selectedType] = default(MapInfo.Point2D);
				}
			}

			// Unit anchors define the centres, so they cannot be added or removed.
			if (_selectedType != typeof(Unit)) {
				bool contain = _pixelOffset[_selectedRegion].ContainsKey(_selectedType);
				if (GUILayout.Button(contain ? "Remove" : "Add")) {
					if (contain) {
						_pixelOffset[_selectedRegion].Remove(_selectedType);
					} else {
						_pixelOffset[_selectedRegion][_selectedType] = default(MapInfo.Point2D);
					}

					updateVisualPosition();
				}
			}
		}

		GUILayout.EndHorizontal();
		if (_selectedRegion != 0) {
			GUILayout.Label(
				MapInfo.Instance.GetRegionName(_selectedRegion) + " " +
				MapInfo.Instance.GetRegionIncome(_selectedRegion) + " /tour"
			);
		}
		GUILayout.EndVertical();

		// Show identifying numbers on the map
		if (_showRegionID) {
			for (int region = 1; region <= MapInfo.Instance.RegionCount; region++) {
				MapInfo.Point2D point = _center[region];
				if (_showRegionName) {
					// When both labels show, the id moves up 10 and the name down 10 so they do
					// not overlap.
					point.y += 10f;
				}
				Vector3 vector = Camera.main.WorldToScreenPoint(_boardVisual.Point2WorldCoordinates(point));
				// GUI y counts from the top and screen y from the bottom, hence the flip. A white
				// copy offset by one pixel over black gives an outline.
				Rect rect = new Rect(vector.x - 6, Screen.height - vector.y - 10, 20f, 20f);
				GUI.skin.label.normal.textColor = Color.black;
				GUI.Label(rect, region.ToString());
				Rect rect2 = new Rect(rect.x - 1f, rect.y - 1f, rect.width, rect.height);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(rect2, region.ToString());
			}
		}

		// Show region names on the map
		if (_showRegionName) {
			for (int region = 1; region <= MapInfo.Instance.RegionCount; region++) {
				MapInfo.Point2D point = _center[region];
				if (_showRegionID) {
					point.y -= 10f;
				}
				Vector3 vector = Camera.main.WorldToScreenPoint(_boardVisual.Point2WorldCoordinates(point));
				Rect rect = new Rect(vector.x - 96f, Screen.height - vector.y - 10, 200f, 20f);
				// Changes the shared skin, so the alignment persists for later labels.
				GUI.skin.label.alignment = TextAnchor.MiddleCenter;
				GUI.skin.label.normal.textColor = Color.black;
				string name = LocalizationManager.Instance.GetString("Region/" + region + "/Name");
				GUI.Label(rect, name);
				Rect rect2 = new Rect(rect.x - 1f, rect.y - 1f, rect.width, rect.height);
				GUI.skin.label.normal.textColor = Color.white;
				GUI.Label(rect2, name);
			}
		}
	}

	/// <summary>
	/// Fires when the Board continent is clicked.
	/// </summary>
	/// <param name="regionID">L'identifiant du region cliquée.</param>
	private void OnRegionClicked(int regionID) {
		_selectedRegion = regionID;
		_boardVisual.ClearOverlay();
		_boardVisual.AddRegionToOverlay(regionID, new Color(1f, 0f, 0f, 0.3f));
		updateVisualPosition();
	}

	/// <summary>
	/// Updates the visual aid on the map displaying the current icon's position.
	/// </summary>
	private void updateVisualPosition() {
		if (_selectedRegion != 0) {
			// Hidden when the selected type has no anchor here; Unit always shows at the centre.
			_anchorVisual.gameObject.active = _selectedType == typeof(Unit) ||
				_pixelOffset[_selectedRegion].ContainsKey(_selectedType);
			MapInfo.Point2D activePoint = _center[_selectedRegion];
			if (_pixelOffset[_selectedRegion].ContainsKey(_selectedType)) {
				activePoint.x += _pixelOffset[_selectedRegion][_selectedType].x;
				activePoint.y += _pixelOffset[_selectedRegion][_selectedType].y;
			}

			_anchorVisual.transform.position = _boardVisual.Point2WorldCoordinates(activePoint);
		}
	}
}
