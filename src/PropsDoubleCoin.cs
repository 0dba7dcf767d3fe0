/*
 * On contact with a Player-tagged collider, grants double coins through GameController and hands
 * its transform to the destroy callback.
 */
using UnityEngine;

public class PropsDoubleCoin : IPropsScript
{
    protected override void OnPlayerHit(Collider other)
    {
        if (other.tag == "Player")
        {
            Singleton<GameController>.Instance.GetDoubleCoin();

            if (DestroyCallBack != null)
            {
                DestroyCallBack(transform);
            }
        }
    }
}
