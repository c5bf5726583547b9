using UnityEngine;

/// <summary>
/// A target the ball can hit. Its Scale is applied to its transform every frame, and a hit
/// deactivates it before CollidedWithBall is raised.
/// </summary>
public class TargetController : BaseTargetController
{
    public event EventHandler CollidedWithBall;

    public delegate void EventHandler(object sender, TargetEventArgs args);

    // To be set in editor. The part of the reference radius, from the centre, that counts as the
    // bullseye.
    [SerializeField]
    private float bullseyeRadiusFactor = 0.25f;

    private BallController lastBallController;

    public MovementController MovementController
    {
        get
        {
            return GetComponent<MovementController>();
        }
    }

    /// <summary>
    /// The target on the collider's object or its nearest parent, or null. The aim assist zone on a
    /// child of a target is not part of it, so a ball passing through the zone does not hit.
    /// </summary>
    public static TargetController GetTargetController(Collider collider)
    {
        if (collider == null || collider.GetComponent<TargetAimAssistController>() != null)
        {
            return null;
        }

        for (Transform current = collider.transform; current != null; current = current.parent)
        {
            TargetController targetController = current.GetComponent<TargetController>();
            if (targetController != null)
            {
                return targetController;
            }
        }

        return null;
    }

    /// <summary>
    /// Runs after the gameplay mode's coroutine has set the factors and respawned the target, so the
    /// next physics step already sees the new size.
    /// </summary>
    public void LateUpdate()
    {
        transform.localScale = Scale.CompositeValue;
    }

    /// <summary>
    /// A throw counts once: its ball reports the same contact from the sweep and from the trigger or
    /// collision message, and may reach the target again after it respawns.
    /// </summary>
    public void CollideWithBall(Collider collider, BallController ballController)
    {
        if (ballController == null || ballController == lastBallController || !gameObject.activeInHierarchy)
        {
            return;
        }

        lastBallController = ballController;

        // The contact is taken at the ball's centre. Like the score, the bullseye is measured in the
        // target's face plane: local z is dropped.
        Vector3 contactPoint = ballController.transform.position;
        bool bullseye = false;
        if (ReferenceCollider != null)
        {
            Vector2 contactOffset = ReferenceCollider.transform.InverseTransformPoint(contactPoint);
            bullseye = contactOffset.magnitude <= ReferenceCollider.radius * bullseyeRadiusFactor;
        }

        // Deactivated first, so listeners counting the active targets no longer see this one.
        gameObject.SetActive(false);

        if (CollidedWithBall != null)
        {
            CollidedWithBall(this, new TargetEventArgs(this, ballController, bullseye, contactPoint));
        }
    }
}
