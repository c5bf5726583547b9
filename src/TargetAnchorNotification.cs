/// <summary>
/// Tells the player and the goalie which anchor the next target spawns at.
/// </summary>
public class TargetAnchorNotification : Notification
{
    public TargetAnchorNotification(object publisher, string name) : base(publisher, name)
    {
    }

    public TargetAnchor Anchor { get; set; }
}
