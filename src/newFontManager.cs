using UnityEngine;

/// <summary>
/// Holds the font materials the menu texts switch between: MediumFonts (at least 5) and
/// LightsFonts (at least 3).
/// </summary>
public class newFontManager : MonoBehaviour
{
    public static newFontManager instance;
    public Material[] MediumFonts;
    public Material[] LightsFonts;
    protected void Awake()
    {
        instance = this;
    }
}
