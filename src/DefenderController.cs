/*
 * Drives one defender through a sortie. DoSortie faces the player, idles, and schedules
 * StartRunning after a delay. StartRunning sprints, then switches to the running loop and enables
 * movement. Once contact with the attack collider reaches AttackPlayer, a dodge check decides
 * whether the defender runs off toward the exit or plays the attack and bodychecks the player. A
 * fast enough ball knocks the defender into the hit animation. The end of that animation removes
 * it from play. Timers use Invoke by method name. The attackEnabled flag allows at most one attack
 * per sortie.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[RequireComponent(typeof(AcceleratedMovementController))]
[RequireComponent(typeof(AnimationController))]
[RequireComponent(typeof(SmoothLookAt))]
public class DefenderController : MonoBehaviour 
{
	#region Fields

	[SerializeField]
	private string idleAnimationName;
	[SerializeField]
	private string sprintAnimationName;
	[SerializeField]
	private float sprintDuration;
	[SerializeField]
	private string runningAnimationName;	
	[SerializeField]
	private float referenceRunningAnimationSpeed;
	[SerializeField]
	private FloatLinearAttribute sortieDelay;

	[SerializeField]
	private string attackAnimationName;
	[SerializeField]
	private Collider attackCollider;
	[SerializeField]
	private string hitAnimationName;
	[SerializeField]
	private float ballCollisionSpeedThreshold;

	[SerializeField]
	private Transform exitTransform;
	
	private bool attackEnabled;

	private Dictionary<bool,Action> attackDelegates;
	private Dictionary<string,Action> animationFinishedDelegates;
	#endregion // Fields

	#region Properties

	private string IdleAnimationName
	{
		get { return idleAnimationName; }
	}

	private string SprintAnimationName
	{
		get { return sprintAnimationName; }
	}

	private float SprintDuration
	{
		get { return sprintDuration; }
	}

	public AnimationController AnimationController
	{
		get
		{
			return GetComponent<AnimationController>();
		}
	}

	public AcceleratedMovementController MovementController
	{
		get
		{
			return GetComponent<AcceleratedMovementController>();
		}
	}

	public SmoothLookAt LookAt
	{
		get
		{
			return GetComponent<SmoothLookAt>();
		}
	}

	public string RunningAnimationName
	{
		get { return runningAnimationName; }
	}

	public float ReferenceRunningAnimationSpeed
	{
		get { return referenceRunningAnimationSpeed; }
	}

	public PlayerController Player { get; set; }

	public bool AttackEnabled
	{
		get { return attackEnabled; }
	}

	public FloatLinearAttribute SortieDelay
	{
		get { return sortieDelay; }
	}

	public string AttackAnimationName
	{
		get { return attackAnimationName; }
	}

	public Collider AttackCollider
	{
		get { return attackCollider; }
	}

	public string HitAnimationName
	{
		get { return hitAnimationName; }
	}

	public float BallCollisionSpeedThreshold
	{
		get { return ballCollisionSpeedThreshold; }
	}

	private Dictionary<bool,Action> AttackDelegates
	{
		get
		{
			if(attackDelegates == null)
			{
				attackDelegates = new Dictionary<bool, Action>();
				
				// The key is the player's dodge result. A successful dodge sends the defender past
				// toward the exit, and a failed one makes it attack.
				attackDelegates[true] = MoveTowardsExit;
				attackDelegates[false] = AttackPlayer;
			}

			return attackDelegates;
		}
	}

	private Dictionary<string,Action> AnimationFinishedDelegates
	{
		get
		{
			if(animationFinishedDelegates == null)
			{
				animationFinishedDelegates = new Dictionary<string, Action>();
				
				// The end of the attack animation sends the defender to the exit. The end of the
				// hit animation deactivates it.
				animationFinishedDelegates[AttackAnimationName] = MoveTowardsExit;
				animationFinishedDelegates[HitAnimationName] = RemoveFromGameplay;
			}
			
			return animationFinishedDelegates;
		}
	}

	public Transform ExitTransform
	{
		get { return exitTransform; }
	}
	#endregion // Properties

	#region Methods

	public void OnEnable()
	{
		// Movement stays off from enable until StartRunning turns it on, so a freshly placed
		// defender does not slide while idling.
		MovementController.enabled = false;
	}

	public void Update()
	{	
		// Keeps the run cycle in step with ground speed. For example, Speed 6 with a reference of
		// 3 plays the running clip at twice its normal rate.
		float speedRatio = MovementController.Speed / ReferenceRunningAnimationSpeed;
		AnimationController.ControlledAnimation[RunningAnimationName].speed = speedRatio;
	}

	public void DoSortie()
	{
		attackEnabled = true;
		
		LookAt.Target = Player.transform;
		LookAt.UpdateLookAtInstant(); 

		AnimationController.PlayAnimationClipNamed(IdleAnimationName, AnimationController.Transition.CrossFade);

		// Cancelling first means a repeated sortie restarts the delay instead of queuing a second
		// StartRunning.
		CancelInvoke("StartRunning");
		Invoke("StartRunning", SortieDelay.CompositeValue);
	}

	private void StartRunning()
	{
		AnimationController.PlayAnimationClipNamed(SprintAnimationName, AnimationController.Transition.CrossFade);

		CancelInvoke("AnimateRunning");
		Invoke("AnimateRunning", SprintDuration);

		// Speed is reset only when movement is switched on. A defender already running, for
		// example when retargeted to the exit, keeps its current speed.
		if(!MovementController.enabled)
		{
			MovementController.Speed = 0f;
			MovementController.enabled = true;
		}
	}
	
	private void AnimateRunning()
	{
		// Skips the switch if an attack or hit animation has already replaced the sprint.
		if(!AnimationController.IsAnimationClipPlaying(SprintAnimationName))
		{
			return;
		}

		AnimationController.PlayAnimationClipNamed(RunningAnimationName, AnimationController.Transition.PlayImmediately);	
	}

	public void AttackPlayer(PlayerController player)
	{
		// Ignores contact once the attack is used up, and ignores any player other than the
		// assigned one.
		if(!attackEnabled || player != Player)
		{
			return;
		}

		// Cleared before acting, so further contacts during this sortie do nothing.
		attackEnabled = false;

		Action action;
		
		if(AttackDelegates.TryGetValue(Player.IsDodgingFromPosition(transform.position), out action))
		{
			action();
		}
	}

	private void AttackPlayer()
	{
		// Stops movement so the defender stays in place during the attack animation.
		MovementController.enabled = false;

		AnimationController.PlayAnimationClipNamed(AttackAnimationName, AnimationController.Transition.CrossFade);
		DealBodycheck();
	}

	public void DealBodycheck()
	{
		if(Player == null)
		{
			return;
		}
		
		Player.DefenderDealtBodycheck(this);
	}

	public void MoveTowardsExit()
	{
		// Both a dodge and the end of the attack animation lead here. The check keeps a defender
		// already heading to the exit from restarting its sprint.
		if(LookAt.Target == ExitTransform)
		{
			return;
		}

		LookAt.Target = ExitTransform;
		StartRunning();
	}

	public void RemoveFromGameplay()
	{
		// Drops timers left pending from this sortie before the object is deactivated.
		CancelInvoke("StartRunning");
		CancelInvoke("AnimateRunning");

		gameObject.SetActive(false);
	}

	public void CollideWithBall(BallController ball)
	{
		// Slow balls and balls arriving during an ongoing hit animation are ignored, so a single
		// hit is not restarted.
		if(ball == null
		   || ball.RigidBody.velocity.magnitude < BallCollisionSpeedThreshold
		   || AnimationController.IsAnimationClipPlaying(HitAnimationName))
		{
			return;
		}
		
		CancelInvoke("StartRunning");
		CancelInvoke("AnimateRunning");
		
		MovementController.enabled = false;
		// Clearing the look target stops the defender turning while the hit plays.
		LookAt.Target = null;
		
		attackEnabled = false;
		AnimationController.PlayAnimationClipNamed(HitAnimationName, AnimationController.Transition.CrossFade);
	}

	public void CollisionBegan(PhysicsEventArgs args)
	{
		// Only contacts on the dedicated attack collider count. Other colliders on the defender
		// are ignored.
		if(args == null || args.OwnCollider != AttackCollider || args.OtherCollider == null)
		{
			return;
		}

		AttackPlayer(args.OtherCollider.GetComponent<PlayerController>());
	}

	public void CollisionEnded(PhysicsEventArgs args)
	{
		if(args == null || args.OwnCollider != AttackCollider || args.OtherCollider == null)
		{
			return;
		}
		
		PlayerController player = args.OtherCollider.GetComponent<PlayerController>();

		// Once the assigned player leaves the attack collider, it is forgotten, and DealBodycheck
		// then does nothing.
		if(player == Player)
		{
			Player = null;
		}
	}

	public void AnimationFinished(string animationClipName)
	{
		Action action;
		
		if(AnimationFinishedDelegates.TryGetValue(animationClipName, out action))
		{
			action();
		}
	}

	/// <summary>
	/// Returns null when the collider has no DefenderController.
	/// </summary>
	public static DefenderController GetController(Collider collider)
	{
		return collider.GetComponent<DefenderController>();
	}

	#endregion // Methods
}
