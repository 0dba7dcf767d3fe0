/*
 * Shared base for the scene tests: it holds the current Scene and gives shortcuts to the game's
 * singletons, the player's z, its animator, the names of played sounds and the logged analytics
 * events. Fresh comes first in each test; it points storage at a new temporary folder, resets
 * cached save fields and loads a scene with the given seed. Run, To and Lane step the scene until
 * the start sequence ends, a z distance is reached or a lane is set. Live, Drop and Calm read the
 * object pools by reflection or add items and prefab factories to them. The tests share static
 * state, so the assembly attribute turns off parallel runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using PathologicalGames;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play
{
    protected Scene S;
    protected static PlayerController P => PlayerController.Instance;
    protected static GameUIManager UI => GameUIManager.Instance;
    protected static bool Running => GameController.Instance.IsGameRunning;
    protected static List<string> Ev => Umeng.Analytics.Events;
    protected static float Z => P.transform.position.z;
    protected static Animator Anim => P.PlayerAnimator.GetComponent<Animator>();

    // A fresh install (or, with relaunch, the same saved data read again).
    protected static void NewData(bool relaunch = false)
    {
        // Unless relaunching, each call gets its own empty temp folder, so no saved data from
        // another test is read; a relaunch keeps the folder and loads what was written there.
        if (!relaunch) Environment.SetEnvironmentVariable("RUNNER_DATA_DIR", Directory.CreateTempSubdirectory("runner").FullName);
        ParkourDataTool.Load();
        foreach (string f in new[] { "clothList", "collectionCoinData", "collectionScoreData" })
            typeof(StorageData).GetField(f, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        // A relaunch keeps the events list, so a test can check events across both launches.
        if (!relaunch) Ev.Clear();
    }

    protected Scene Fresh(bool guideSeen = true, int coins = 0, int seed = 1, bool relaunch = false)
    {
        NewData(relaunch);
        if (!relaunch && guideSeen) StorageData.HaveGuideBefore = true;
        if (coins > 0) StorageData.Coin = coins;
        return S = Scene.Load(seed);
    }

    protected void Run() { S.Click("StartButton"); S.Wait(1.4f); }
    /// <summary>
    /// Capped at 3000 frames, so a run that has stopped (death, pause, guide) can't loop forever.
    /// </summary>
    protected void To(float z) { for (int i = 0; i < 3000 && Z < z; i++) S.Frame(); }
    protected static bool On(string name) => GameObject.Find(name) != null;
    protected static string Text(string name) => GameObject.Find(name).GetComponent<UnityEngine.UI.Text>().text;
    protected List<string> Sounds => S.Sounds.GetComponents<AudioSource>().SelectMany(a => a.PlayedClips).Select(c => c.name).ToList();
    /// <summary>
    /// Lanes are 1.4 apart in x, so x = -1.4 gives -1 and x = 0.1 gives 0; the integer is cast
    /// straight to the enum.
    /// </summary>
    protected static TrackPositions LaneOf(GameObject go) => (TrackPositions)Mathf.RoundToInt(go.transform.position.x / 1.4f);

    protected void Lane(TrackPositions lane)
    {
        while (P.PlayerPos != lane) S.Swipe(P.PlayerPos < lane ? DragDirectionEnum.Right : DragDirectionEnum.Left);
        // The loop ends as soon as PlayerPos reads the target lane; the wait then gives the
        // sideways move time to play out.
        S.Wait(0.25f);
    }

    protected static List<Transform> Live(string pool)
    {
        var prefabs = (IDictionary)typeof(SpawnPool).GetField("prefabs", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(PoolManager.Pools[pool]);
        // Each value of SpawnPool's private prefabs dictionary has a public spawned list of live
        // instances; these are flattened and sorted by z, so index 0 is the nearest one.
        return prefabs.Values.Cast<object>().SelectMany(p => (List<Transform>)p.GetType().GetField("spawned").GetValue(p)).OrderBy(t => t.position.z).ToList();
    }

    protected static PropsGroup Group(int i) => Live("PropsGroup")[i].GetComponent<PropsGroup>();

    // A power-up or coin from the "Coins" pool, laid on the road.
    protected static Transform Drop(string name, float x, float z)
    {
        SpawnPool pool = PoolManager.Pools["Coins"];
        Transform t = pool.Spawn(name, new Vector3(x, 0, z), Quaternion.identity);
        // Coins get an extra argument of 0 in Init; other props get only the despawn callback.
        if (t.GetComponent<PropsCoin>() is PropsCoin coin) coin.Init(pool.Despawn, 0);
        else t.GetComponent<IPropsScript>().Init(pool.Despawn);
        return t;
    }

    // Obstacle groups without obstacles, coins or props, so a run goes on.
    protected static void Calm()
    {
        SpawnPool pool = PoolManager.Pools["PropsGroup"];
        // Installs factories for all 13 names (7 + 2 + 4) of the three sets, each building an
        // empty group 30 long whose only child is an exit trigger at local z 30.
        foreach (var (type, count) in new[] { ("城市", 7), ("草原", 2), ("森林", 4) })
            for (int i = 1; i <= count; i++)
            {
                string name = type + "障碍组" + i;
                pool.AddPrefab(name, () =>
                {
                    PropsGroup g = new GameObject(name).AddComponent<PropsGroup>();
                    g.Length = 30;
                    GameObject exit = new GameObject("Exit");
                    exit.transform.SetParent(g.transform);
                    exit.transform.localPosition = new Vector3(0, 0, 30);
                    BoxCollider box = exit.AddComponent<BoxCollider>();
                    box.size = new Vector3(6, 4, 1);
                    box.isTrigger = true;
                    g.ExitTrigger = exit.AddComponent<ColliderTrigger>();
                    return g.transform;
                });
            }
    }
}
