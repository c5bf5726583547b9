using UnityEngine;

/// <summary>
/// The aim zone of a target, a sphere on a child of it centred on the target: a straight throw
/// whose finger ray crosses the zone is sent to the target's centre. AssistScale sizes the sphere.
/// </summary>
[RequireComponent(typeof(SphereCollider))]
public class TargetAimAssistController : MonoBehaviour
{
    private FloatLinearAttribute assistScale;

    private SphereCollider AssistCollider
    {
        get
        {
            return GetComponent<SphereCollider>();
        }
    }

    /// <summary>
    /// The base value is the sphere's radius captured on first access.
    /// </summary>
    public FloatLinearAttribute AssistScale
    {
        get
        {
            if (assistScale == null)
            {
                assistScale = new FloatLinearAttribute();
                assistScale.BaseValue = AssistCollider.radius;
            }

            return assistScale;
        }
    }

    public void LateUpdate()
    {
        AssistCollider.radius = AssistScale.CompositeValue;
    }

    /// <summary>
    /// The zone's centre, which is the target's: where on the zone the finger's ray crossed does not
    /// matter.
    /// </summary>
    public Vector3 GetAssistedAim(Vector3 point)
    {
        return transform.position;
    }
}
