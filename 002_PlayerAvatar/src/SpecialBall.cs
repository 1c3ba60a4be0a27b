/// <summary>
/// Kinds of special ball: Set or Match.
/// </summary>
public enum SpecialBall
{
    Set,
    Match
}
