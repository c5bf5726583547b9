using UnityEngine;
using System;

/// <summary>
/// Pairs the collider that reported a physics contact with the collider it touched.
/// </summary>
public class PhysicsEventArgs : EventArgs
{
	public PhysicsEventArgs(Collider ownCollider, Collider otherCollider)
	{
		OwnCollider = ownCollider;
		OtherCollider = otherCollider;
	}

	public Collider OwnCollider { get; private set; }
	public Collider OtherCollider { get; private set; }
}
