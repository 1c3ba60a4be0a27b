/*
 * Splits collision handling into a one-time first-touch step and a continuous step that runs on
 * every call. For each first object it remembers the last partner it touched, and NoCollision
 * clears that pair when contact ends.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class PhysicCollisionBase
{
  private Dictionary<PhysicObjectBase, PhysicObjectBase> physicObjectBasePair = new Dictionary<PhysicObjectBase, PhysicObjectBase>();

  /// <summary>
  /// Example: A with B runs first touch, then continuous; A with B again runs continuous only; A
  /// with C replaces B, so a later A with B counts as a first touch again.
  /// </summary>
  public void ProcessCollision(PhysicObjectBase obj1, PhysicObjectBase obj2)
  {
    if (CanProcessCollision(obj1, obj2))
    {
      // Keyed by obj1 only, so each object remembers one partner; a new partner replaces it.
      physicObjectBasePair[obj1] = obj2;
      CalculateForcesOnFirstTouch(obj1, obj2);
    }
    CalculateForcesOnContinousTouch(obj1, obj2);
  }
  private bool CanProcessCollision(PhysicObjectBase obj1, PhysicObjectBase obj2)
  {
    if (physicObjectBasePair.ContainsKey(obj1) == false)
    {
      return true;
    }
    if (physicObjectBasePair[obj1] != obj2)
    {
      return true;
    }
    return false;
  }

  public void NoCollision(PhysicObjectBase obj1, PhysicObjectBase obj2)
  {
    if (physicObjectBasePair.ContainsKey(obj1) && physicObjectBasePair[obj1] == obj2)
    {
      physicObjectBasePair.Remove(obj1);
    }
  }

  protected abstract void CalculateForcesOnFirstTouch(PhysicObjectBase obj1, PhysicObjectBase obj2);
  protected abstract void CalculateForcesOnContinousTouch(PhysicObjectBase obj1, PhysicObjectBase obj2);
}
