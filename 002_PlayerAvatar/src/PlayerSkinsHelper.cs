/// <summary>
/// Prefixes the id, zero-padded to three digits, with "skin": 7 gives skin007.
/// </summary>
public class PlayerSkinsHelper
{
    public static string IdToSkin(int id)
    {
        string paddedId = id.ToString();
        while (paddedId.Length < 3)
            paddedId = "0" + paddedId;

        return "skin" + paddedId;
    }
}
