/// <summary>
/// A message sent through a NotificationCenter: who published it and the name it is routed by.
/// </summary>
public class Notification
{
    public Notification(object publisher, string name)
    {
        Publisher = publisher;
        Name = name;
    }

    public object Publisher { get; private set; }

    public string Name { get; private set; }
}
