/// <summary>
/// Carries the id of the world the current match is played in.
/// </summary>
public class GameDataDTO
{
    public readonly int worldId;

    public GameDataDTO(int wordId)
    {
        worldId = wordId;
    }
}
