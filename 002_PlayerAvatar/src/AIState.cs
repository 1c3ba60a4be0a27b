/// <summary>
/// Contract for one AI behaviour state; OnStateUpdate returns the state to run next.
/// </summary>
public interface AIState
{
    void OnStateEnter();
    void OnStateExit();
    AIState OnStateUpdate();
    void PassAIParameters(AIParameters aiParameters);
    void CheckStateTransitConditions();
    AIStateType StateType();
}
