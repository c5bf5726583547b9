/*
 * Moves the in-game camera through a zoom shot and an idle shot after each player throw. The throw
 * handler moves it to ThrowZoomInTransform after ThrowZoomInDelay. When that move ends, it moves
 * to IdleTransform after IdleDelay, and when that ends, EndMovement re-enables the
 * TransformHierarchyFacade that was disabled in between. Each MovementEnded handler unsubscribes
 * itself before the next step starts, because both steps share one MovementController event.
 */
using UnityEngine;

[RequireComponent(typeof(TransformHierarchyFacade))]
[RequireComponent(typeof(MovementController))]
public class InGameCameraController : MonoBehaviour 
{
	[SerializeField] private PlayerController player;
	[SerializeField] private Transform idleTransform;
	[SerializeField] private Transform throwZoomInTransform;
	[SerializeField] private float throwZoomInDelay;
	[SerializeField] private float idleDelay;
	private MovementController movementController;
	private TransformHierarchyFacade transformHierarchyFacade;

	public PlayerController Player
	{
		get { return player; }
	}
	public Transform IdleTransform
	{
		get { return idleTransform; }
	}
	public Transform ThrowZoomInTransform
	{
		get { return throwZoomInTransform; }
	}
	public float ThrowZoomInDelay
	{
		get { return throwZoomInDelay; }
	}
	public float IdleDelay
	{
		get { return idleDelay; }
	}
	private MovementController MovementController
	{
		get 
		{
			if (movementController == null)
			{
				movementController = GetComponent<MovementController>();
			}
			return movementController; 
		}
	}
	public TransformHierarchyFacade TransformHierarchyFacade
	{
		get 
		{
			if (transformHierarchyFacade == null)
			{
				transformHierarchyFacade = GetComponent<TransformHierarchyFacade>();
			}
			
			return transformHierarchyFacade; 
		}
	}
	
	public void Awake()
	{
		BeginListeningToPlayerEvents();
	}

	public void OnDestroy()
	{
		EndListeningToPlayerEvents();
	}
	
	private void BeginListeningToPlayerEvents()
	{
		if (Player == null)
		{
			return;
		}
		
		Player.PerformedThrow += PlayerPerformedThrow;
	}
	
	public void PlayerPerformedThrow (object sender, PlayerEventArgs args)
	{
		// Drops a pending idle listener or idle delay from an earlier throw so it cannot fire in
		// the middle of the new zoom.
		EndListeningToIdleMovementEvents();
		// Invoke and CancelInvoke find EndMovement by its name string, so renaming that method
		// breaks both calls.
		CancelInvoke("EndMovement");
		BeginZoomingMovement();
	}
	
	private void EndListeningToPlayerEvents()
	{
		if (Player == null)
		{
			return;
		}
		
		Player.PerformedThrow -= PlayerPerformedThrow;
	}
	
	public void BeginZoomingMovement()
	{
		// Without a zoom target, the throw is ignored and the facade keeps whatever state it had.
		if (ThrowZoomInTransform == null)
		{
			return;
		}
		
		// Subscribes before starting the move so that the move's end is not missed.
		BeginListeningToZoomingMovementEvents();
		
		TransformHierarchyFacade.enabled = false;
		// Stops any move in progress so the new delay and target apply from the start.
		MovementController.CancelMoving();
		MovementController.MovementDelay.BaseValue = ThrowZoomInDelay;
		MovementController.ToTransform = ThrowZoomInTransform;
		MovementController.BeginMoving();
	}
	
	private void BeginListeningToZoomingMovementEvents()
	{
		if (MovementController == null)
		{
			return;
		}
		
		MovementController.MovementEnded += ZoomingMovementEnded;
	}
	
	public void ZoomingMovementEnded (MovementController obj)
	{
		// Unsubscribes first so this handler does not also fire when the idle move ends.
		EndListeningToZoomingMovementEvents();
		BeginIdleMovement();
	}

	private void EndListeningToZoomingMovementEvents()
	{
		if (MovementController == null)
		{
			return;
		}
		
		MovementController.MovementEnded -= ZoomingMovementEnded;
	}
	
	public void BeginIdleMovement()
	{
		// Without an idle target, the facade is still re-enabled, only after IdleDelay seconds
		// instead of after a move.
		if (IdleTransform == null)
		{
			Invoke("EndMovement", IdleDelay);
			return;
		}
		
		BeginListeningToIdleMovementEvents();
		
		TransformHierarchyFacade.enabled = false;
		MovementController.CancelMoving();
		MovementController.MovementDelay.BaseValue = IdleDelay;
		MovementController.ToTransform = IdleTransform;
		MovementController.BeginMoving();
	}
	
	private void BeginListeningToIdleMovementEvents()
	{
		if (MovementController == null)
		{
			return;
		}
		
		MovementController.MovementEnded += IdleMovementEnded;
	}
	
	public void IdleMovementEnded (MovementController obj)
	{
		EndListeningToIdleMovementEvents();
		EndMovement();
	}
	
	/// <summary>
	/// The only place that turns the facade back on; it runs when the idle move ends or from the
	/// delayed Invoke.
	/// </summary>
	public void EndMovement()
	{
		TransformHierarchyFacade.enabled = true;
	}

	private void EndListeningToIdleMovementEvents()
	{
		if (MovementController == null)
		{
			return;
		}
		
		MovementController.MovementEnded -= IdleMovementEnded;
	}
}
