/*
 * Play sets the state, its timer and the named clip together. Update counts the timer down only
 * while it is positive and not paused. When it runs out, EndMove keeps Jump if the runner is in
 * the air; otherwise it plays Run and calls onStartRun, and an expired Roll then also calls
 * onRollEnd. SetIsGround reports contact with the ground, and a report of true after a report of
 * false ends a Jump. The pause, skateboard and run-speed setters only change Animator speed and
 * parameters.
 */
using System;
using UnityEngine;

/// <summary>
/// Drives the runner model's Animator and keeps the state the obstacles check. A roll and a lane move
/// last a set time; then the runner runs again, or is still in the jump while in the air.
/// </summary>
public class PlayerAnimatorController : MonoBehaviour
{
    public SkateboardAnimator SkateboardAnimator;
    public float RollTime = 0.8f;
    public float MoveSideTime = 0.2f; //與換道的時間一樣

    public AnimationStates CurrentAnimationState { get; private set; }

    private Animator animator;
    private Action onStartRun;
    private Action onRollEnd;
    /// <summary>
    /// Seconds left in a timed state; 0 means the state has no timer (Idle, Run, Jump, Death).
    /// </summary>
    private float stateTime;
    private bool isPause;
    private bool isGround = true;
    /// <summary>
    /// Set by a report that the runner is off the ground. A later report that it is on the ground
    /// then counts as a landing.
    /// </summary>
    private bool leftGround;
    private bool isSkateboard;

    void Awake()
    {
        animator = GetComponent<Animator>();
    }

    void Update()
    {
        // Timers hold while paused.
        if (isPause || stateTime <= 0) return;

        stateTime -= Time.deltaTime;
        if (stateTime > 0) return;

        // Read before EndMove replaces the state with Run or Jump.
        bool isRoll = CurrentAnimationState == AnimationStates.Roll;
        EndMove();
        if (isRoll && onRollEnd != null) onRollEnd();
    }

    private void EndMove()
    {
        stateTime = 0;
        if (!isGround)
        {
            CurrentAnimationState = AnimationStates.Jump;
            return;
        }
        Run();
        if (onStartRun != null) onStartRun();
    }

    private void Play(AnimationStates state, string animation, float time)
    {
        CurrentAnimationState = state;
        stateTime = time;
        animator.Play(animation);
    }

    public void Init()
    {
        isPause = false;
        isSkateboard = false;
        leftGround = false;
        animator.speed = 1;
        animator.SetBool("Skateboard", false);
        // A time of 0 also cancels any Roll or lane-move timer that is still running.
        Play(AnimationStates.Null, "Idle", 0);
    }

    public void Idle() => Play(AnimationStates.Null, "Idle", 0);

    public void Run() => Play(AnimationStates.Run, "Run", 0);

    public void Jump()
    {
        // Clearing this means a report of being on the ground that arrives before takeoff does not
        // end the new jump.
        leftGround = false;
        Play(AnimationStates.Jump, "Jump", 0);
        // The int Range excludes its upper bound, so the index is 0 to Count-1.
        SoundsManager.PlayJumpSound(UnityEngine.Random.Range(0, SoundsManager.Instance.JumpAudioClipList.Count));
    }

    public void Roll() => Play(AnimationStates.Roll, "Roll", RollTime);

    public void MoveLeft()
    {
        Play(AnimationStates.MoveSideLeft, "MoveLeft", MoveSideTime);
        if (isSkateboard) SkateboardAnimator.MoveLeft();
    }

    public void MoveRight()
    {
        Play(AnimationStates.MoveSideRight, "MoveRight", MoveSideTime);
        if (isSkateboard) SkateboardAnimator.MoveRight();
    }

    public void HitLeft() => Hit("HitLeft");

    public void HitRight() => Hit("HitRight");

    /// <summary>
    /// A bump ends a lane move at once.
    /// </summary>
    private void Hit(string trigger)
    {
        animator.SetTrigger(trigger);
        // EndMove zeroes stateTime, so Update's timer for the lane move will not fire again.
        if (CurrentAnimationState == AnimationStates.MoveSideLeft || CurrentAnimationState == AnimationStates.MoveSideRight) EndMove();
    }

    public void SetDeath() => Play(AnimationStates.Death, "Death", 0);

    /// <summary>
    /// Landing after a jump is back to Run.
    /// </summary>
    public void SetIsGround(bool grounded)
    {
        animator.SetBool("IsGround", grounded);
        isGround = grounded;
        if (!grounded)
        {
            leftGround = true;
        }
        else if (leftGround)
        {
            leftGround = false;
            // Only a Jump ends on landing; a Roll started in the air keeps its timer.
            if (CurrentAnimationState == AnimationStates.Jump) EndMove();
        }
    }

    public void ShowSkateboard()
    {
        isSkateboard = true;
        animator.SetBool("Skateboard", true);
    }

    public void HideSkateboard()
    {
        isSkateboard = false;
        animator.SetBool("Skateboard", false);
    }

    public void SetPause()
    {
        isPause = true;
        // Speed 0 freezes the clip, and isPause stops Update's countdown, so a Roll resumes with
        // the time it had left.
        animator.speed = 0;
    }

    public void SetResume()
    {
        isPause = false;
        animator.speed = 1;
    }

    public void SetRunSpeed(float speed) => animator.SetFloat("RunSpeed", speed);

    public void SetOnStartRun(Action callback) => onStartRun = callback;

    public void SetOnRollEnd(Action callback) => onRollEnd = callback;
}
