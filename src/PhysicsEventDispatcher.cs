using UnityEngine;

/// <summary>
/// Relays this object's trigger contacts up the hierarchy as CollisionBegan and CollisionEnded, with
/// this object's collider as the own collider; having no receiver is not an error.
/// </summary>
public class PhysicsEventDispatcher : MonoBehaviour
{
	public void OnTriggerEnter(Collider otherCollider) {
		SendMessageUpwards("CollisionBegan", new PhysicsEventArgs(GetComponent<Collider>(), otherCollider), SendMessageOptions.DontRequireReceiver);
	}

	public void OnTriggerExit(Collider otherCollider) {
		SendMessageUpwards("CollisionEnded", new PhysicsEventArgs(GetComponent<Collider>(), otherCollider), SendMessageOptions.DontRequireReceiver);
	}
}
