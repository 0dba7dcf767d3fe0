/*
 * On contact with a Player-tagged collider, grants the skateboard through GameController and hands
 * its transform to the destroy callback.
 */
using UnityEngine;

public class PropsSkateboard : IPropsScript
{
    protected override void OnPlayerHit(Collider other)
    {
        if (other.tag == "Player")
        {
            Singleton<GameController>.Instance.GetSkateboard();

            if (DestroyCallBack != null)
            {
                DestroyCallBack(transform);
            }
        }
    }
}
