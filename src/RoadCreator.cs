/*
 * Builds the track from pooled road pieces laid end to end, with an obstacle group at each piece's
 * start. StartRun lays three pieces, and each piece the player leaves is swapped for a new one
 * ahead. The road type holds for a few pieces, then switches behind an end piece.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class RoadCreator : MonoBehaviour
{
    public PropsCreator Props;

    private float nextRoadPosition;
    private RoadTypeEnum currentRoadType;
    private RoadTypeEnum lastRoadType;
    private int currentTypeRoadCount;

    private Dictionary<RoadTypeEnum, int> propsNumber = new Dictionary<RoadTypeEnum, int>()
    {
        { RoadTypeEnum.城市, 7 },
        { RoadTypeEnum.草原, 2 },
        { RoadTypeEnum.森林, 4 },
    };

    void Start()
    {

    }

    public void StartRun()
    {
        currentRoadType = RoadTypeEnum.城市;
        lastRoadType = currentRoadType;
        nextRoadPosition = 30;
        currentTypeRoadCount = 0;

        PathologicalGames.PoolManager.Pools["Road"].DespawnAll();

        Props.StartRun();

        CreateRoad(currentRoadType);
        CreateRoad(currentRoadType);
        CreateRoad(currentRoadType);
    }

    void Update()
    {
    }

    void RoadDestroy(Transform road)
    {
        PathologicalGames.PoolManager.Pools["Road"].Despawn(road);

        CalculateRoadTypeAndCreate();
    }

    void CalculateRoadTypeAndCreate()
    {
        // Switching starts once more than two pieces share a type, with odds of 50 plus 10 per
        // piece: a count of 3 gives 80%, and a count of 5 reaches 100%.
        if ((currentTypeRoadCount > 2 && UnityEngine.Random.Range(0,100) < (50 + currentTypeRoadCount * 10)))
        {
            RoadTypeEnum[] values = (RoadTypeEnum[])Enum.GetValues(typeof(RoadTypeEnum));

            currentRoadType = Utility.Range(values, new RoadTypeEnum[] { currentRoadType });
            // Set to -1 so the increment below leaves 0 after this piece.
            currentTypeRoadCount = -1;
        }
        
        CreateRoad(currentRoadType);
        currentTypeRoadCount++;
    }

    void CreateRoad(RoadTypeEnum roadType)
    {
        Transform roadTransform;
        // On a type change this call places the previous type's End piece, and lastRoadType then
        // moves on so the next call spawns the new type.
        if (roadType != lastRoadType)
        {
            roadTransform = PathologicalGames.PoolManager.Pools["Road"].Spawn(lastRoadType.ToString() + "_End", new Vector3(0, 0, nextRoadPosition), Quaternion.identity);
        }
        else
        {
            roadTransform = PathologicalGames.PoolManager.Pools["Road"].Spawn(roadType.ToString() , new Vector3(0, 0, nextRoadPosition), Quaternion.identity);
        }

        RoadScript road = roadTransform.GetComponent<RoadScript>();
        road.Init(RoadDestroy);
        
        // Props use lastRoadType before it is updated, so the group matches the piece just
        // spawned.
        Props.CreateProps(lastRoadType, propsNumber[lastRoadType], nextRoadPosition);
       
        nextRoadPosition += road.Length;

        lastRoadType = roadType;
    } 
} 
