using UnityEngine;

/// <summary>
/// A place a target spawns at. Choosing it tells the player and the goalie, through the default
/// notification center, on which side the target is.
/// </summary>
public class TargetAnchor : MonoBehaviour
{
    /// <summary>
    /// Each value is the side the anchor lies on along its right axis, and the opposite of the side
    /// it is pulled towards in GetAnchoredPosition.
    /// </summary>
    public enum HorizontalAnchorCategory
    {
        Left = -1,
        Center = 0,
        Right = 1
    }

    // To be set in editor.
    [SerializeField]
    private HorizontalAnchorCategory horizontalAnchor;

    public HorizontalAnchorCategory HorizontalAnchor
    {
        get
        {
            return horizontalAnchor;
        }
    }

    public void Choose()
    {
        TargetAnchorNotification notification = new TargetAnchorNotification(this, "TargetAnchorChosen");
        notification.Anchor = this;
        NotificationCenter.DefaultCenter.PublishNotification(notification);
    }

    /// <summary>
    /// Side anchors are pulled inwards along the anchor's right axis by the offset, the target's
    /// radius, so a target of that size stays inside the edge. A left anchor moves right and a
    /// right one moves left; a center anchor keeps the reference position.
    /// </summary>
    public Vector3 GetAnchoredPosition(Vector3 referencePosition, float offset)
    {
        return referencePosition - transform.TransformDirection(Vector3.right) * ((int)HorizontalAnchor * offset);
    }
}
