/*
 * Base for lane obstacles: Start hooks the hit trigger's enter event to the overridable
 * OnPlayerHit, and Init works out the lane from the x position, which subclasses report to the
 * player controller.
 */
using DG.Tweening;
using UnityEngine;

public class IObstacleScirpt : MonoBehaviour
{
    public ColliderTrigger HitTrigger;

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

    /// <summary>
    /// 根据gameobject的位置确定车道
    /// </summary>
    public virtual void Init()
    {
        // The limits are exclusive, so an x of exactly 1 or -1 counts as Middle; for example, x 2
        // gives Right and x -0.5 gives Middle.
        if (transform.position.x > 1f)
        {
            PositionOfRoad = TrackPositions.Right;
        }
        else if (transform.position.x < -1f)
        {
            PositionOfRoad = TrackPositions.Left;
        }
        else
        {
            PositionOfRoad = TrackPositions.Middle;
        }
    }

    void Update()
    {
        
    }
    
    protected virtual void OnPlayerHit(Collider other)
    {

    }
}
