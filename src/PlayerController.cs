/*
 * Drives a three-lane runner character. Each LateUpdate moves the CharacterController forward at
 * CurrentSpeed and applies gravity, pulling harder while rolling, and reports ground/air changes
 * through IsGrounded. Swipes from InputManager become a jump, a roll or a lane change. A lane
 * change tweens local X to the lane's integer value times TrackSpacing. HitSide and HitDeath
 * handle collisions, and the shield and skateboard props depend on DOTween tweens. Pause, resume,
 * restart and HideAllPropsEffect stop or restart those tweens. Speed ramps with distance unless
 * the first-play guide is slowing the run to a halt.
 */
using DG.Tweening;
using UnityEngine;

public class PlayerController : Singleton<PlayerController>
{
    public CharacterController Player;

    public PlayerChangeCloth PlayerCloth;

    public Vector3 StartPosition;
    public Vector3 StartRotation;

    public float GravityValue = -9.85f;
    public float JumpForce = 5;
    public float Speed;
    /// <summary>
    /// Lane X position is (int)PlayerPos * TrackSpacing; for example, a lane value of -1 with the
    /// default spacing puts the player at X = -1.4.
    /// </summary>
    public float TrackSpacing = 1.4f;

    public PlayerAnimatorController PlayerAnimator;
    public SkateboardAnimator SkateboardAnim;

    PlayerEffect playerEffect;

    public float CurrentSpeed { get; private set; } //當前速度
    public AnimationStates CurrentAnimationState
    {
        get
        {
            return PlayerAnimator.CurrentAnimationState;
        }
    }
    /// <summary>
    /// The getter reads the controller directly. The setter compares against the cached isGrounded
    /// field, so the landing and floating handlers fire only on a change. Assigning isGrounded
    /// directly, as the reset methods do, changes the state without firing them.
    /// </summary>
    public bool IsGrounded
    {
        get
        {
            return Player.isGrounded;

        }
        set
        {
            if (isGrounded != value)
            {
                isGrounded = value;

                if (value)
                {
                    OnPlayerHitGround();
                }
                else
                {
                    OnPlayerFloated();
                }
            }
        }
    }




    bool isGrounded = true;

    public bool IsSkateboard { get; private set; }

    Tweener playerTweener;

    public TrackPositions PlayerPos { get; private set; }

    Vector3 moveVelocity;

    bool isJump = false;

    public bool HaveShield { get; private set; }
    System.Action playerHitCallback;
    /// <summary>
    /// While true, LateUpdate skips all movement and Jump/Roll are ignored; the skateboard tweens
    /// move the transform instead.
    /// </summary>
    bool isFlying = false;

    Vector3 lastDeathPos;

    Tweener flyTweener;
    Tweener flyTweener2;

    private void Start()
    {
        playerEffect = GetComponent<PlayerEffect>();
        PlayerPos = TrackPositions.Middle;
        InputManager.Instance.SetDragEndCallback(DragGestureCallBack);
        moveVelocity = Vector3.zero;
        PlayerAnimator.SetOnStartRun(OnPlayerRun);
        PlayerAnimator.SetOnRollEnd(OnRollEnd);
        //如果指定Cloth不等於空 那就穿裝備
        if (StorageData.CurrentCloth != string.Empty)
        {
            // Resources.Load returns null for a missing asset, and ChangeCloth(null) then takes
            // clothing off instead of dressing.
            Transform cloth = Resources.Load<Transform>("服装/" + StorageData.CurrentCloth);
            ChangeCloth(cloth);
        }
    }



    Tweener guideTweener;
    bool isGuiding;
    DragDirectionEnum guideDirection;

    public void RunToStartPoint(TweenCallback run)
    {
        //玩家開始跑
        PlayerAnimator.Init();
        PlayerAnimator.Run();
        PlayerAnimator.SetIsGround(true);
        // Rotates to face forward first, then moves to the start point over one second, and only
        // then invokes the caller's callback.
        transform.DORotate(Vector3.zero, 0.3f).OnComplete(() =>
        {
            transform.DOMove(new Vector3(0, 0.03f, 0), 1).OnComplete(run);
        }
        );
        CurrentSpeed = Speed;
        isGrounded = true;
    }

