/// <summary>
/// Color channels and HSV components by which a color value can be addressed.
/// </summary>
public enum ColorValues
{
    R,
    G,
    B,
    A,
    Hue,
    Saturation,
    Value
}
