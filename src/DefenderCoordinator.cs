/*
 * Repeatedly spawns one defender at this object's position and rotation. The first sortie comes
 * after InitialDelay, and later ones follow every SortieInterval, with the defender bound to the
 * current Player each time.
 */
using UnityEngine;

public class DefenderCoordinator : MonoBehaviour 
{
	[SerializeField]
	private DefenderController defender;
	[SerializeField]
	private FloatLinearAttribute initialDelay;
	[SerializeField]
	private FloatLinearAttribute sortieInterval;

	// Properties
	public DefenderController Defender
	{
		get { return defender; }
	}

	public PlayerController Player {get; set;}
	
	public FloatLinearAttribute InitialDelay
	{
		get { return initialDelay; }
	}
	
	public FloatLinearAttribute SortieInterval
	{
		get { return sortieInterval; }
	}
	
	public bool IsDefenderActive
	{
		// The defender counts as active exactly while a DoSortie call is scheduled. Setting it to
		// true does not add a second timer when one is already pending.
		get { return IsInvoking("DoSortie"); }
		set
		{
			if(!value)
			{
				CancelInvoke("DoSortie");
			}

			if(value && !IsDefenderActive)
			{
				Invoke("DoSortie", InitialDelay.CompositeValue);
			}
		}
	}

	public void DoSortie()
	{
		if(Defender == null)
		{
			return;
		}

		Defender.transform.position = transform.position;
		Defender.transform.rotation = transform.rotation;
		Defender.gameObject.SetActive(true);
		Defender.Player = Player;
		Defender.DoSortie();
		
		// Each sortie schedules the next, so sorties continue until IsDefenderActive is set to
		// false.
		Invoke("DoSortie", SortieInterval.CompositeValue);
	}
}