    /// <summary>
    /// 复活
    /// </summary>
    public void Resurrection()
    {
        //玩家開始跑
        PlayerAnimator.Run();

        // Returns to the position recorded by HitDeath, which was already lowered to ground
        // height.
        Player.transform.DOMove(lastDeathPos, 0.1f, false);
        isGrounded = true;
    }

    private void LateUpdate()
    {
        if (!GameController.Instance.IsGameRunning) return;
        if (isFlying) return;

        //### Set Run (always)
        moveVelocity.z = CurrentSpeed;
        moveVelocity.x = 0;

        // Moves before the vertical velocity is recomputed, so each frame uses the y velocity from
        // the previous frame.
        Player.Move(moveVelocity * Time.deltaTime);

        //### Set Jump
        moveVelocity = Player.velocity;

        //滑行時判斷
        if (CurrentAnimationState == AnimationStates.Roll && !isJump)
        {
            // Rolling without a jump applies ten times the gravity to pull the player down fast;
            // with the default value that is -98.5 per second.
            moveVelocity.y += GravityValue * Time.deltaTime * 10;
        }
        else
        {
            //判斷是否可以跳了
            if (Player.isGrounded)
            {
                // Zeroing y on every grounded frame keeps gravity from piling up while standing on
                // the ground.
                moveVelocity.y = 0;
                isJump = false;

            }
            moveVelocity.y += GravityValue * Time.deltaTime;
        }

        //### Other
        PlayerAnimator.SetIsGround(Player.isGrounded);
        // Goes through the property setter so landing effects and sound play only once per
        // landing.
        IsGrounded = Player.isGrounded;

        //Update Speed
        UpdateSpeed();
    }

    //滑動事件
    private void DragGestureCallBack(DragDirectionEnum direction)
    {
        //check 玩家是否看過導覽
        if (!StorageData.HaveGuideBefore)
        {
            // Until the player has seen the guide, swipes are ignored except the single direction
            // the guide is waiting for. That swipe ends the guide, and from then on UpdateSpeed
            // can resume changing the speed.
            if (!isGuiding || this.guideDirection != direction) return;
            isGuiding = false;
            guideTweener.Kill();
            GameUIManager.Instance.HideDirectionGuide();
        }


        if (GameController.Instance.IsGameRunning == false) return;

        switch (direction)
        {
            case DragDirectionEnum.Up:
                Jump();
                break;
            case DragDirectionEnum.Down:
                Roll();
                break;
            case DragDirectionEnum.Left:
                MoveLeft();
                break;
            case DragDirectionEnum.Right:
                MoveRight();
                break;
            default:
                break;
        }
    }

    public void ShowCoinEffect() => playerEffect.ShowGetCoin();

    public void ShowMagnetEffect(float time) => playerEffect.ShowMagnet(time);

    public void ShowShieldEffect(float time)
    {
        HaveShield = true;
        playerEffect.ShowShield(time, ShieldTimeEnd);
    }

    public void ShieldTimeEnd()
    {
        GameController.Instance.HideShield();
        HaveShield = false;
    }

    public void ShowSkateboard(float time)
    {
        isFlying = true;
        IsSkateboard = true;
        playerEffect.HideRollEffect();
        PlayerAnimator.ShowSkateboard();
        SkateboardAnim.gameObject.SetActive(true);
        SkateboardAnim.Run(0f);

        // Rises to y 8.4 and moves 10 units forward over one second, then cruises at 1.5 times the
        // current speed for the given time. For example, at a speed of 10 and a time of 5, the
        // player covers 75 units in 5 seconds. It then lands and gets a 3-second shield.
        flyTweener = transform.DOMoveY(8.4f, 1).SetEase(Ease.Linear);
        flyTweener2 = transform.DOMoveZ(transform.position.z + 10, 1).SetEase(Ease.Linear);

        flyTweener2.OnComplete(() =>
        {
            // flyTweener is reassigned here, so HideAllPropsEffect and pause stop whichever flight
            // stage is running.
            flyTweener = transform.DOMoveZ(transform.position.z + CurrentSpeed * 1.5f * time, time).SetEase(Ease.Linear).OnComplete(() =>
            {
                isFlying = false;
                SkateboardAnim.gameObject.SetActive(false);
                PlayerAnimator.HideSkateboard();
                ShowShieldEffect(3);
            });
        });
    }

