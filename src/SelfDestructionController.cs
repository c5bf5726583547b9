/*
 * Destroys its own GameObject when the attached Timer raises Expired, subscribing in Awake and
 * unsubscribing in OnDestroy; RequireComponent makes Unity add a Timer alongside it.
 */
using UnityEngine;

[RequireComponent(typeof(Timer))]
public class SelfDestructionController : MonoBehaviour
{
	public Timer Timer
	{
		get { return GetComponent<Timer>(); }
	}

	public void Awake()
	{
		if (this.Timer != null)
		{
			this.Timer.Expired += TimerExpired;
		}
	}

	public void TimerExpired(object sender, TimerEventArgs args)
	{
		Destroy(this.gameObject);
	}

	public void OnDestroy()
	{
		if (this.Timer != null)
		{
			this.Timer.Expired -= TimerExpired;
		}
	}
}
