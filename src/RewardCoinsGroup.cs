/*
 * Lays a fixed number of pooled coins along a stretch that starts at a given position, drifting
 * between lanes at random. Once the player reaches a trigger placed past the end, it despawns
 * whatever coins are left.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class RewardCoinsGroup : MonoBehaviour
{
    public int CoinNumber = 55;
    public ColliderTrigger ExitTrigger;

    private float coinSpacing;
    private TrackPositions positionOfRoad; 
    private float lengthCount;

    private List<Transform> createdCoins;
    
    public void Init(Vector3 pos, float length)
    {
        transform.position = pos;

        // Spacing spreads all the coins over the length: 110 units with 55 coins puts them 2 units
        // apart.
        coinSpacing = length / CoinNumber;

        positionOfRoad = TrackPositions.Middle;

        lengthCount = 0;

        createdCoins = new List<Transform>();

        // The exit trigger sits 30 units beyond the end of the coin stretch.
        ExitTrigger.transform.position = pos + new Vector3(0, 0, length + 30);
        ExitTrigger.SetEnterCallBack(ExitRewardCoins);

        CreateCoins();
    }

    public void CreateCoins()
    {
        for (int i = 0; i < CoinNumber; i++)
        {
            Transform coin = PathologicalGames.PoolManager.Pools["Coins"].Spawn("金币");

            // The lane is read before SetNextCoinPos changes it, so the first coin always uses the
            // middle lane; x is the lane's integer value times 1.4.
            coin.position = new Vector3((int)positionOfRoad * 1.4f, transform.position.y, transform.position.z + lengthCount);

            PropsCoin propsCoin = coin.GetComponent<PropsCoin>();
            // The second argument rises from 0 toward 1 along the row, for example 27/55 for coin
            // 27.
            propsCoin.Init(DestroyCoin, (float)i / CoinNumber);
            createdCoins.Add(coin);

            SetNextCoinPos();

            lengthCount += coinSpacing;
        }
    }

    private void SetNextCoinPos()
    {
        int number = UnityEngine.Random.Range(0, 100);

        // Each coin has a twenty percent chance to shift lane: a side lane always returns to the
        // middle, and the middle goes left or right with equal odds.
        if (number < 20)
        {
            switch (positionOfRoad)
            {
                case TrackPositions.Left:
                    positionOfRoad = TrackPositions.Middle;
                    break;
                case TrackPositions.Right:
                    positionOfRoad = TrackPositions.Middle;
                    break;
                case TrackPositions.Middle:
                    if (UnityEngine.Random.Range(0, 2) == 0)
                    {
                        positionOfRoad = TrackPositions.Left;
                    }
                    else
                    {
                        positionOfRoad = TrackPositions.Right;
                    }
                    break;
                default:
                    break;
            }
        }
    }

    void DestroyCoin(Transform coin)
    {
        createdCoins.Remove(coin);
        PathologicalGames.PoolManager.Pools["Coins"].Despawn(coin);
    }

    void ExitRewardCoins(Collider other)
    {
        if (other.tag == "Player")
        {
            if (createdCoins != null && createdCoins.Count > 0)
            {
                for (int i = 0; i < createdCoins.Count; i++)
                {
                    PathologicalGames.PoolManager.Pools["Coins"].Despawn(createdCoins[i]);
                }
            }
            gameObject.SetActive(false);
        }
    }
}
