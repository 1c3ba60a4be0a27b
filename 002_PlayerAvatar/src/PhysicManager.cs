/*
 * Runs the custom simulation once per fixed step over every registered object. Gravity is added to
 * each velocity, then every touching pair goes to the collision table, which may replace
 * velocities. Only then is each object moved by its final velocity. RegisterObject and
 * UnregisterObject change the list and also prune null entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class PhysicManager : MonoBehaviour
{
    [SerializeField] private float gravitation = -9.81f;

    [SerializeField] private float airDensity = 1.2f;

    private List<PhysicObjectBase> physicObjects = new List<PhysicObjectBase>();

    private float deltaTime;

    private Vector2 gravityForce;
    public Vector2 GravityForce
    {
        get { return this.gravityForce; }
    }

    [HideInInspector] private AllCollisionsBetweenTypes allCollisionsBetweenTypes = new AllCollisionsBetweenTypes();

    private void Awake()
    {
        // Built once in Awake from the inspector value, so changing gravitation later does not
        // change the force.
        gravityForce = new Vector2(0, gravitation);
    }

    public void RegisterObject(PhysicObjectBase obj)
    {
        var alreadyAdded = false;
        // Walking backwards lets RemoveAt drop entries without skipping the element that shifts
        // into the freed slot.
        for (var i = this.physicObjects.Count - 1; i >= 0; i--)
        {
            if (ReferenceEquals(this.physicObjects[i], null))
            {
                this.physicObjects.RemoveAt(i);
            }
            else
            {
                if (ReferenceEquals(this.physicObjects[i], obj))
                    alreadyAdded = true;
            }
        }

        if (!alreadyAdded)
        {
            this.physicObjects.Add(obj);
        }
    }

    public void UnregisterObject(PhysicObjectBase obj)
    {
        for (var i = this.physicObjects.Count - 1; i >= 0; i--)
        {
            if (ReferenceEquals(this.physicObjects[i], null))
            {
                this.physicObjects.RemoveAt(i);
            }
            else
            {
                if (ReferenceEquals(this.physicObjects[i], obj))
                    this.physicObjects.RemoveAt(i);
            }
        }
    }

    private void FixedUpdate()
    {
        deltaTime = Time.fixedDeltaTime;

        this.ProcessPhysics();
        this.CheckCollisions();
        this.MoveObjects();
    }

    private void ProcessPhysics()
    {
        for (int i = 0; i < this.physicObjects.Count; i++)
        {
            // Example: with gravitation -9.81, modifier 1 and a fixed step of 0.02 s, y velocity
            // drops by 0.1962 each step.
            var velocity = this.physicObjects[i].GetVelocity()
                + (GravityForce.ToVector3()
                * this.physicObjects[i].GetGravitationModifier()
                * this.deltaTime);

            this.physicObjects[i].SetVelocity(velocity);
        }
    }
    private void MoveObjects()
    {
        for (int i = 0; i < this.physicObjects.Count; i++)
        {
            this.physicObjects[i].Transform.position += this.physicObjects[i].GetVelocity()
                * this.deltaTime;
        }
    }

    private void CheckCollisions()
    {

        // Every ordered pair is visited, so a touching pair reaches ProcessCollision twice per
        // step, once as (a, b) and once as (b, a). Non-touching pairs, including each object with
        // itself, go to NoCollision.
        for (var i = 0; i < this.physicObjects.Count; i++)
        {
            for (var j = 0; j < this.physicObjects.Count; j++)
            {
                this.CheckCollision(this.physicObjects[i], this.physicObjects[j]);
            }
        }
    }

    private void CheckCollision(PhysicObjectBase obj1, PhysicObjectBase obj2)
    {
        var noCollision = true;
        if (!ReferenceEquals(obj1, obj2) && obj1.GetCollider().IsTouching(obj2.GetCollider()))
        {
            noCollision = false;
            this.allCollisionsBetweenTypes.ProcessCollision(obj1, obj2);
        }

        if (noCollision)
            this.allCollisionsBetweenTypes.NoCollision(obj1, obj2);
    }
}
