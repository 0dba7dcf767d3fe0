/*
 * Relays Unity trigger-enter events on this object to a single callback that other code registers
 * through SetEnterCallBack.
 */
using System;
using UnityEngine;

public class ColliderTrigger : MonoBehaviour
{
    private Action<Collider> triggerEnter;

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }

    public void SetEnterCallBack(Action<Collider> triggerEnterCallBack)
    {
        // Each call replaces any earlier callback.
        this.triggerEnter = triggerEnterCallBack;
    }

    private void OnTriggerEnter(Collider other)
    {
        // With no callback set, entering colliders are ignored.
        if (triggerEnter != null)
            triggerEnter(other);
    }
}
