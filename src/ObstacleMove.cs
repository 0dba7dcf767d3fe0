/*
 * Obstacle that starts moving once a collider tagged DynamicObstacleTrigger enters. Init(player)
 * must run before then, because Start does not set the lane or the player transform. The player
 * dies on contact unless their current animation is listed in PassAnimation.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleMove : IObstacleScirpt
{
    public Transform ObstacleTransfrom;

    public List<AnimationStates> PassAnimation;

    private bool isMoving = false;
    private Transform playerTransform;

    protected override void Start()
    {
        base.Start();
    }

    public void Init(Transform player)
    {
        base.Init();
        ObstacleTransfrom.position = transform.position;
        isMoving = false;
        playerTransform = player;
    }
    private void OnEnable()
    {
        // Resetting here means a re-enabled obstacle stays still until it is triggered again.
        isMoving = false;
    }
    void Update()
    {
        if (isMoving)
        {
            // Mirrors the player's z about this object's z, so the visual closes in as fast as the
            // player advances; for example, root z 50 with player z 30 gives 70, player z 40 gives
            // 60, and they meet at 50.
            ObstacleTransfrom.position = new Vector3(transform.position.x, transform.position.y, transform.position.z * 2f - playerTransform.position.z);
        }
    }
    protected override void OnPlayerHit(Collider other)
    {
        if (other.tag == "Player")
        {
            if (!PassAnimation.Contains(Singleton<PlayerController>.Instance.CurrentAnimationState))
            {
                Singleton<PlayerController>.Instance.HitDeath(PositionOfRoad);
            }
        }
        else if (other.tag == "DynamicObstacleTrigger")
        {
            isMoving = true;
        }
        else if (other.tag == "ShieldTrigger")
        {
            isMoving = false;
            gameObject.SetActive(false);
        }
    }
}
