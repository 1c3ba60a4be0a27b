/// <summary>
/// Labels for each AI behaviour state, as returned by AIState.StateType.
/// </summary>
public enum AIStateType
{
    Idle,
    Move,
    GroundAttack,
    AirAttack,
    Serve,
    Jump,
    FakeAttack,
    Fake,
}