    public void HideAllPropsEffect()
    {
        isFlying = false;
        IsSkateboard = false;
        SkateboardAnim.gameObject.SetActive(false);
        PlayerAnimator.HideSkateboard();
        if (flyTweener != null)
            flyTweener.Kill();
        if (flyTweener2 != null)
            flyTweener2.Kill();
        playerEffect.HideMagnetWithoutEffect();
        playerEffect.HideShieldWithoutEffect();
    }

    public void HitSide(TrackPositions pos)
    {
        if (GameController.Instance.IsGameRunning == false) return;

        // A side hit while moving toward the obstacle's lane reverses the lane change. MoveLeft
        // had decremented PlayerPos, so adding 1 here restores the previous lane.
        if (pos == PlayerPos && CurrentAnimationState == AnimationStates.MoveSideLeft)
        {
            PlayerAnimator.HitLeft();

            PlayerPos = PlayerPos + 1;
            if (playerHitCallback != null)
            {
                playerHitCallback();
            }
        }
        else if (pos == PlayerPos && CurrentAnimationState == AnimationStates.MoveSideRight)
        {
            PlayerAnimator.HitRight();

            PlayerPos = PlayerPos - 1;
            if (playerHitCallback != null)
            {
                playerHitCallback();
            }
        }

        if (playerTweener != null)
            playerTweener.Kill();

        // The lane tween is restarted even without a matching hit, snapping X to the current lane
        // in 0.1 seconds.
        playerTweener = Player.transform.DOLocalMoveX((int)PlayerPos * TrackSpacing, 0.1f, false);//玩家被撞飛
    }

    public void HitDeath(TrackPositions pos)
    {
        if (GameController.Instance.IsGameRunning == false) return;

        // A shield absorbs exactly one hit and is used up by it, but the hit callback still runs.
        if (HaveShield)
        {
            playerEffect.ShieldHit();
            HaveShield = false;
        }
        else
        {
            // Moving sideways into an obstacle in a different lane counts only as a bump, not a
            // death.
            if (CurrentAnimationState == AnimationStates.MoveSideLeft && PlayerPos != pos)
            {
                PlayerAnimator.HitLeft();
            }
            else if (CurrentAnimationState == AnimationStates.MoveSideRight && PlayerPos != pos)
            {
                PlayerAnimator.HitRight();
            }
            else
            {
                PlayerAnimator.SetDeath();

                GameController.Instance.SetGameOver();
                lastDeathPos = transform.position;

                // Death position is stored at ground height for Resurrection.
                lastDeathPos.y = 0.03f;
                // Moves the player to a fixed offset from the main camera.
                Vector3 movePos = Camera.main.transform.position + new Vector3(-0.08f, -0.99f, 5.63f);

                Player.transform.DOMove(movePos, 0.1f, false);

                SoundsManager.PlayDeathSound();
            }
        }

        if (playerHitCallback != null)
        {
            playerHitCallback();
        }
    }

    //跳
    public void Jump()
    {
        if (Player.isGrounded && !isFlying)
        {
            PlayerAnimator.Jump();
            isJump = true;
            moveVelocity.y = JumpForce;
            playerEffect.HideRollEffect();

            //隱藏左右移動特效（因為跳起來了）
            playerEffect.HideMoveSideEffect();
        }
    }

    //滾
    public void Roll()
    {
        if (isFlying) return;
        // Clearing isJump lets the stronger roll gravity take over even in mid-air.
        isJump = false;
        PlayerAnimator.Roll();
        if (IsGrounded) playerEffect.ShowRollEffect();
        SoundsManager.PlayRollSound();
    }

    //向左
    public void MoveLeft()
    {

        // At the leftmost lane a left swipe plays a bump and fires the hit callback instead of
        // moving; the sound plays in both cases.
        if (PlayerPos != TrackPositions.Left)
        {
            PlayerPos = PlayerPos - 1;
            PlayerAnimator.MoveLeft();

            if (playerTweener != null)
                playerTweener.Kill();

            // Killing the previous tween first lets quick swipes retarget the newest lane without
            // two tweens competing.
            playerTweener = Player.transform.DOLocalMoveX((int)PlayerPos * TrackSpacing, 0.2f, false);

            if (Player.isGrounded)
            {
                playerEffect.ShowMoveSideEffect();

            }
        }
        //hit side
        else
        {
            PlayerAnimator.HitLeft();

            if (playerHitCallback != null)
            {
                playerHitCallback();
            }
        }
        SoundsManager.PlayJumpSideSound();
    }

