/*
 * Converts the screen's dots per inch into pixels per centimetre, assuming 160 dpi, about 63
 * px/cm, when the platform reports 0.
 */
using UnityEngine;

public static class UnitConverter
{
    private const float InchesToCentimeters = 2.54f;
    public static float ScreenPixelsPerCm
    {
        get
        {
            const int adnroidDefaultDpi = 160;
            float defaultAndroidDpiToInch = adnroidDefaultDpi / InchesToCentimeters;
            return (Screen.dpi == 0) ? defaultAndroidDpiToInch : Screen.dpi / InchesToCentimeters;
        }
    }
}
