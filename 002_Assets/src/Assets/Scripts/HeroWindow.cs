/*
 * Displays a Hero through setPersonnageToDisplay with the HeroWindowSkin.
 */
using PRIREREN.SubUnits;

public class HeroWindow : PersonnageWindow
{
    public HeroWindow()
    {}

    public void SetSUToDisplay(Hero hero)
    {
        setPersonnageToDisplay(hero, _assetHolder.HeroWindowSkin);
    }
}
