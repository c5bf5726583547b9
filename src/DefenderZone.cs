/*
 * A trigger volume that calls the configured method name on any defender entering it. Defenders
 * without that method are ignored without error.
 */
using UnityEngine;

public class DefenderZone : MonoBehaviour 
{
	[SerializeField]
	private string action;

	#region Messages

	public void OnTriggerEnter(Collider otherCollider)
	{
		if(otherCollider == null)
		{
			return;
		}

		DefenderController defender = otherCollider.GetComponent<DefenderController>();
		
		if(defender == null)
		{
			return;
		}

		defender.SendMessage(action, SendMessageOptions.DontRequireReceiver);
	}

	#endregion // Messages
}
