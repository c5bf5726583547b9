/*
 * Drives a launched ball. It holds the ball's owner, whether the shot has bounced and how its
 * trail looks. Each contact is passed to any target, bounce detector or defender component on the
 * other collider. Contacts come from Unity's collision and trigger callbacks and from a sweep each
 * frame over the distance moved. The owner parks the ball with SetKinematic and starts a shot with
 * BeginShot.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SelfDestructionController))]
public class BallController : MonoBehaviour
{
    // To be set in editor.
    [SerializeField]
    private List<Color> trailColors;
    
    private Vector3 previousRigidBodyPosition;
    private bool trailRendererEnabled;
    private int trailColorIndex;

    /// <summary>
    /// Goes through attachedRigidbody, so a hit on any child collider of the ball resolves to the
    /// BallController on the rigidbody's object; colliders without a rigidbody give null.
    /// </summary>
    public static BallController GetBallController(Collider collider)
    {
        if (collider == null || collider.attachedRigidbody == null)
        {
            return null;
        }

        return collider.attachedRigidbody.GetComponent<BallController>();
    }

    public List<Color> TrailColors
    {
        get
        {
            return trailColors;
        }
    }

    public PlayerController Owner
    {
        get;
        set;
    }

    public bool BouncingShot
    {
        get;
        set;
    }

    public Rigidbody RigidBody
    {
        get
        {
            return GetComponent<Rigidbody>();
        }
    }

    public SelfDestructionController SelfDestructionController
    {
        get
        {
            return GetComponent<SelfDestructionController>();
        }
    }
    
    public TrailRenderer TrailRenderer
    {
        get
        {
            return GetComponentInChildren<TrailRenderer>();
        }
    }
    
    public bool TrailRendererEnabled
    {
        get
        {
            return trailRendererEnabled;
        }
        set
        {
            trailRendererEnabled = value;
            SetupTrail();
        }
    }

    public int TrailColorIndex
    {
        get
        {
            return trailColorIndex;
        }
        set
        {
            // Keeps the index inside the color list, e.g. with three colors 5 becomes 2 and -1
            // becomes 0, so SetupTrail can index the list directly.
            trailColorIndex = Mathf.Clamp(value, 0, TrailColors.Count - 1);
            SetupTrail();
        }
    }

    private void SetupTrail()
    {
        if (TrailRenderer == null)
        {
            return;
        }
        
        TrailRenderer.enabled = TrailRendererEnabled;
        TrailRenderer.material.SetColor("_TintColor", TrailColors[TrailColorIndex]);
    }
    
    public void Start()
    {
        // The self-destruction timer runs at time scale 0 while the ball waits to be thrown;
        // BeginShot sets it back to 1.
        SelfDestructionController.Timer.TimeScale = 0f;
        previousRigidBodyPosition = RigidBody.transform.position;
        SetupTrail();
    }

    public void LateUpdate()
    {
        Vector3 currentPosition = RigidBody.transform.position;
        // The sweep runs from the current position back toward the previous one, over the distance
        // moved this frame. A move from (0,0,0) to (0,0,2) sweeps 2 units along -Z.
        Vector3 sweepVector = previousRigidBodyPosition - currentPosition;
        previousRigidBodyPosition = currentPosition;
        RaycastHit[] sweepHits = RigidBody.SweepTestAll(sweepVector.normalized, sweepVector.magnitude);
        
        if (RigidBody.isKinematic || sweepHits == null)
        {
            return;
        }
        
        foreach (RaycastHit sweepHit in sweepHits)
        {
            CollidedWith(sweepHit.collider);
        }
    }

    /// <summary>
    /// Any contact turns gravity on, then notifies the target, bounce detector and defender found
    /// on the other collider, in that order. Because the target runs first, it sees BouncingShot as
    /// it was before a bounce on that same collider.
    /// </summary>
    private void CollidedWith(Collider otherCollider)
    {
        RigidBody.useGravity = true;
        
        TargetController targetController = TargetController.GetTargetController(otherCollider);
        if (targetController != null)
        {
            targetController.CollideWithBall(otherCollider, this);
        }

        BallBounceDetector bounceDetector = BallBounceDetector.GetDetector(otherCollider);
        if (bounceDetector != null)
        {
            bounceDetector.CollideWithBall(this);
        }

        DefenderController defenderController = DefenderController.GetController(otherCollider);
        if (defenderController != null)
        {
            defenderController.CollideWithBall(this);
        }
    }

    public void BeginShot()
    {
        SelfDestructionController.Timer.TimeScale = 1f;
        BouncingShot = false;
    }
    
    /// <summary>
    /// Assigning the parent, null included, detaches or reattaches the ball. Only a kinematic ball
    /// with a parent is snapped to the parent's origin and rotation.
    /// </summary>
    public void SetKinematic(bool kinematic, Transform parentTransform = null)
    {
        RigidBody.isKinematic = kinematic;
        transform.parent = parentTransform;
        if (kinematic && parentTransform != null)
        {
            transform.localPosition = Vector3.zero;
            transform.localRotation = Quaternion.identity;
        }
    }
    
    public void OnCollisionEnter(Collision collision)
    {
        CollidedWith(collision.collider);
    }
    
    public void OnTriggerEnter(Collider otherCollider)
    {
        CollidedWith(otherCollider);
    }
}
