/*
 * Runs one player's throw, dodge and hit cycle on top of an AnimationController, and keeps a ball
 * parked at the placeholder. Throw starts a loading clip and schedules ThrowFinished after
 * ThrowDuration; while that call is pending the player counts as throwing. AnimationFinished
 * dispatches by clip name. A finished loading clip plays the matching shooting clip, frees the
 * ball, has the stored ThrowInputCalculator launch it and drops the reference. ThrowFinished then
 * creates and parks a new ball and raises ReadyForNextThrow, while dodge, hit and stand-up clips
 * chain back to idle.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(AnimationController))]
[RequireComponent(typeof(AudioSource))]
public class PlayerController : MonoBehaviour
{
    public event EventHandler PerformedThrow;
    public event EventHandler ReadyForNextThrow;

    public delegate void EventHandler(object sender, PlayerEventArgs args);

    /// <summary>
    /// Clip names are built by appending these suffixes to a base name, e.g. a base name Kick gives
    /// Kick Loading and Kick Shooting.
    /// </summary>
    public const string LoadingAnimationSuffix = " Loading";
    public const string ShootingAnimationSuffix = " Shooting";

    /// <summary>
    /// Must equal the name of ThrowFinished, because Invoke, CancelInvoke and IsInvoking find the
    /// method by this string.
    /// </summary>
    private const string ThrowingFinishedMethodName = "ThrowFinished";

    // To be set in editor.
    [SerializeField]
    private string idleAnimationName;
    
    // To be set in editor.
    [SerializeField]
    private string dodgeLeftAnimationName;
    
    // To be set in editor.
    [SerializeField]
    private string dodgeRightAnimationName;
    
    // To be set in editor.
    [SerializeField]
    private string hitAnimationName;
    
    // To be set in editor.
    [SerializeField]
    private string standUpAnimationName;
    
    // To be set in editor.
    [SerializeField]
    private string underhandAnimationName;
    
    // To be set in editor.
    [SerializeField]
    private string sidearmAnimationName;

    private List<string> loadingAnimationNames;
    private List<string> shootingAnimationNames;
    private Dictionary<string, string> shootingAnimationNameFromLoading;
    
    // To be set in editor.
    [SerializeField]
    private float throwDuration;

    private Dictionary<string, AnimationEventHandler> animationEventHandlersByClipName;

    // To be set in editor.
    [SerializeField]
    private BallController ballControllerPrefab;
    
    private BallController ballController;
    
    // To be set in editor.
    [SerializeField]
    private Transform ballPlaceholder;

    private bool playing;
    
    private string IdleAnimationName
    {
        get
        {
            return idleAnimationName;
        }
    }
    
    public string DodgeLeftAnimationName
    {
        get
        {
            return dodgeLeftAnimationName;
        }
    }
    
    public string DodgeRightAnimationName
    {
        get
        {
            return dodgeRightAnimationName;
        }
    }
    
    public string HitAnimationName
    {
        get
        {
            return hitAnimationName;
        }
    }
    
    public string StandUpAnimationName
    {
        get
        {
            return standUpAnimationName;
        }
    }
    
    public string UnderhandAnimationName
    {
        get
        {
            return underhandAnimationName;
        }
    }
    
    public string SidearmAnimationName
    {
        get
        {
            return sidearmAnimationName;
        }
    }

    /// <summary>
    /// Built once on first read from the serialized names; later changes to those names are not
    /// reflected here or in the other lazily built tables.
    /// </summary>
    private List<string> LoadingAnimationNames
    {
        get
        {
            if (loadingAnimationNames == null)
            {
                loadingAnimationNames = new List<string>();
                loadingAnimationNames.Add(UnderhandAnimationName + LoadingAnimationSuffix);
                loadingAnimationNames.Add(SidearmAnimationName + LoadingAnimationSuffix);
            }
            
            return loadingAnimationNames;
        }
    }

    private List<string> ShootingAnimationNames
    {
        get
        {
            if (shootingAnimationNames == null)
            {
                shootingAnimationNames = new List<string>();
                shootingAnimationNames.Add(UnderhandAnimationName + ShootingAnimationSuffix);
                shootingAnimationNames.Add(SidearmAnimationName + ShootingAnimationSuffix);
            }
            
            return shootingAnimationNames;
        }
    }
    
    public Dictionary<string, string> ShootingAnimationNameFromLoading
    {
        get
        {
            if (shootingAnimationNameFromLoading == null)
            {
                shootingAnimationNameFromLoading = new Dictionary<string, string>();
                // Maps each style's loading clip to that style's shooting clip;
                // ThrowingAnimationFinished looks up the finished clip here.
                shootingAnimationNameFromLoading[UnderhandAnimationName + LoadingAnimationSuffix] =
                    UnderhandAnimationName + ShootingAnimationSuffix;
                shootingAnimationNameFromLoading[SidearmAnimationName + LoadingAnimationSuffix] =
                    SidearmAnimationName + ShootingAnimationSuffix;
            }
            
            return shootingAnimationNameFromLoading;
        }
    }

    public float ThrowDuration
    {
        get
        {
            return throwDuration;
        }
    }

    private Dictionary<string, AnimationEventHandler> AnimationEventHandlersByClipName
    {
        get
        {
            // Keys are clip names. If two editor names coincide, the later assignment wins; for
            // example, a hit clip sharing a dodge clip's name gets HitAnimationFinished. Clips
            // missing from this table are ignored by AnimationFinished.
            if (animationEventHandlersByClipName == null)
            {
                animationEventHandlersByClipName = new Dictionary<string, AnimationEventHandler>();
                foreach (string loadingAnimationName in LoadingAnimationNames)
                {
                    animationEventHandlersByClipName[loadingAnimationName] = ThrowingAnimationFinished;
                }
                foreach (string shootingAnimationName in ShootingAnimationNames)
                {
                    animationEventHandlersByClipName[shootingAnimationName] = ShootingAnimationFinished;
                }
                animationEventHandlersByClipName[DodgeLeftAnimationName] = DodgeAnimationFinished;
                animationEventHandlersByClipName[DodgeRightAnimationName] = DodgeAnimationFinished;
                animationEventHandlersByClipName[HitAnimationName] = HitAnimationFinished;
                animationEventHandlersByClipName[StandUpAnimationName] = StandUpAnimationFinished;
            }
            
            return animationEventHandlersByClipName;
        }
    }

    public BallController BallController
    {
        get
        {
            // Creates a ball from the prefab whenever none is held, including right after
            // ReleaseBall, and makes this player its owner.
            if (ballController == null)
            {
                ballController = Instantiate(ballControllerPrefab) as BallController;
                ballController.Owner = this;
            }
            
            return ballController;
        }
    }
    
    public Rigidbody BallRigidBody
    {
        get
        {
            // Reads the field directly, so unlike BallController it never creates a ball.
            return ballController.RigidBody;
        }
    }

    public Transform BallPlaceholder
    {
        get
        {
            return ballPlaceholder;
        }
    }

    private bool Throwing
    {
        get
        {
            // The player counts as throwing exactly while the ThrowFinished call scheduled by
            // Throw is pending.
            return IsInvoking(ThrowingFinishedMethodName);
        }
    }

    public bool Playing
    {
        get
        {
            return playing;
        }
        set
        {
            playing = value;
        }
    }

    public bool CanThrow
    {
        get
        {
            return (Playing && !Throwing && !IsBeingHit);
        }
    }
    
    public AnimationController AnimationController
    {
        get
        {
            return GetComponent<AnimationController>();
        }
    }

    private ThrowInputCalculator LastThrowInputCalculator
    {
        get;
        set;
    }
    
    public string LastThrowAnimationName
    {
        get
        {
            if (LastThrowInputCalculator == null)
            {
                return null;
            }
            return LastThrowInputCalculator.AnimationName;
        }
    }

    public bool CanDodge
    {
        get
        {
            return (Playing && !Throwing && !IsBeingHit && !IsDodging);
        }
    }

    public bool IsDodging
    {
        get
        {
            return (IsDodgingLeft || IsDodgingRight);
        }
    }
    
    public bool IsDodgingLeft
    {
        get
        {
            return AnimationController.IsAnimationClipPlaying(DodgeLeftAnimationName);
        }
    }

    public bool IsDodgingRight
    {
        get
        {
            return AnimationController.IsAnimationClipPlaying(DodgeRightAnimationName);
        }
    }

    public bool IsBeingHit
    {
        get
        {
            return AnimationController.IsAnimationClipPlaying(HitAnimationName);
        }
    }

    public AudioSource AudioSource
    {
        get
        {
            return GetComponent<AudioSource>();
        }
    }
    
    public void Start()
    {
        AttachBallToPlaceholder();
    }

    public void Update()
    {
        // Re-parks the ball every frame outside a throw, so the held ball stays at the
        // placeholder.
        AttachBallToPlaceholderIfNeeded();
    }

    public void Throw(ThrowInputCalculator throwInputCalculator)
    {
        if (!CanThrow)
        {
            return;
        }
        
        // Cancelling first leaves at most one ThrowFinished pending.
        CancelInvoke(ThrowingFinishedMethodName);
        Invoke(ThrowingFinishedMethodName, ThrowDuration);
        
        // Kept after this call so ThrowingAnimationFinished can launch the ball and
        // LastThrowAnimationName can report the style.
        LastThrowInputCalculator = throwInputCalculator;
        // The resulting clip name must be one of LoadingAnimationNames, or AnimationFinished will
        // not continue the throw when the clip ends.
        AnimationController.PlayAnimationClipNamed(throwInputCalculator.AnimationName + LoadingAnimationSuffix,
            AnimationController.Transition.CrossFade);
        NotifyEvent(PerformedThrow, new PlayerEventArgs(this));
    }

    private void NotifyEvent(EventHandler handler, PlayerEventArgs args)
    {
        // An event with no subscribers is null, so raising it without this check would throw.
        if (handler != null)
        {
            handler(this, args);
        }
    }

    public void ThrowFinished()
    {
        AttachBallToPlaceholder();
        NotifyEvent(ReadyForNextThrow, new PlayerEventArgs(this));
    }

    private void AttachBallToPlaceholder()
    {
        BallController.SetKinematic(true, BallPlaceholder);
        BallController.TrailRendererEnabled = false;
    }

    private void AttachBallToPlaceholderIfNeeded()
    {
        if (!Throwing)
        {
            AttachBallToPlaceholder();
        }
    }

    public void DodgeLeft()
    {
        if (!CanDodge)
        {
            return;
        }

        AnimationController.PlayAnimationClipNamed(DodgeLeftAnimationName,
            AnimationController.Transition.PlayImmediately);
    }
    
    public void DodgeRight()
    {
        if (!CanDodge)
        {
            return;
        }

        AnimationController.PlayAnimationClipNamed(DodgeRightAnimationName,
            AnimationController.Transition.PlayImmediately);
    }

    public void DefenderDealtBodycheck(DefenderController defender)
    {
        // Ignored when the player is already dodging away from the defender's side or is already
        // playing the hit clip.
        if (defender == null || IsDodgingFromPosition(defender.transform.position) || IsBeingHit)
        {
            return;
        }

        AnimationController.PlayAnimationClipNamed(HitAnimationName, AnimationController.Transition.CrossFade);
    }
    
    public bool IsDodgingFromPosition(Vector3 position)
    {
        // Works in the player's local space. A point with local x > 0 is avoided only by dodging
        // left, and any other point, x = 0 included, only by dodging right. For example, local x =
        // 2 needs IsDodgingLeft.
        Vector3 localPosition = transform.InverseTransformPoint(position);
        bool isRight = (localPosition.x > 0);
        return (isRight ? IsDodgingLeft : IsDodgingRight);
    }
    
    public void AnimationFinished(string animationClipName)
    {
        AnimationEventHandler handler;
        if (AnimationEventHandlersByClipName.TryGetValue(animationClipName, out handler))
        {
            handler(animationClipName);
        }
    }

    private void ThrowingAnimationFinished(string animationClipName)
    {
        // A hit during the loading clip stops the release: the ball stays parked and ThrowFinished
        // still fires at its scheduled time.
        if (IsBeingHit)
        {
            return;
        }
        
        // This handler is registered only for loading clip names, so the lookup finds a key.
        AnimationController.PlayAnimationClipNamed(ShootingAnimationNameFromLoading[animationClipName],
            AnimationController.Transition.PlayImmediately);
        AudioSource.Play();
        
        // ReleaseBall must come last, because each BallController access before it has to return
        // the ball being thrown. After it, the next access creates a replacement.
        BallController.SetKinematic(false);
        BallController.TrailRendererEnabled = true;
        BallController.BeginShot();
        if (LastThrowInputCalculator != null)
        {
            LastThrowInputCalculator.CalculateThrow(BallController);
        }
        ReleaseBall();
    }

    private void ReleaseBall()
    {
        // Only drops the reference; the released ball keeps moving on its own.
        ballController = null;
    }
    
    private void ShootingAnimationFinished(string animationClipName)
    {
        // Skipped when a new throw is under way or a hit has taken over, so idle does not cut
        // those clips short.
        if (Throwing || IsBeingHit)
        {
            return;
        }
        
        AnimationController.PlayAnimationClipNamed(IdleAnimationName, AnimationController.Transition.CrossFade);
    }

    private void DodgeAnimationFinished(string animationClipName)
    {
        if (Throwing)
        {
            return;
        }

        AnimationController.PlayAnimationClipNamed(IdleAnimationName, AnimationController.Transition.CrossFade);
    }

    private void HitAnimationFinished(string animationClipName)
    {
        // A hit is always followed by stand-up, then idle.
        AnimationController.PlayAnimationClipNamed(StandUpAnimationName, AnimationController.Transition.CrossFade);
    }

    private void StandUpAnimationFinished(string animationClipName)
    {
        AnimationController.PlayAnimationClipNamed(IdleAnimationName, AnimationController.Transition.CrossFade);
    }

    public delegate void AnimationEventHandler(string animationClipName);
}
