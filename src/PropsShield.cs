/*
 * On contact with a Player-tagged collider, grants the shield through GameController and hands its
 * transform to the destroy callback.
 */
using UnityEngine;

public class PropsShield : IPropsScript
{
    protected override void OnPlayerHit(Collider other)
    {
        if (other.tag == "Player")
        {
            Singleton<GameController>.Instance.GetShield();

            if (DestroyCallBack != null)
            {
                DestroyCallBack(transform);
            }
        }
    }
}
