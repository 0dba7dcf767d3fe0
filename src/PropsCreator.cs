/*
 * Places obstacle groups along the track as roads are built, and despawns each one when the player
 * leaves it. While the guide is not done, the first three groups of a run use numbered tutorial
 * prefabs; later groups are picked at random for the road type. Each spawned group stays in a list
 * until its exit callback removes and despawns it.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;

public class PropsCreator : MonoBehaviour
{
    public RewardCoinsGroup RewardCoins;

    private List<PropsGroup> groups;

    private bool isFirst = true;
    private int guideGroupsCount = 1;
    
    void Start()
    {
    }

    public void StartRun()
    {
        // Guide counters are only reset while the guide is still pending, so a completed guide
        // never re-enters the tutorial branch.
        if (!StorageData.HaveGuideBefore)
        {
            isFirst = true;
            guideGroupsCount = 1;
        }

        if (groups != null && groups.Count > 0)
        {
            for (int i = 0; i < groups.Count; i++)
            {
                groups[i].ClearProps(); 
            }
        }

        groups = new List<PropsGroup>();

        PathologicalGames.PoolManager.Pools["PropsGroup"].DespawnAll();
        // A reward coin trail left by an unfinished flight goes too.
        PathologicalGames.PoolManager.Pools["Coins"].DespawnAll();
    }

    void Update()
    {
        
    }

    public void CreateProps(RoadTypeEnum type, int number, float pos)
    {
        Transform group;
        if (isFirst && !StorageData.HaveGuideBefore)
        {
            group = PathologicalGames.PoolManager.Pools["PropsGroup"].Spawn("引导障碍" + guideGroupsCount);

            // The counter goes 1, 2, 3 across spawns; after the third spawn it reaches 4 and the
            // tutorial branch ends.
            guideGroupsCount++;
            if (guideGroupsCount > 3)  //只有3波引导障碍
            {
                isFirst = false;
            }
        }
        else
        {
            // Random.Range with ints excludes the upper bound, so a number of 7 picks a suffix
            // from 1 to 7.
            group = PathologicalGames.PoolManager.Pools["PropsGroup"].Spawn(type.ToString() + "障碍组" + UnityEngine.Random.Range(1, number + 1));
        }
        group.position = new Vector3(0, 0, pos);
        PropsGroup g = group.GetComponent<PropsGroup>();
        g.Init(PropsGroupDestroyCallback);
        groups.Add(g);
    }

    void PropsGroupDestroyCallback(Transform group)
    {
        groups.Remove(group.GetComponent<PropsGroup>());
        PathologicalGames.PoolManager.Pools["PropsGroup"].Despawn(group);
    }

    public void CreateRewardCoins(Vector3 position, float length)
    {
        RewardCoins.Init(position, length);

        RewardCoins.gameObject.SetActive(true);
    }
}
