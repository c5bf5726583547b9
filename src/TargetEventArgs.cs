using System;
using UnityEngine;

/// <summary>
/// Carries a ball's hit on a target: the target, the ball, whether it was a bullseye and the world
/// point of contact.
/// </summary>
public class TargetEventArgs : EventArgs
{
    public TargetEventArgs(TargetController targetController, BallController ballController, bool bullseye, Vector3 contactPoint)
    {
        TargetController = targetController;
        BallController = ballController;
        Bullseye = bullseye;
        ContactPoint = contactPoint;
    }

    public TargetController TargetController { get; private set; }

    public BallController BallController { get; private set; }

    public bool Bullseye { get; private set; }

    public Vector3 ContactPoint { get; private set; }
}
