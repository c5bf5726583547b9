/*
 * Moves the player to a spawn point chosen by horizontal anchor whenever a TargetAnchorChosen
 * notification arrives. It subscribes to the default NotificationCenter in Awake and unsubscribes
 * in OnDestroy. The point's offset from the goalpost is scaled by the composite
 * PlayerPositionDistanceFactor. Without a goalpost, the point's transform is copied as it is.
 * Configs is assigned from outside and stays null until then.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(PlayerController))]
public class PlayerPositionController : MonoBehaviour
{
    // To be set in editor.
    [SerializeField]
    private Transform goalpostTransform;
    
    private Transform currentPlayerPositionTransform;
    
    // To be set in editor.
    [SerializeField]
    private FloatLinearAttribute playerPositionDistanceFactor;

    public Transform GoalpostTransform
    {
        get
        {
            return goalpostTransform;
        }
    }

    private PlayerController Player
    {
        get
        {
            return GetComponent<PlayerController>();
        }
    }

    public List<PlayerPositionConfig> Configs
    {
        get;
        set;
    }

    public FloatLinearAttribute PlayerPositionDistanceFactor
    {
        get
        {
            return playerPositionDistanceFactor;
        }
    }

    public void Awake()
    {
        SubscribeToTargetAnchorNotifications();
    }

    public void OnDestroy()
    {
        UnsubscribeFromTargetAnchorNotifications();
    }

    private void SubscribeToTargetAnchorNotifications()
    {
        NotificationCenter.DefaultCenter.AddSubscriber(this, "TargetAnchorChosen",
            "TargetAnchorChosen");

    }

    public void TargetAnchorChosen(TargetAnchorNotification notification)
    {
        if (notification == null)
        {
            return;
        }

        PlayerPositionConfig config = GetConfig(notification.Anchor);
        if (config == null)
        {
            return;
        }

        SetCurrentPlayerPosition(config.PlayerPosition);
    }

    private PlayerPositionConfig GetConfig(TargetAnchor anchor)
    {
        if (anchor == null || Configs == null)
        {
            return null;
        }

        // The first config whose horizontal anchor matches wins; later configs with the same
        // anchor are never used.
        foreach (PlayerPositionConfig config in Configs)
        {
            if (config.HorizontalAnchor == anchor.HorizontalAnchor)
            {
                return config;
            }
        }

        return null;
    }

    public void SetCurrentPlayerPosition(Transform playerPositionTransform)
    {
        if (playerPositionTransform == null)
        {
            return;
        }

        currentPlayerPositionTransform = playerPositionTransform;
        // Falls back to the raw position and rotation when no goalpost is set.
        if (!SetupCurrentPlayerPositionWithModifiers())
        {
            Player.transform.position = currentPlayerPositionTransform.position;
            Player.transform.rotation = currentPlayerPositionTransform.rotation;
        }
    }

    private bool SetupCurrentPlayerPositionWithModifiers()
    {
        if (GoalpostTransform == null)
        {
            return false;
        }

        // Scales the goalpost-to-point distance along the same direction. With the goalpost at the
        // origin, the point at (0,0,10) and a factor of 1.5, the player goes to (0,0,15). The
        // rotation is taken from the point unchanged.
        Vector3 relativePosition = currentPlayerPositionTransform.position - GoalpostTransform.position;
        float distance = relativePosition.magnitude * PlayerPositionDistanceFactor.CompositeValue;
        Vector3 position = goalpostTransform.position + relativePosition.normalized * distance;
        Player.transform.position = position;
        Player.transform.rotation = currentPlayerPositionTransform.rotation;

        return true;
    }

    private void UnsubscribeFromTargetAnchorNotifications()
    {
        // Skipped when no default center has been created, since there is then no subscription to
        // remove.
        if (!NotificationCenter.DefaultCenterCreated)
        {
            return;
        }

        NotificationCenter.DefaultCenter.RemoveSubscriber(this, "TargetAnchorChosen",
            "TargetAnchorChosen");
    }
}
