/*
 * Maps ordered pairs of exact runtime types to a collision processor and forwards both collision
 * and no-collision events to every matching processor. The constructor fills the table with two
 * pairs, each with Ball as the first type. Callers must pass the objects in that same order,
 * because the lookup compares type1 with the first argument and type2 with the second.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Holds all couple collisions
/// </summary>
[Serializable]
public class AllCollisionsBetweenTypes
{
    [SerializeField]
    private List<CollisionBetweenTypes> collisionBetweenTypes = new List<CollisionBetweenTypes>();

    public AllCollisionsBetweenTypes()
    {
        //Ball Floor
        collisionBetweenTypes.Add(new CollisionBetweenTypes(
            typeof(Ball),
            typeof(Floor),
            new PhysicCollisionBallFloor()
        ));


        //Ball Net
        collisionBetweenTypes.Add(new CollisionBetweenTypes(
            typeof(Ball),
            typeof(Net),
            new PhysicCollisionBallNet()
        ));
    }

    public void ProcessCollision(PhysicObjectBase obj1, PhysicObjectBase obj2)
    {
        for (int i = 0; i < collisionBetweenTypes.Count; i++)
        {
            // GetType equality means subclasses of Ball or Floor do not match, and a swapped call
            // such as (floor, ball) matches no entry, so the event is silently dropped.
            if (collisionBetweenTypes[i].type1 == obj1.GetType() && collisionBetweenTypes[i].type2 == obj2.GetType())
            {
                collisionBetweenTypes[i].collisionProcessor.ProcessCollision(obj1, obj2);
            }
        }
    }

    /// <summary>
    /// Uses the same exact-type, ordered lookup as ProcessCollision, so a pair gets NoCollision
    /// calls only if it would also get ProcessCollision calls.
    /// </summary>
    public void NoCollision(PhysicObjectBase obj1, PhysicObjectBase obj2)
    {
        for (int i = 0; i < collisionBetweenTypes.Count; i++)
        {
            if (collisionBetweenTypes[i].type1 == obj1.GetType() && collisionBetweenTypes[i].type2 == obj2.GetType())
            {
                collisionBetweenTypes[i].collisionProcessor.NoCollision(obj1, obj2);
            }
        }
    }

}

/// <summary>
/// Holds one couple collision
/// </summary>
[Serializable]
public class CollisionBetweenTypes
{
    public Type type1;
    public Type type2;
    public PhysicCollisionBase collisionProcessor;

    public CollisionBetweenTypes(Type type1, Type type2, PhysicCollisionBase collisionProcessor)
    {
        this.type1 = type1;
        this.type2 = type2;
        this.collisionProcessor = collisionProcessor;
    }
}
