/*
 * Base for collectible props: Start routes the hit trigger's enter event to the overridable
 * OnPlayerHit, and Init stores the callback that a subclass calls with its own transform when it
 * is collected.
 */
using DG.Tweening;
using System;
using UnityEngine;

public class IPropsScript : MonoBehaviour
{
    public ColliderTrigger HitTrigger;

    protected Action<Transform> DestroyCallBack;
    
    public TrackPositions PositionOfRoad
    {
        get;
        private set;
    }

    protected virtual void Start()
    {
        if (HitTrigger != null)
        {
            HitTrigger.SetEnterCallBack(OnPlayerHit);
        }
    }

    public virtual void Init(Action<Transform> destroyAction)
    {
        DestroyCallBack = destroyAction;
    }

    void Update()
    {
        
    }

    protected virtual void OnPlayerHit(Collider other)
    {
        
    }
}
