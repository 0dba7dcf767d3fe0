/*
 * Static obstacle that fixes its lane at Start. It kills the player on contact unless their
 * current animation is in PassAnimation, and it deactivates itself when the shield trigger touches
 * it.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ObstacleSimple : IObstacleScirpt
{
    public List<AnimationStates> PassAnimation;

    protected override void Start()
    {
        base.Start();

        base.Init();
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
        else if (other.tag == "ShieldTrigger")
        {
            gameObject.SetActive(false);
        }
    }
}
