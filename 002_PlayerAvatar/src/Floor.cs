/// <summary>
/// Empty PhysicObjectBase subclass whose own type tells floors apart.
/// </summary>
public class Floor : PhysicObjectBase
{

}
