/*
 * Empty PhysicObjectBase subclass whose own type tells net objects apart.
 */
using UnityEngine;
public class Net : PhysicObjectBase
{
}
