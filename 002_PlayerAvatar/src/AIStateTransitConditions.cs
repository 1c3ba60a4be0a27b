/// <summary>
/// One test that says whether an AI state transition may happen.
/// </summary>
public interface AIStateTransitConditions
{
    bool CheckConditions();
}
