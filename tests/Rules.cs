/*
 * Checks gameplay and data rules through xUnit, on top of the Play base class, so the tests run
 * the game code under a test runner. The data tests start from NewData and check four things:
 * values kept in PlayerPrefs, refusal of a foreign serialized type, analytics bucket edges, and
 * age-dependent event ids. The scene tests start from Fresh, and most then call Run before placing
 * pickups relative to the runner and advancing time. The BinaryFormatter obsolescence warning is
 * switched off because one test builds a serialized save by hand.
 */
#pragma warning disable SYSLIB0011
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using Talmenix.ParentCenter.Data;
using UnityEngine;
using Xunit;
using static DragDirectionEnum;

public class Rules : Play
{
    /// <summary>
    /// A serializable type declared only in the tests. The data tool is expected to refuse it both
    /// when it is stored directly and when it sits inside a loaded save.
    /// </summary>
    [Serializable]
    public class Foreign { public int X; }

    [Fact]
    public void ParkourDataTool_SavesEveryKindToPlayerPrefs_AndLoadsItBack()
    {
        NewData();
        ParkourDataTool.SetString("s", "text");
        ParkourDataTool.SetInt("i", 7);
        ParkourDataTool.SetFloat("f", 1.5f);
        ParkourDataTool.SetBool("b", true);
        ParkourDataTool.SetByteArray("y", 1, 2);
        ParkourDataTool.SetObject("l", new List<string> { "a", "b" });
        // The test expects DeleteAll to clear the live keys while the copy in PlayerPrefs
        // survives, so Load brings back every kind of value.
        ParkourDataTool.DeleteAll();
        Assert.False(ParkourDataTool.HasKey("i"));
        ParkourDataTool.Load();
        Assert.Equal("text", ParkourDataTool.GetString("s"));
        Assert.Equal(7, ParkourDataTool.GetInt("i"));
        Assert.Equal(1.5f, ParkourDataTool.GetFloat("f"));
        Assert.True(ParkourDataTool.GetBool("b"));
        Assert.Equal(new byte[] { 1, 2 }, ParkourDataTool.GetByteArray("y"));
        Assert.Equal(new[] { "a", "b" }, (List<string>)ParkourDataTool.GetObject("l"));
        // A key that was never set returns the supplied default, here 3.
        Assert.Equal(3, ParkourDataTool.GetInt("missing", 3));
    }

    [Fact]
    public void ParkourDataTool_RefusesAForeignType_WhenStoredAndInTheSave()
    {
        NewData();
        ParkourDataTool.SetInt("i", 7);
        // The refused SetObject must leave the earlier saved int untouched and must not leave key
        // x behind. Load then checks this.
        Assert.Throws<SerializationException>(() => ParkourDataTool.SetObject("x", new List<Foreign> { new Foreign() }));
        ParkourDataTool.Load();
        Assert.Equal(7, ParkourDataTool.GetInt("i"));
        Assert.False(ParkourDataTool.HasKey("x"));
        using var stream = new MemoryStream();
        // A Foreign instance is serialized by hand and stored as base64 under the "StorageData"
        // PlayerPrefs key, so Load meets the foreign type inside the save itself.
        new BinaryFormatter().Serialize(stream, new Foreign { X = 1 });
        PlayerPrefs.SetString("StorageData", Convert.ToBase64String(stream.ToArray()));
        Assert.Throws<SerializationException>(() => ParkourDataTool.Load());
    }

    /// <summary>
    /// The upper bucket edges are inclusive: 100 gives "0-100" and 101 gives "100-300", while 8001
    /// falls into "8000+". Each coin bucket is the matching score bucket divided by ten.
    /// </summary>
    [Theory]
    [InlineData(0, "0-100", 0, "0-10")]
    [InlineData(100, "0-100", 10, "0-10")]
    [InlineData(101, "100-300", 11, "10-30")]
    [InlineData(1000, "700-1000", 100, "70-100")]
    [InlineData(1001, "1000-1500", 101, "100-150")]
    [InlineData(8000, "5000-8000", 800, "500-800")]
    [InlineData(8001, "8000+", 801, "800+")]
    public void DataCollection_ScoreAndCoinBuckets_AtTheirEdges(int score, string scoreBucket, int coins, string coinBucket)
    {
        NewData();
        DataCollection.SendScoreData(score);
        DataCollection.SendCoinData(coins);
        Assert.Equal(new[] { "Event pb007 " + scoreBucket, "Event pb014 " + coinBucket }, Ev);
    }

