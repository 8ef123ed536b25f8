/*
 * Replaces the fonts of a GUISkin's custom styles with sizes suited to the current screen height.
 * Awake fills a two-level table that maps a screen size class and a four-character style-name
 * suffix to one of the fonts assigned in the inspector. NormalizeSkin then derives the size class
 * from Screen.height and swaps the font of each custom style whose name ends with a known suffix.
 * Awake must have run before NormalizeSkin is called, because the table starts empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class GeneralSkin : MonoBehaviour
{
    /// <summary>
    /// Size classes chosen by GetResolutionWithHeight through explicit thresholds; the enum's
    /// numeric values are not read anywhere in this class.
    /// </summary>
    private enum Resolution
    {
        Small = 700, 
        Medium = 850,
        Big = 851
    }

	/// <summary>
	/// Font slots assigned in the inspector; the _D suffixes registered in Awake use the same size
	/// numbers.
	/// </summary>
	public Font _dalek_70;
	public Font _dalek_68;
	public Font _dalek_56;
	public Font _dalek_48;
	public Font _dalek_44;
	public Font _dalek_36;
	public Font _dalek_32;
	public Font _dalek_28;
	public Font _dalek_24;
	public Font _dalek_20;
	public Font _dalek_18;
	public Font _dalek_16;
	public Font _dalek_15;
	public Font _dalek_14;
	public Font _dalek_13;
	public Font _dalek_10;
	public Font _comic_bd;
	public Font _comic;
    public Font _unit_description;
    public Font _unit_description_tiny;
    public Font _unit_description_small;
    public Font _unit_description_italique;
    public Font _unit_description_bold;
    public Font _unit_description_bold_tiny;
    public Font _unit_description_bold_small;

	/// <summary>
	/// Maps a size class to a table of style suffix to font; it is filled once in Awake.
	/// </summary>
	private Dictionary <Resolution, Dictionary <string, Font>> _map = new Dictionary<Resolution, Dictionary<string, Font>>(); 

    public GUISkin NormalizeSkin(GUISkin skin)
    {
        Resolution resolution = GetResolutionWithHeight(Screen.height);

        foreach(GUIStyle style in skin.customStyles)
        {
            // The last four characters of the style name form the lookup key, e.g. a style named
            // Title_D48 yields _D48; a name shorter than four characters is used whole.
            string subName = style.name.Substring(System.Math.Max(0, style.name.Length - 4));
			
			try
			{
					Dictionary<string, Font> innerMap;
	
					if (!_map.TryGetValue(resolution, out innerMap))
					{}
					// A suffix missing from the table throws KeyNotFoundException, which is
					// caught, so that style keeps its current font.
					style.font = innerMap[subName];
			}
			catch (KeyNotFoundException e)
			{}
        }
        // The same skin object is returned, with its styles changed in place.
        return skin;
    }

    private Resolution GetResolutionWithHeight(int height)
    {
        // A height of 700 or less is Small, 701 to 850 is Medium and anything above 850 is Big;
        // e.g. 768 gives Medium.
        if (height <= 700)
            return Resolution.Small;
        if (height <= 850)
            return Resolution.Medium;
        return Resolution.Big;
    }

	private void AddInDictionnary(string font, Resolution resolution, Font mapFont)
	{
		Dictionary<string, Font> innerMap;
		
		if (!_map.TryGetValue(resolution, out innerMap))
		{
			innerMap = new Dictionary<string, Font>();
			_map.Add(resolution, innerMap);
		}	
		// Dictionary.Add throws if the same suffix is added twice for one size class, so each pair
		// may be registered only once.
		innerMap.Add(font, mapFont);
	}

	/// <summary>
	/// Medium mostly keeps the nominal size, Small steps down and Big steps up, e.g. _D48 maps to
	/// 32, 48 and 56. The exceptions are _D70, which stays 70 for Big; _D13, which stays 13 for
	/// Small and Medium; and _D10, which uses 13 at Medium. The comic fonts and most unit
	/// description fonts do not change with size.
	/// </summary>
	private void Awake()
    {
        // dalek 70
        AddInDictionnary("_D70", Resolution.Small, _dalek_48);
        AddInDictionnary("_D70", Resolution.Medium, _dalek_70);
        AddInDictionnary("_D70", Resolution.Big, _dalek_70);
        // dalek 68
        AddInDictionnary("_D68", Resolution.Small, _dalek_56);
        AddInDictionnary("_D68", Resolution.Medium, _dalek_68);
        AddInDictionnary("_D68", Resolution.Big, _dalek_70);
        // dalek 56
        AddInDictionnary("_D56", Resolution.Small, _dalek_48);
        AddInDictionnary("_D56", Resolution.Medium, _dalek_56);
        AddInDictionnary("_D56", Resolution.Big, _dalek_68);
        // dalek 48
        AddInDictionnary("_D48", Resolution.Small, _dalek_32);
        AddInDictionnary("_D48", Resolution.Medium, _dalek_48);
        AddInDictionnary("_D48", Resolution.Big, _dalek_56);
        // dalek 44
        AddInDictionnary("_D44", Resolution.Small, _dalek_36);
        AddInDictionnary("_D44", Resolution.Medium, _dalek_44);
        AddInDictionnary("_D44", Resolution.Big, _dalek_56);
        // dalek 36
        AddInDictionnary("_D36", Resolution.Small, _dalek_28);
        AddInDictionnary("_D36", Resolution.Medium, _dalek_36);
        AddInDictionnary("_D36", Resolution.Big, _dalek_44);
        // dalek 32
        AddInDictionnary("_D32", Resolution.Small, _dalek_24);
        AddInDictionnary("_D32", Resolution.Medium, _dalek_32);
        AddInDictionnary("_D32", Resolution.Big, _dalek_44);
        // dalek 28
        AddInDictionnary("_D28", Resolution.Small, _dalek_24);
        AddInDictionnary("_D28", Resolution.Medium, _dalek_28);
        AddInDictionnary("_D28", Resolution.Big, _dalek_32);
        // dalek 24
        AddInDictionnary("_D24", Resolution.Small, _dalek_18);
        AddInDictionnary("_D24", Resolution.Medium, _dalek_24);
        AddInDictionnary("_D24", Resolution.Big, _dalek_32);
        // dalek 20
        AddInDictionnary("_D20", Resolution.Small, _dalek_16);
        AddInDictionnary("_D20", Resolution.Medium, _dalek_20);
        AddInDictionnary("_D20", Resolution.Big, _dalek_28);
        // dalek 18
        AddInDictionnary("_D18", Resolution.Small, _dalek_16);
        AddInDictionnary("_D18", Resolution.Medium, _dalek_18);
        AddInDictionnary("_D18", Resolution.Big, _dalek_24);
        // dalek 16
        AddInDictionnary("_D16", Resolution.Small, _dalek_13);
        AddInDictionnary("_D16", Resolution.Medium, _dalek_16);
        AddInDictionnary("_D16", Resolution.Big, _dalek_20);
        // dalek 15
        AddInDictionnary("_D15", Resolution.Small, _dalek_13);
        AddInDictionnary("_D15", Resolution.Medium, _dalek_15);
        AddInDictionnary("_D15", Resolution.Big, _dalek_18);
        // dalek 14
        AddInDictionnary("_D14", Resolution.Small, _dalek_13);
        AddInDictionnary("_D14", Resolution.Medium, _dalek_14);
        AddInDictionnary("_D14", Resolution.Big, _dalek_16);
        // dalek 13
        AddInDictionnary("_D13", Resolution.Small, _dalek_13);
        AddInDictionnary("_D13", Resolution.Medium, _dalek_13);
        AddInDictionnary("_D13", Resolution.Big, _dalek_15);
        // dalek 10
        AddInDictionnary("_D10", Resolution.Small, _dalek_10);
        AddInDictionnary("_D10", Resolution.Medium, _dalek_13);
        AddInDictionnary("_D10", Resolution.Big, _dalek_14);
        // comic bd
        AddInDictionnary("_CBD", Resolution.Small, _comic_bd);
        AddInDictionnary("_CBD", Resolution.Medium, _comic_bd);
        AddInDictionnary("_CBD", Resolution.Big, _comic_bd);
        // comic
        AddInDictionnary("_COM", Resolution.Small, _comic);
        AddInDictionnary("_COM", Resolution.Medium, _comic);
        AddInDictionnary("_COM", Resolution.Big, _comic);
        // unit description
        AddInDictionnary("_UND", Resolution.Small, _unit_description);
        AddInDictionnary("_UND", Resolution.Medium, _unit_description);
        AddInDictionnary("_UND", Resolution.Big, _unit_description);
        // unit description tiny
        AddInDictionnary("_UDT", Resolution.Small, _unit_description_small);
        AddInDictionnary("_UDT", Resolution.Medium, _unit_description_tiny);
        AddInDictionnary("_UDT", Resolution.Big, _unit_description);
        // unit description small
        AddInDictionnary("_UDS", Resolution.Small, _unit_description_small);
        AddInDictionnary("_UDS", Resolution.Medium, _unit_description_small);
        AddInDictionnary("_UDS", Resolution.Big, _unit_description_small);
        // unit description italique
        AddInDictionnary("_UDI", Resolution.Small, _unit_description_italique);
        AddInDictionnary("_UDI", Resolution.Medium, _unit_description_italique);
        AddInDictionnary("_UDI", Resolution.Big, _unit_description_italique);
        // unit description bold tiny
        AddInDictionnary("_UDB", Resolution.Small, _unit_description_bold_small);
        AddInDictionnary("_UDB", Resolution.Medium, _unit_description_bold_tiny);
        AddInDictionnary("_UDB", Resolution.Big, _unit_description_bold);
    }
}