    //右
    public void MoveRight()
    {
        if (PlayerPos != TrackPositions.Right)
        {
            PlayerPos = PlayerPos + 1;
            PlayerAnimator.MoveRight();

            if (playerTweener != null)
                playerTweener.Kill();

            playerTweener = Player.transform.DOLocalMoveX((int)PlayerPos * TrackSpacing, 0.2f, false);

            if (Player.isGrounded)
            {
                playerEffect.ShowMoveSideEffect();

            }
        }
        //hit side
        else
        {
            PlayerAnimator.HitRight();

            if (playerHitCallback != null)
            {
                playerHitCallback();
            }
        }

        SoundsManager.PlayJumpSideSound();
    }

    //暫停
    public void GamePause()
    {
        PlayerAnimator.SetPause();

        // Only the flight tweens are paused; the lane-change tween keeps running.
        if (flyTweener != null && flyTweener.IsPlaying())
        {
            flyTweener.Pause();
        }
        if (flyTweener2 != null && flyTweener2.IsPlaying())
        {
            flyTweener2.Pause();
        };


    }

    //繼續
    public void GameResume()
    {
        PlayerAnimator.SetResume();

        if (flyTweener != null && !flyTweener.IsComplete())
        {
            flyTweener.Play();
        };
        if (flyTweener2 != null && !flyTweener2.IsComplete())
        {
            flyTweener2.Play();
        };
    }

    //重啟
    public void GameRestart()
    {
        HideAllPropsEffect();

        CurrentSpeed = Speed;
        transform.position = Vector3.zero;
        transform.position += Vector3.up * 0.03f;
        PlayerPos = TrackPositions.Middle;

        HaveShield = false;
        // Reset directly so restarting does not trigger the landing effect.
        isGrounded = true;

        PlayerAnimator.Init();
        PlayerAnimator.Run();
    }

    //更改遊戲模式至Menu
    public void ChangeToWelcomViewState()
    {
        HideAllPropsEffect();

        HaveShield = false;

        transform.position = StartPosition;
        transform.rotation = Quaternion.Euler(StartRotation);

        PlayerAnimator.Idle();
        PlayerAnimator.SetResume();
    }

    public void ChangeCloth(Transform cloth)
    {
        // A null outfit means undressing.
        if (cloth == null)
        {
            PlayerCloth.TakeOffCloth();
        }
        else
        {
            PlayerCloth.ChangeCloth(cloth);
        }
    }


    public void SetOnPlayerHitCallback(System.Action callback)
    {
        // Only one callback is kept, and each call replaces the previous one.
        playerHitCallback = callback;
    }

    //玩家跑到的時刻
    private void OnPlayerRun()
    {

        playerEffect.HideMoveSideEffect();
    }

    //玩家落地的時刻
    private void OnPlayerHitGround()
    {
        playerEffect.ShowHitGroundEffect();
        SoundsManager.PlayHitGroundSound();
        if (IsSkateboard)
        {
            IsSkateboard = false;
        }


    }

    //玩家飛起來了
    private void OnPlayerFloated()
    {

    }

    private void OnRollEnd()
    {
        playerEffect.HideRollEffect();
    }

    public void UpdateSpeed()
    {
        if (isGuiding) return;
        // Speed rises linearly with distance up to double at z = 3000 and then stays at that
        // value. For example, with Speed 10 at z 1500, CurrentSpeed is 15 and the animator speed
        // is 1 + (1.5 - 1) / 2 = 1.25.
        if (transform.position.z <= 3000)
        {
            CurrentSpeed = Speed + Speed * (transform.position.z / 3000);
            PlayerAnimator.SetRunSpeed(1 + (CurrentSpeed / Speed - 1) / 2);
        }
    }

    /// <summary>
    /// //導航說明
    /// </summary>
    public void SetGuideDirection(DragDirectionEnum dragDirection)
    {

        guideDirection = dragDirection;
        isGuiding = true;
        // Slows CurrentSpeed to zero over 0.2 seconds while the animator speed drops from half of
        // normal to zero. isGuiding stops UpdateSpeed from undoing the slowdown.
        guideTweener = DOTween.To(
                        x => CurrentSpeed = x,
                        CurrentSpeed,
                        0,
                        0.2f
                    ).OnUpdate(() =>
                    {
                        PlayerAnimator.SetRunSpeed(CurrentSpeed / Speed / 2f);
                    });
    }
}