    /// <summary>
    /// Age 0 is the unset case. The event ids are fixed per age branch, for example age 3 uses
    /// pb003, pb010 and pb018.
    /// </summary>
    [Theory]
    [InlineData(0, "pb007", "pb014", "pb022", "未填写年龄")]
    [InlineData(3, "pb003", "pb010", "pb018", "3-4周岁")]
    [InlineData(6, "pb006", "pb013", "pb021", "6周岁以上")]
    public void DataCollection_AgeBranches_BucketsSentOncePerInstall(int age, string score, string coin, string cloth, string label)
    {
        NewData();
        StorageData.PlayerAge = age;
        // Setting the player age through StorageData must show up in the parent-centre age,
        // because the age branch is chosen from that value.
        Assert.Equal(age, ParentCenterData.BabyAge);
        DataCollection.SendScoreData(50);
        DataCollection.SendCoinData(5);
        DataCollection.SendClothData("帽子");
        DataCollection.SendDataWithAge("换装-首次购买成功");
        DataCollection.SendScoreData(60);
        DataCollection.SendCoinData(7);
        DataCollection.SendClothData("帽子");
        NewData(relaunch: true);
        DataCollection.SendScoreData(99);
        DataCollection.SendCoinData(1);
        DataCollection.SendScoreData(200);
        // Traced: score 50 and coin 5 each send their bucket, the cloth event and pb023 are sent,
        // then score 60 and coin 7 repeat their buckets and send nothing. The second cloth event
        // is sent again, so cloth is not deduplicated. After the relaunch, score 99 and coin 1
        // still stay silent, so the once-per-install rule survives a restart. Score 200 sends only
        // its new bucket, 100-300.
        Assert.Equal(new[] { $"Event {score} 0-100", $"Event {coin} 0-10", $"Event {cloth} 帽子", "Event pb023 " + label,
            $"Event {cloth} 帽子", $"Event {score} 100-300" }, Ev);
    }

    /// <summary>
    /// x of ±1.4 maps to a side lane while ±1 stays Middle, so the lane cut-off lies between those
    /// magnitudes.
    /// </summary>
    [Theory]
    [InlineData(1.4f, TrackPositions.Right)]
    [InlineData(1f, TrackPositions.Middle)]
    [InlineData(-1f, TrackPositions.Middle)]
    [InlineData(-1.4f, TrackPositions.Left)]
    public void Obstacle_LaneFromX(float x, TrackPositions lane)
    {
        GameObject go = new GameObject("Obstacle");
        go.transform.position = new Vector3(x, 0, 50);
        IObstacleScirpt obstacle = go.AddComponent<IObstacleScirpt>();
        obstacle.Init();
        Assert.Equal(lane, obstacle.PositionOfRoad);
    }

    [Theory]
    [InlineData(true)]
    [InlineData(false)]
    public void Coin_InAnotherLane_FliesToTheRunnerOnlyWithTheMagnet(bool magnet)
    {
        // The coin is dropped in the left lane at x -1.4. With the magnet, it must move toward the
        // middle within 0.2 s and be collected within a further 0.8 s, adding exactly one coin and
        // deactivating. Without the magnet, it stays in place and stays active. The magnet trigger
        // must be off again after 10 s.
        Fresh();
        Calm();
        Run();
        if (magnet) Drop("磁铁", 0, Z + 2);
        S.Wait(0.3f);
        Transform coin = Drop("金币", -1.4f, Z + 8);
        S.Wait(0.2f);
        Assert.Equal(magnet, coin.position.x > -1.3f);
        S.Wait(0.8f);
        Assert.Equal(magnet ? 1 : 0, StorageData.Coin);
        Assert.Equal(!magnet, coin.gameObject.activeSelf);
        Assert.Equal(magnet, On("MagnetTrigger"));
        S.Wait(10);
        Assert.False(On("MagnetTrigger"));
    }

