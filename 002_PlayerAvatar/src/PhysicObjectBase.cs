/*
 * Base component for every object the custom physics moves. It holds the per-object velocity,
 * gravity modifier and bounciness. It finds the scene's PhysicManager in Awake, registers with it
 * in Start unless registerToPhysicOnStart is cleared, and unregisters on destroy. The manager
 * reads and writes velocity through these accessors every fixed step, while collision handlers use
 * the cached collider and transform. A Collider2D and a Rigidbody2D are required on the same
 * GameObject.
 */
using System;
using UnityEngine;

[Serializable]
[RequireComponent(typeof(Collider2D))]
[RequireComponent(typeof(Rigidbody2D))]
public abstract class PhysicObjectBase : MonoBehaviour
{
    [SerializeField] private float timeScale = 1;

    [SerializeField] private float gravitationModifier = 1;

    [SerializeField] private float mass = 10;

    [SerializeField] private float airResistanceModifier = 1;

    [SerializeField] private float coeffecientOfDrag = 1;

    [SerializeField] private float frontalAreaOfObject = 1;

    [SerializeField] private Vector3 velocity;

    [SerializeField] private Vector3 acceleration;

    [SerializeField] private float bounciness = 0.8f;

    private Collider2D collider2d;

    private PhysicManager physicManager;

    public bool registerToPhysicOnStart = true;

    private Transform _transform;
    public Transform Transform
    {
        get { return _transform; }
        set { _transform = value; }
    }

    /// <summary>
    /// References are cached in Awake so they exist before any Start registers the object. If the
    /// scene has no PhysicManager, physicManager stays null and all registration calls do nothing.
    /// </summary>
    private void Awake()
    {
        this.Transform = this.GetComponent<Transform>();
        this.collider2d = this.GetComponent<Collider2D>();
        this.physicManager = GameObject.FindObjectOfType<PhysicManager>();
    }

    private void Start()
    {
        if (this.registerToPhysicOnStart)
            this.RegisterToPhysics();
    }

    private void OnDestroy()
    {
        if (this.physicManager != null)
            this.physicManager.UnregisterObject(this);
    }

    public Collider2D GetCollider()
    {
        return this.collider2d;
    }

    public float GetGravitationModifier()
    {
        return this.gravitationModifier;
    }

    public void SetGravitationModifier(float gravitationModifier)
    {
        this.gravitationModifier = gravitationModifier;
    }

    public float GetMass()
    {
        return this.mass;
    }

    public float GetAirResistanceModifier()
    {
        return this.airResistanceModifier;
    }

    public Transform GetTransform()
    {
        return this.Transform;
    }

    public Vector3 GetVelocity()
    {
        return this.velocity;
    }

    public void SetVelocity(Vector3 velocity)
    {
        // A NaN or infinite x component turns the whole call into a no-op, and the previous
        // velocity is kept.
        if (float.IsNaN(velocity.x) || float.IsInfinity(velocity.x))
        {
            return;
        }
        this.velocity = velocity;
    }

    public void AddVelocity(Vector3 velocity)
    {
        this.velocity += velocity;
    }

    public void ResetVelocity()
    {
        this.velocity = new Vector3();
    }

    public float GetCoeffecientOfDrag()
    {
        return this.coeffecientOfDrag;
    }

    public float GetFrontalAreaOfObject()
    {
        return this.frontalAreaOfObject;
    }

    public Vector3 GetAcceleration()
    {
        return this.acceleration;
    }

    public void SetAacceleration(Vector3 acceleration)
    {
        this.acceleration = acceleration;
    }

    public float GetBounciness()
    {
        return this.bounciness;
    }

    /// <summary>
    /// Can be called again after UnregisterFromPhysics. The manager skips an object it already
    /// holds, so repeated calls never add duplicates.
    /// </summary>
    public void RegisterToPhysics()
    {
        if (this.physicManager != null)
            this.physicManager.RegisterObject(this);
    }

    public void UnregisterFromPhysics()
    {
        if (this.physicManager != null)
            this.physicManager.UnregisterObject(this);
    }
}
