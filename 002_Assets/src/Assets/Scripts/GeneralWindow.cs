/*
 * Displays a General through setPersonnageToDisplay with the GeneralWindowSkin.
 */
using PRIREREN.SubUnits;

public class GeneralWindow : PersonnageWindow
{
    public GeneralWindow()
    {}

    public void SetSUToDisplay(General general)
    {
        setPersonnageToDisplay(general, _assetHolder.GeneralWindowSkin);
    }
}
