/*
 * Road segment holding its length and type; when a Player-tagged collider enters its exit trigger,
 * it hands its own transform to the callback given in Init.
 */
using UnityEngine;
using System;

public class RoadScript : MonoBehaviour
{
    public float Length;
    public RoadTypeEnum RoadType;
    public ColliderTrigger ExitTrigger;

    private Action<Transform> roadDestroy;

    public void Init(Action<Transform> roadDestroyCallBack)
    {
        ExitTrigger.SetEnterCallBack(OnPlayerExit);

        roadDestroy = roadDestroyCallBack;
    }

    void OnPlayerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            if (roadDestroy != null)
            {
                roadDestroy(transform);
            }
        }
    }
} 
