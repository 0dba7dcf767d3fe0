/*
 * Coin prop that adds one coin and passes its transform to the destroy callback when the player
 * touches it, and that accelerates toward the player once a collider tagged MagnetTrigger enters.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class PropsCoin : IPropsScript
{
    public Animator CoinAnimator;

    private bool flyToPlayer = false;
    private float flySpeed = 0;

    public void Init(Action<Transform> destroyAction, float animTime)
    {
        flyToPlayer = false;
        flySpeed = 0;
        DestroyCallBack = destroyAction;
        // animTime is a normalized start time that offsets where the Coin animation begins within
        // its cycle.
        CoinAnimator.Play("Coin", 0, animTime);
    }

    protected override void OnPlayerHit(Collider other)
    {
        if (other.tag == "Player")
        {
            Singleton<GameController>.Instance.AddCoin(1);

            flyToPlayer = false;
            flySpeed = 0;

            if (DestroyCallBack != null)
            {
                DestroyCallBack(transform);
            }
        }
        else if (other.tag == "MagnetTrigger")
        {
            flyToPlayer = true;
        }
    }

    void Update()
    {
        if (flyToPlayer)
        {
            // flySpeed caps the distance moved each frame and grows by 10 per second; at 60 fps it
            // is about 0.17 after one frame and 10 after one second.
            flySpeed += 10 * Time.deltaTime;
            transform.position = Vector3.MoveTowards(transform.position, Singleton<PlayerController>.Instance.transform.position, flySpeed);
        }
    }
}
