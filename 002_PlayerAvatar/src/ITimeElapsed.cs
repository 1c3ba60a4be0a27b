/// <summary>
/// Told how many seconds have elapsed, as a double.
/// </summary>
public interface ITimeElapsed
{
    void TimeElapsed(double seconds);
}
