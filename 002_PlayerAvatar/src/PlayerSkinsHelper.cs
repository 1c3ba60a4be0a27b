/// <summary>
/// Prefixes the id, zero-padded to three digits, with "skin": 7 gives skin007.
/// </summary>
public class PlayerSkinsHelper
{
    public static string IdToSkin(int id)
    {
        string skin = id.ToString();
        while (skin.Length < 3)
            skin = "0" + skin;

        return "skin" + skin;
    }
}
