/*
 * Runs one pooled obstacle group. Init wires the exit trigger, starts any moving obstacles toward
 * the player, spawns coins at the marker transforms over several frames, and rolls random pickups
 * at their own markers. Coins and pickups both come from the Coins pool and share one tracking
 * list. The per-item callbacks remove single items, while ClearProps returns everything and
 * re-enables obstacles before the group goes back to its pool.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PropsGroup : MonoBehaviour
{
    public float Length;
    public ColliderTrigger ExitTrigger;

    public List<Transform> CoinList; //接触碰撞后创建的金币

    public List<GameObject> ObstacleList; //接触碰撞后处于的障碍物状态

    public List<ObstacleMove> DynamicObstacleList; //IsTrigger后开始运动的障碍物状态

    public List<Transform> RendomPropsList; //随机道具

    /// <summary>
    /// Holds both the coins and the random pickups spawned for this group, so ClearProps can
    /// despawn them together.
    /// </summary>
    private List<Transform> createdCoinList;

    private Action<Transform> propsDestroy;

    public void Init(Action<Transform> propsDestroyCallBack)
    {
        ExitTrigger.SetEnterCallBack(OnPlayerExit);
        propsDestroy = propsDestroyCallBack;

        if (DynamicObstacleList != null && DynamicObstacleList.Count > 0)
        {
            for (int i = 0; i < DynamicObstacleList.Count; i++)
            {
                DynamicObstacleList[i].Init(Singleton<PlayerController>.Instance.transform);

                DynamicObstacleList[i].gameObject.SetActive(true);
            }
        }

        // StartCoroutine runs CreateCoins up to its first yield at once, so createdCoinList exists
        // before CreateRandomProps adds to it.
        StartCoroutine(CreateCoins());

        CreateRandomProps();
    }

    void OnPlayerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            if (propsDestroy != null)
            {
                // Obstacles are reset and spawned items returned before the creator's callback
                // despawns the group itself.
                ClearProps();

                propsDestroy(transform);
            }
        }
    }

    public void ClearProps()
    {
        if (ObstacleList != null && ObstacleList.Count > 0)
        {
            for (int i = 0; i < ObstacleList.Count; i++)
            {
                // Any obstacle found inactive is turned back on, so the pooled group is whole on
                // its next spawn.
                if (!ObstacleList[i].activeSelf)
                {
                    ObstacleList[i].SetActive(true);
                }
            }
        }

        if (createdCoinList != null && createdCoinList.Count > 0)
        {
            for (int i = 0; i < createdCoinList.Count; i++)
            {
                PathologicalGames.PoolManager.Pools["Coins"].Despawn(createdCoinList[i]);
            }
        }
        createdCoinList = new List<Transform>();
    }

    IEnumerator CreateCoins()
    {
        if (createdCoinList == null)
        {
            createdCoinList = new List<Transform>();
        }

        if (CoinList != null && CoinList.Count > 0)
        {
            for (int i = 0; i < CoinList.Count; i++)
            {
                Transform coin = PathologicalGames.PoolManager.Pools["Coins"].Spawn("金币");

                coin.position = CoinList[i].position;

                createdCoinList.Add(coin);

                // The second argument cycles 0, 0.05 … 0.45 and repeats every ten coins; coin 13
                // gets 0.15.
                coin.GetComponent<PropsCoin>().Init(DestroyCoinCallBack, (i % 10) * 0.05f);

                if (i % 5 == 0)  //每5次停止一帧,为了分散CPU7压力
                {
                    // Yields after coins 0, 5, 10 and so on, so twelve coins arrive as 1, 5, 5 and
                    // 1 per frame.
                    yield return new WaitForEndOfFrame();
                }
            }
        }
    }

    void CreateRandomProps()
    {
        if (RendomPropsList != null && RendomPropsList.Count > 0)
        {
            for (int j= 0; j < RendomPropsList.Count;j++)
            {
                // Each marker rolls 0–99 against running probability totals. With 30, 20 and 10,
                // rolls 0–29 pick the first entry, 30–49 the second and 50–59 the third, while
                // 60–99 place nothing.
                int number = UnityEngine.Random.Range(0, 100);

                int lastProbability = 0;

                for (int i = 0; i < ConfigData.RandomPropsConfig.PropsList.Count; i++)
                {
                    lastProbability += ConfigData.RandomPropsConfig.PropsList[i].ItemProbability;

                    if (number < lastProbability)
                    {
                        Transform prop = PathologicalGames.PoolManager.Pools["Coins"].Spawn(ConfigData.RandomPropsConfig.PropsList[i].ItemName);
                        prop.position = RendomPropsList[j].position;
                        prop.GetComponent<IPropsScript>().Init(DestroyPropsCallback);

                        createdCoinList.Add(prop);

                        break;
                    }
                }
            }
        }
    }

    void DestroyCoinCallBack(Transform coin)
    {
        createdCoinList.Remove(coin);
        PathologicalGames.PoolManager.Pools["Coins"].Despawn(coin);
    }

    void DestroyPropsCallback(Transform props)
    {
        createdCoinList.Remove(props);
        PathologicalGames.PoolManager.Pools["Coins"].Despawn(props);
    }
}
