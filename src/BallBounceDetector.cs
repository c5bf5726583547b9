/*
 * Marks a ball's shot as a bouncing shot when the ball touches this object with a rigidbody speed
 * at or above the editor threshold; slower contacts change nothing.
 */
using UnityEngine;

public class BallBounceDetector : MonoBehaviour
{
    // To be set in editor.
    [SerializeField]
    private float bounceShotSpeedThreshold;

    public static BallBounceDetector GetDetector(Collider collider)
    {
        return collider.GetComponent<BallBounceDetector>();
    }

    public void CollideWithBall(BallController ballController)
    {
        if (ballController.RigidBody.velocity.magnitude < bounceShotSpeedThreshold)
        {
            return;
        }
        
        ballController.BouncingShot = true;
    }
}
