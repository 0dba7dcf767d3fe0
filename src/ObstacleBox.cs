/*
 * Box obstacle: a front hit kills the player, side hits only bump them, and the shield removes the
 * box, with every report carrying the lane read at Start.
 */
using DG.Tweening;
using UnityEngine;

public class ObstacleBox : IObstacleScirpt
{
    public ColliderTrigger HitLeftTrigger;
    public ColliderTrigger HitRightTrigger;
    
    protected override void Start()
    {
        base.Start();
        
        // The lane is read only once, here, so the box must already be at its final x when Start
        // runs.
        base.Init();

        HitLeftTrigger.SetEnterCallBack(OnPlayerHitSide);
        HitRightTrigger.SetEnterCallBack(OnPlayerHitSide);
    }

    void Update()
    {
        
    }

    private void OnPlayerHitSide(Collider other)
    {
        if (other.tag == "Player")
        {
            Singleton<PlayerController>.Instance.HitSide(PositionOfRoad);
        }
    }

    protected override void OnPlayerHit(Collider other)
    {
        if (other.tag == "Player")
        {
            Singleton<PlayerController>.Instance.HitDeath(PositionOfRoad);
        }
        else if (other.tag == "ShieldTrigger")
        {
            gameObject.SetActive(false);
        }
    }
}