    [Fact]
    public void RoadCreator_TypeChangesOnlyThroughTheOldTypesEndPiece()
    {
        Fresh();
        Calm();
        Run();
        var roads = new SortedDictionary<float, string>();
        var groups = new SortedDictionary<float, string>();
        // Each of the 14 steps records every live road and prop group by z, then moves the runner
        // 30 units further so the creator spawns and recycles pieces.
        for (int n = 1; n <= 14; n++)
        {
            foreach (Transform r in Live("Road")) roads[r.position.z] = r.name;
            foreach (Transform g in Live("PropsGroup")) groups[g.position.z] = g.name;
            P.transform.position = new Vector3(0, 0.03f, 30 * n + 30);
            S.Frame();
        }
        List<string> names = roads.Values.ToList();
        string Type(string name) => name.Replace("_End", "");
        // Sixteen pieces are expected, at z 30, 60, … 480, with no gaps.
        Assert.Equal(Enumerable.Range(1, 16).Select(i => 30f * i), roads.Keys);
        Assert.All(names.Take(6), n => Assert.Equal("城市", n));
        // The first six pieces are 城市 (city) pieces. The first end piece is expected at index 6 to
        // 8.
        int end = names.FindIndex(n => n.EndsWith("_End"));
        Assert.InRange(end, 6, 8);
        for (int i = 1; i < names.Count; i++)
        {
            // The road type may change only directly after an _End piece. An _End piece keeps its
            // predecessor's type, and the piece after it must not repeat the old plain type.
            if (Type(names[i]) != Type(names[i - 1])) Assert.EndsWith("_End", names[i - 1]);
            if (names[i].EndsWith("_End")) Assert.Equal(Type(names[i - 1]), Type(names[i]));
            if (names[i - 1].EndsWith("_End")) Assert.NotEqual(Type(names[i - 1]), names[i]);
        }
        // Every road piece must have a prop group at the same z whose name starts with that road's
        // type followed by 障碍组.
        foreach (var pair in roads) Assert.StartsWith(Type(pair.Value) + "障碍组", groups[pair.Key]);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void Skateboard_BoardAndRewardTrailCleared_AfterTheFlightOrOnHomeMidFlight(bool home)
    {
        Fresh();
        Calm();
        Run();
        Drop("滑板", 0, Z + 2);
        S.Wait(2);
        Assert.True(On("Skateboard"));
        // Going home mid-flight must clear the board at once, before the next run starts.
        if (home)
        {
            S.Click("PauseButton");
            S.Click("HomeButton");
            Assert.False(On("Skateboard"));
            Run();
        }
        else
        {
            // After the flight the runner is expected to hold a shield, and 8 s later to be back
            // on the ground at y 0.
            S.Wait(7.5f);
            Assert.True(P.HaveShield);
            S.Wait(8);
            Assert.Equal(0f, P.transform.position.y, 2);
        }
        Assert.False(On("Skateboard"));
        Assert.False(P.IsSkateboard);
        // No coin above y 1 may remain, so the airborne reward trail is gone in both branches.
        Assert.DoesNotContain(Live("Coins"), c => c.position.y > 1);
    }

    [Fact]
    public void Shield_AbsorbsOneHit_BreaksTheObstacle_ThenTheNextHitKills()
    {
        // Seed 6 puts the first obstacle of group 0 in the middle lane, directly in the runner's
        // path.
        Fresh(seed: 6);
        Run();
        GameObject box = Group(0).ObstacleList[0];
        Assert.Equal(TrackPositions.Middle, LaneOf(box));
        Drop("护盾", 0, Z + 3);
        S.Wait(0.5f);
        Assert.True(P.HaveShield);
        Assert.True(On("ShieldIcon"));
        // Running through the box uses up the shield and deactivates the box, but the run
        // continues. The next hit within 5 s ends the run.
        To(box.transform.position.z + 2);
        Assert.True(Running);
        Assert.False(box.activeSelf);
        Assert.False(P.HaveShield);
        Assert.False(On("ShieldIcon"));
        S.Wait(5);
        Assert.False(Running);
        Assert.True(On("ResurrectionUI"));
    }

    [Theory]
    [InlineData(Right, 1, "HitRight")]
    [InlineData(Left, 2, "HitLeft")]
    public void BoxSide_HitWhileChangingLanes_BouncesBack(DragDirectionEnum swipe, int seed, string trigger)
    {
        // Seeds 1 and 2 place the first box in the right and left lanes. Swiping into it from one
        // unit before must bounce the runner back to the middle at x 0 with a single hit trigger,
        // keep the run going and leave the box active.
        Fresh(seed: seed);
        Run();
        GameObject box = Group(0).ObstacleList[0];
        Assert.Equal(swipe == Right ? TrackPositions.Right : TrackPositions.Left, LaneOf(box));
        To(box.transform.position.z + 1);
        S.Swipe(swipe);
        S.Wait(0.3f);
        Assert.Equal(TrackPositions.Middle, P.PlayerPos);
        Assert.Equal(0f, P.transform.position.x, 2);
        Assert.Equal(new[] { trigger }, Anim.Triggers);
        Assert.Equal(AnimationStates.Run, P.CurrentAnimationState);
        Assert.True(Running);
        Assert.True(box.activeSelf);
    }

    [Fact]
    public void Outfit_MergesOntoTheRunnersBonesByName_EmptyChangesNothing_TakeOffRestores()
    {
        Fresh();
        PlayerChangeCloth body = P.PlayerCloth;
        Transform Bone(string name) => body.GetComponentsInChildren<Transform>().Single(t => t.name == name);
        GameObject suit = new GameObject("Suit");
        Mesh a = new Mesh { name = "a" }, b = new Mesh { name = "b" };
        SkinnedMeshRenderer Part(string name, Mesh mesh, string[] bones, params string[] mats)
        {
            GameObject go = new GameObject(name);
            go.transform.SetParent(suit.transform);
            SkinnedMeshRenderer r = go.AddComponent<SkinnedMeshRenderer>();
            r.sharedMesh = mesh;
            r.bones = bones.Select(n => new GameObject(n).transform).ToArray();
            r.sharedMaterials = mats.Select(m => new Material { name = m }).ToArray();
            return r;
        }
        Part("A", a, new[] { "Spine", "Tail" }, "m1");
        // Part B is inactive but its mesh and materials still end up in the merged outfit.
        Part("B", b, new[] { "Head", "Hips" }, "m2", "m3").gameObject.SetActive(false);
        body.ChangeCloth(suit.transform);
        SkinnedMeshRenderer worn = body.GetComponent<SkinnedMeshRenderer>();
        Assert.Equal("Suit", worn.sharedMesh.name);
        Assert.Equal(new[] { a, b }, worn.sharedMesh.CombinedMeshes);
        // Bones are matched by name onto the runner's skeleton, and a name the runner lacks, here
        // Tail, is dropped rather than kept.
        Assert.Equal(new[] { Bone("Spine"), Bone("Head"), Bone("Hips") }, worn.bones);
        Assert.Equal(new[] { "m1", "m2", "m3" }, worn.materials.Select(m => m.name));
        Assert.False(body.HideObject[0].activeSelf);
        // A transform with no renderers leaves the current outfit in place.
        body.ChangeCloth(new GameObject("Empty").transform);
        Assert.Equal("Suit", body.GetComponent<SkinnedMeshRenderer>().sharedMesh.name);
        body.TakeOffCloth();
        Assert.Null(body.GetComponent<SkinnedMeshRenderer>());
        Assert.True(body.HideObject[0].activeSelf);
    }

    [Fact]
    public void BackKey_ClosesTheTopPanelFirst_ShopThenSecondLifeThenGameOver()
    {
        Fresh();
        // With no diamonds, the revive button opens the diamond shop instead of reviving. Calm is
        // not called, so the run ends within the 6 s wait.
        StorageData.Diamond = 0;
        Run();
        S.Wait(6);
        S.Click("ReviveButton");
        Assert.True(On("DiamonUI"));
        S.Back();
        Assert.False(On("DiamonUI"));
        Assert.True(On("ResurrectionUI"));
        S.Back();
        Assert.False(On("ResurrectionUI"));
        Assert.True(On("OverUI"));
        S.Back();
        Assert.False(On("OverUI"));
        Assert.True(On("StartUI"));
    }

    [Fact]
    public void RandomProps_PickedByTheConfiguredWeights()
    {
        Fresh();
        PropsCreator creator = GameController.Instance.PropsCreator;
        creator.StartRun();
        // Four hundred placements at 30-unit spacing make the weighted counts stable enough for
        // fixed ranges.
        for (int i = 0; i < 400; i++) creator.CreateProps(RoadTypeEnum.城市, 7, 30 * i);
        var counts = Live("Coins").GroupBy(t => t.name).ToDictionary(g => g.Key, g => g.Count());
        foreach (string name in new[] { "磁铁", "护盾", "双倍金币" }) Assert.InRange(counts.GetValueOrDefault(name), 20, 65);
        Assert.InRange(counts.GetValueOrDefault("滑板"), 6, 36);
        // Ordinary coins are left out, so the total counts only special pickups, expected between
        // 110 and 170.
        Assert.InRange(counts.Where(c => c.Key != "金币").Sum(c => c.Value), 110, 170);
    }
}
