/// <summary>
/// Font choices, with NONE as zero for an unset font.
/// </summary>
public enum FontName
{
    NONE = 0,
    Exo_ExtraBold = 1,
}
