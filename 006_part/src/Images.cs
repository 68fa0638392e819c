/*
 * Hands out one 1x1 bitmap per name, created lazily and cached by index in a fourteen-slot array,
 * so each name returns the same Image object on every call.
 */
using System.Drawing;

/// <summary>
/// The images the GPS screen sets at run time: blank placeholders, one per name.
/// </summary>
public static class Images
{
    /// <summary>
    /// Slots stay null until their image is first asked for.
    /// </summary>
    private static readonly Image[] imagenes = new Image[14];

    /// <summary>
    /// Creates the bitmap on the first request for this index and reuses it afterwards. The index
    /// must be 0 to 13, or the array access throws.
    /// </summary>
    private static Image Blank(int index)
    {
        if (imagenes[index] == null)
        {
            imagenes[index] = new Bitmap(1, 1);
        }
        return imagenes[index];
    }

    public static Image GuideBlinkOff() { return Blank(0); }
    public static Image GuideBlinkOn() { return Blank(1); }
    public static Image GuideCurve() { return Blank(2); }
    public static Image GuideLine() { return Blank(3); }
    public static Image GuideSegment() { return Blank(4); }
    public static Image HeadActive() { return Blank(5); }
    public static Image HeadIdle() { return Blank(6); }
    public static Image MapsIcon() { return Blank(7); }
    public static Image MenuClosed() { return Blank(8); }
    public static Image MenuOpen() { return Blank(9); }
    public static Image PlayActive() { return Blank(10); }
    public static Image PlayDisabled() { return Blank(11); }
    public static Image PlayReady() { return Blank(12); }
    public static Image PlayStopped() { return Blank(13); }
}
