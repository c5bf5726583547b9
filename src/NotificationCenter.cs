using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Calls a named method on each subscriber of a notification name. The default center lives on its
/// own object that survives scene loads, so a subscription made in the main menu hears every later
/// match.
/// </summary>
public class NotificationCenter : MonoBehaviour
{
    private static NotificationCenter defaultCenter;

    private List<Subscription> subscriptions = new List<Subscription>();

    public static NotificationCenter DefaultCenter
    {
        get
        {
            if (defaultCenter == null)
            {
                GameObject centerObject = new GameObject("Default Notification Center");
                DontDestroyOnLoad(centerObject);
                defaultCenter = centerObject.AddComponent<NotificationCenter>();
            }

            return defaultCenter;
        }
    }

    /// <summary>
    /// Does not create the center. A destroyed center counts as none.
    /// </summary>
    public static bool DefaultCenterCreated
    {
        get { return defaultCenter != null; }
    }

    public void AddSubscriber(Component subscriber, string notificationName, string methodName)
    {
        subscriptions.Add(new Subscription(subscriber, notificationName, methodName));
    }

    public void RemoveSubscriber(Component subscriber, string notificationName, string methodName)
    {
        subscriptions.RemoveAll(subscription => ReferenceEquals(subscription.Subscriber, subscriber)
            && subscription.NotificationName == notificationName && subscription.MethodName == methodName);
    }

    /// <summary>
    /// Delivered at once. The method is called on the subscribing component itself, not sent to the
    /// other components on its object, and gets the notification as its argument. Destroyed
    /// subscribers are dropped.
    /// </summary>
    public void PublishNotification(Notification notification)
    {
        subscriptions.RemoveAll(subscription => subscription.Subscriber == null);

        // A copy is walked, so handlers may subscribe or unsubscribe meanwhile.
        foreach (Subscription subscription in subscriptions.ToArray())
        {
            if (subscription.NotificationName == notification.Name)
            {
                subscription.Subscriber.GetType().GetMethod(subscription.MethodName)
                    .Invoke(subscription.Subscriber, new object[] { notification });
            }
        }
    }

    private class Subscription
    {
        public Subscription(Component subscriber, string notificationName, string methodName)
        {
            Subscriber = subscriber;
            NotificationName = notificationName;
            MethodName = methodName;
        }

        public Component Subscriber { get; private set; }

        public string NotificationName { get; private set; }

        public string MethodName { get; private set; }
    }
}
