/*
 * Builds the game's whole object graph in code and then drives it one fixed frame at a time. Load
 * resets the engine loop, seeds Random, runs Build and then one frame, so every field is filled
 * before any script runs. Build's steps depend on their order: the camera needs the Runner, the
 * props creator needs the reward group, and GameController gets the camera and both creators.
 * Click, Swipe and Back each feed one input and then run exactly one frame, so the game reacts
 * before the call returns. State reads the result back through the singletons and the UI texts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does what the engine's scene load would do: creates the objects, adds the game's components and
/// fills their fields, registers the pooled prefabs and the outfit placeholders; then runs frames and
/// feeds input.
/// </summary>
public class Scene
{
    /// <summary>
    /// Each frame advances the game by a fixed 1/30 s, about 33 ms.
    /// </summary>
    public const float Step = 1f / 30;

    /// <summary>
    /// Both are kept after Build: Swipe sends its drag to TouchArea, and State reads Runner's
    /// position.
    /// </summary>
    public GameObject Runner, TouchArea;
    public SoundsManager Sounds;

    /// <summary>
    /// A fresh scene, as at launch; the first frame wakes and starts every script.
    /// </summary>
    public static Scene Load(int seed = 1)
    {
        EngineLoop.Reset();
        // Seeding comes before Build, so every random draw from here on, including those in the
        // first frame, repeats for the same seed.
        UnityEngine.Random.InitState(seed);
        var scene = new Scene();
        scene.Build();
        scene.Frame();
        return scene;
    }

    public void Frame() => EngineLoop.Frame(Step);

    public void Wait(float seconds)
    {
        // Seconds are rounded to whole frames: wait 1 runs 30 frames and wait 0.1 runs 3. Anything
        // under about 0.017 s, or a negative time, runs none.
        for (int i = 0; i < Mathf.RoundToInt(seconds / Step); i++) Frame();
    }

    /// <summary>
    /// Clicks the active object with that name, as a touch on it would.
    /// </summary>
    public bool Click(string name)
    {
        // GameObject.Find returns only active objects, so a button on a hidden panel reports false
        // instead of being clicked.
        GameObject go = GameObject.Find(name);
        if (go == null) return false;
        Button button = go.GetComponent<Button>();
        // Both routes are fired because an object may be wired through a Button's onClick or
        // through EventTrigger components. Every EventTrigger on the object gets the click.
        if (button != null) button.onClick.Invoke();
        foreach (EventTrigger trigger in go.GetComponents<EventTrigger>()) trigger.OnPointerClick(new PointerEventData());
        // The method returns true whenever the object was found, even if nothing on it reacted.
        Frame();
        return true;
    }

    public void Swipe(DragDirectionEnum direction)
    {
        // The delta is 200 along one axis: Up is +y, Down is -y, Left is -x, and every other value
        // is +x.
        Vector2 delta = direction == DragDirectionEnum.Up ? new Vector2(0, 200) : direction == DragDirectionEnum.Down ? new Vector2(0, -200)
            : direction == DragDirectionEnum.Left ? new Vector2(-200, 0) : new Vector2(200, 0);
        // The begin, drag and up events go to the touch area's EventTrigger in the order a real
        // swipe produces them. Only the drag event carries the delta.
        EventTrigger area = TouchArea.GetComponent<EventTrigger>();
        area.OnBeginDrag(new PointerEventData());
        area.OnDrag(new PointerEventData { delta = delta });
        area.OnPointerUp(new PointerEventData());
        Frame();
    }

    public void Back()
    {
        // The key is set before the frame runs, so a script that polls Escape during that frame
        // sees the press.
        Input.SetKeyDown(KeyCode.Escape);
        Frame();
    }

    /// <summary>
    /// One line: the panels shown and their texts, then the run.
    /// </summary>
    public string State()
    {
        var ui = GameUIManager.Instance;
        // Panels are checked in this fixed order, so the report lists the shown ones in the same
        // order every time.
        var panels = new List<Component> { ui.StartUI, ui.RunningUI, ui.OverUI, ui.ClothUI, ui.DiamonUI, ui.ResurrectionUI };
        // Each shown panel is written with every Text below it as name=value, e.g.
        // "RunningUI[ScoreText=12,CoinText=3]". A panel without texts shows as "StartUI[]".
        string shown = string.Join(" ", panels.Where(p => p.gameObject.activeInHierarchy).Select(p => p.name + "[" + string.Join(",",
            p.GetComponentsInChildren<Text>().Select(t => t.name + "=" + t.text)) + "]"));
        // Find sees the age picker only while it is active, so the name appears just while it is
        // on screen.
        if (GameObject.Find("ChooseAgeUI") != null) shown += " ChooseAgeUI";
        // PauseUI sits inside RunningUI, so it is reported separately from the panel list.
        if (ui.RunningUI.PauseUI.activeInHierarchy) shown += " PauseUI";
        foreach (GameObject arrow in new[] { ui.RunningUI.UpGuide, ui.RunningUI.DownGuide, ui.RunningUI.LeftGuide, ui.RunningUI.RightGuide })
            if (arrow.activeInHierarchy) shown += " " + arrow.name;
        PlayerController player = PlayerController.Instance;
        // The score and run coins are read from the running panel's texts, so they show what the
        // last frame displayed. Coins, diamonds and outfit come from StorageData.
        return "panels: " + shown.Trim() + " | running=" + GameController.Instance.IsGameRunning + " position=" + Runner.transform.position
            + " lane=" + player.PlayerPos + " animation=" + player.CurrentAnimationState + " speed=" + player.CurrentSpeed.ToString("0.0")
            + " score=" + ui.RunningUI.ScoreText.text + " runCoins=" + ui.RunningUI.CoinText.text + " coins=" + StorageData.Coin
            + " diamonds=" + StorageData.Diamond + " shield=" + player.HaveShield + " outfit=" + StorageData.CurrentCloth;
    }

    // ---- building ----

    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, string tag = null, bool ui = false)
    {
        // UI objects get a RectTransform from the start, as the UI components expect.
        GameObject go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null) go.transform.SetParent(parent);
        // The position is set after SetParent, so it is relative to the parent. Setting it first
        // would leave the object at those world coordinates instead.
        go.transform.localPosition = new Vector3(x, y, z);
        if (tag != null) go.tag = tag;
        return go;
    }

    /// <summary>
    /// centerY raises the box's centre above the object's origin. The default trigger mode makes
    /// the box detect overlaps without blocking movement.
    /// </summary>
    static BoxCollider Box(GameObject go, Vector3 size, float centerY = 0, bool trigger = true)
    {
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = size;
        box.center = new Vector3(0, centerY, 0);
        box.isTrigger = trigger;
        return box;
    }

    /// <summary>
    /// With the default centerY of 0.5, a box 4 high spans y -1.5 to 2.5 around the object.
    /// </summary>
    static ColliderTrigger Trigger(string name, Transform parent, float x, float z, Vector3 size, float centerY = 0.5f)
    {
        GameObject go = Make(name, parent, x, 0, z);
        Box(go, size, centerY);
        return go.AddComponent<ColliderTrigger>();
    }

    static ParticleSystem Effect(string name, Transform parent) => Make(name, parent).AddComponent<ParticleSystem>();

    /// <summary>
    /// A one-sample, one-channel clip at 44100 Hz is enough to give each sound field a named clip.
    /// </summary>
    static AudioClip Clip(string name) => AudioClip.Create(name, 1, 1, 44100, false);

    /// <summary>
    /// Names are numbered from 1: Clips("jump", 2) gives jump1 and jump2.
    /// </summary>
    static List<AudioClip> Clips(string name, int count) => Enumerable.Range(1, count).Select(i => Clip(name + i)).ToList();

    /// <summary>
    /// A body with bones named like the runner's, so an outfit can be bound onto it.
    /// </summary>
    static Transform[] Bones(Transform body)
    {
        // The chain Hips, Spine, Head is returned in that order and becomes an outfit renderer's
        // bone list.
        Transform hips = Make("Hips", body).transform;
        Transform spine = Make("Spine", hips).transform;
        Transform head = Make("Head", spine).transform;
        return new[] { hips, spine, head };
    }

    static GameObject UI(string name, Transform parent, bool active = true)
    {
        GameObject go = Make(name, parent, ui: true);
        // Objects created inactive stay hidden until game code activates them.
        go.SetActive(active);
        return go;
    }

    static Text Label(string name, Transform parent) => UI(name, parent).AddComponent<Text>();

    static Sprite Sprite(string name) => new Sprite { name = name };

    void Build()
    {
        BuildSounds();
        BuildRunner();
        // The camera sits at the rig's origin, so the rig's transform and CameraController place
        // it.
        GameObject rig = Make("CameraRig", null, 0, 2, -3);
        GameObject cameraObject = Make("Main Camera", rig.transform, tag: "MainCamera");
        Camera camera = cameraObject.AddComponent<Camera>();
        camera.fieldOfView = 25;
        CameraController cameraController = rig.AddComponent<CameraController>();
        cameraController.Player = Runner.GetComponent<PlayerController>();
        cameraController.FollowCamera = camera;
        cameraController.FollowLength = 6;
        cameraController.FollowHeight = 3;
        cameraController.StartPosition = new Vector3(0, 1.5f, 4);
        cameraController.StartRoation = new Vector3(10, 180, 0);
        cameraController.StartRunPosition = new Vector3(0, 3, -6);
        cameraController.StartRunRoation = new Vector3(15, 0, 0);

        GameObject roads = Make("Roads");
        GameObject rewardObject = Make("RewardCoinsGroup");
        RewardCoinsGroup reward = rewardObject.AddComponent<RewardCoinsGroup>();
        // The trail's end reaches down to the road, where the runner is once the flight is over.
        reward.ExitTrigger = Trigger("RewardExit", rewardObject.transform, 0, 0, new Vector3(6, 14, 1), -3);
        // The reward group starts inactive, so its exit trigger does nothing until the group is
        // activated.
        rewardObject.SetActive(false);
        PropsCreator props = roads.AddComponent<PropsCreator>();
        props.RewardCoins = reward;
        RoadCreator roadCreator = roads.AddComponent<RoadCreator>();
        roadCreator.Props = props;
        // Pools are registered here, during Build, so they exist before the first frame runs any
        // script.
        BuildPools();

        // TouchArea has no parent; Swipe later looks for an EventTrigger on it.
        TouchArea = UI("TouchArea", null);
        Make("InputManager").AddComponent<InputManager>().TouchArea = TouchArea;
        Make("GoogleChannelBack").AddComponent<GoogleChannelBack>();
        Make("DataCollection").AddComponent<DataCollection>();

        BuildPanels(cameraController);
        // Fields set right after AddComponent are in place before the script wakes in Load's first
        // frame.
        GameController game = Make("GameController").AddComponent<GameController>();
        game.CameraController = cameraController;
        game.RoadCreator = roadCreator;
        game.PropsCreator = props;
        BuildAgePicker();
    }

    void BuildSounds()
    {
        SoundsManager sounds = Make("SoundsManager").AddComponent<SoundsManager>();
        sounds.WelcomViewSound = Clip("welcome");
        sounds.ClickStartButton = Clip("start");
        sounds.BackgroundAudioClip = Clip("background");
        sounds.CoinAudioClip = Clip("coin");
        sounds.JumpAudioClipList = Clips("jump", 2);
        sounds.HitGroundAudioClipList = Clips("hitground", 2);
        sounds.JumpSideAudioClipList = Clips("jumpside", 2);
        sounds.RollAudioClipList = Clips("roll", 2);
        sounds.DeathAudioClip = Clip("death");
        sounds.GetPropAudioClip = Clip("prop");
        sounds.ResurrectionAudioClip = Clip("resurrection");
        sounds.GameOverViewAudioClip = Clip("gameover");
        sounds.NormalClickAudioClip = Clip("click");
        sounds.ChangeClothAudioClip = Clip("changecloth");
        sounds.AskAgeAudioClip = Clip("askage");
        // The clips are named "1" to "6", one for each of the six age buttons made in
        // BuildAgePicker.
        sounds.AgeAudioClipList = Enumerable.Range(1, 6).Select(i => Clip(i.ToString())).ToList();
        Sounds = sounds;
    }

    void BuildRunner()
    {
        // The Runner starts at the same point, (0, 0.03, 3), that player.StartPosition names
        // below.
        Runner = Make("Runner", null, 0, 0.03f, 3, "Player");
        CharacterController body = Runner.AddComponent<CharacterController>();
        // A centre height of 1 with a height of 2 makes the capsule span from the feet at y 0 to y
        // 2.
        body.center = new Vector3(0, 1, 0);
        body.radius = 0.4f;
        body.height = 2;

        GameObject model = Make("Model", Runner.transform);
        Animator animator = model.AddComponent<Animator>();
        // The bones go under Model so that an outfit bound by PlayerChangeCloth finds the same
        // bone names.
        Bones(model.transform);
        GameObject hair = Make("Hair", model.transform);
        PlayerChangeCloth cloth = model.AddComponent<PlayerChangeCloth>();
        cloth.HideObject = new List<GameObject> { hair };

        GameObject board = Make("Skateboard", Runner.transform);
        board.AddComponent<Animator>();
        SkateboardAnimator skateboard = board.AddComponent<SkateboardAnimator>();
        // The skateboard starts hidden, while its animator is still handed to the player's
        // animator controller.
        board.SetActive(false);
        PlayerAnimatorController animatorController = model.AddComponent<PlayerAnimatorController>();
        animatorController.SkateboardAnimator = skateboard;

        PlayerEffect effect = Runner.AddComponent<PlayerEffect>();
        effect.GetCoinEffect = Effect("GetCoinEffect", Runner.transform);
        effect.Magnet = Make("Magnet", Runner.transform);
        effect.Magnet.SetActive(false);
        effect.MagnetEffect = Effect("MagnetEffect", Runner.transform);
        effect.MagnetEndEffect = Effect("MagnetEndEffect", Runner.transform);
        effect.ShieldEffect = Effect("ShieldEffect", Runner.transform);
        effect.ShieldEndEffect = Effect("ShieldEndEffect", Runner.transform);
        effect.DizzyEffect = Effect("DizzyEffect", Runner.transform);
        effect.RollEffect = Effect("RollEffect", Runner.transform);
        effect.HitGroundEffect = Effect("HitGroundEffect", Runner.transform);
        effect.MoveSideEffect = Effect("MoveSideEffect", Runner.transform);
        // The magnet reaches the lanes beside and ahead; the shield a little around the runner.
        effect.MagnetTrigger = Make("MagnetTrigger", Runner.transform, 0, 0, 4, "MagnetTrigger");
        // The magnet box is centred 4 ahead, 5 wide and 10 deep. It covers x -2.5 to 2.5, which
        // includes all three lanes at -1.4, 0 and 1.4, and z -1 to 9 around the runner.
        Box(effect.MagnetTrigger, new Vector3(5, 3, 10), 1);
        effect.MagnetTrigger.SetActive(false);
        effect.ShieldTrigger = Make("ShieldTrigger", Runner.transform, tag: "ShieldTrigger");
        // The shield box is 1.2 wide and 3 deep, so it covers only the runner's own lane, from 1.5
        // behind to 1.5 ahead.
        Box(effect.ShieldTrigger, new Vector3(1.2f, 3, 3), 1);
        effect.ShieldTrigger.SetActive(false);
        // Moving obstacles start when this reaches them, so they meet the runner where they stood.
        Box(Make("DynamicObstacleTrigger", Runner.transform, 0, 0, 20, "DynamicObstacleTrigger"), new Vector3(4, 2, 1), 1);

        PlayerController player = Runner.AddComponent<PlayerController>();
        player.Player = body;
        player.PlayerCloth = cloth;
        player.StartPosition = new Vector3(0, 0.03f, 3);
        player.StartRotation = new Vector3(0, 180, 0);
        // The speed is 10 units per second, the CurrentSpeed that the skateboard reward length is
        // scaled from.
        player.Speed = 10;
        player.PlayerAnimator = animatorController;
        player.SkateboardAnim = skateboard;
    }

    /// <summary>
    /// Blank placeholder prefabs in the pools "Road", "PropsGroup" and "Coins", under the names the
    /// scripts and the RandomProps config spawn.
    /// </summary>
    void BuildPools()
    {
        var roadPool = PathologicalGames.PoolManager.Pools.Create("Road");
        foreach (RoadTypeEnum type in Enum.GetValues(typeof(RoadTypeEnum)))
        {
            // The factories are lambdas, so prefabs are made only when the pool asks for them. A
            // foreach variable is fresh in each iteration, so each factory keeps its own road
            // type.
            roadPool.AddPrefab(type.ToString(), () => RoadPrefab(type.ToString(), type));
            // Each road type has a plain prefab and one suffixed "_End".
            roadPool.AddPrefab(type + "_End", () => RoadPrefab(type + "_End", type));
        }

        var groupPool = PathologicalGames.PoolManager.Pools.Create("PropsGroup");
        // The counts give 7, 2 and 4 groups, 13 prefabs in all, named key, suffix and number from
        // 1.
        var groups = new Dictionary<string, int> { { "城市", 7 }, { "草原", 2 }, { "森林", 4 } };
        foreach (var pair in groups)
        {
            for (int i = 1; i <= pair.Value; i++)
            {
                string name = pair.Key + "障碍组" + i;
                // variant copies i because a for-loop variable is shared by all iterations.
                // Without the copy, every factory would see the value after the loop, e.g. 8 for
                // the first set.
                int variant = i;
                groupPool.AddPrefab(name, () => GroupPrefab(name, variant));
            }
        }
        // Guide groups 1 to 3 show Up, Down and Left in turn. Only the third is marked as the last
        // guide, and no guide shows Right.
        DragDirectionEnum[] guides = { DragDirectionEnum.Up, DragDirectionEnum.Down, DragDirectionEnum.Left };
        for (int i = 1; i <= 3; i++)
        {
            string name = "引导障碍" + i;
            DragDirectionEnum direction = guides[i - 1];
            bool last = i == 3;
            groupPool.AddPrefab(name, () => GuidePrefab(name, direction, last));
        }

        var coinPool = PathologicalGames.PoolManager.Pools.Create("Coins");
        coinPool.AddPrefab("金币", () => PropPrefab<PropsCoin>("金币").transform);
        coinPool.AddPrefab("磁铁", () => PropPrefab<PropsMagnet>("磁铁").transform);
        coinPool.AddPrefab("护盾", () => PropPrefab<PropsShield>("护盾").transform);
        coinPool.AddPrefab("双倍金币", () => PropPrefab<PropsDoubleCoin>("双倍金币").transform);
        coinPool.AddPrefab("滑板", () => PropPrefab<PropsSkateboard>("滑板").transform);

        // Outfits load by name from Resources, each a mesh on bones named like the runner's.
        foreach (ClothConfigData.ClothItem item in ConfigData.ClothConfig.ClothList)
        {
            // Each outfit root carries the config's cloth name and is registered under the
            // Resources path prefix followed by that name.
            GameObject outfit = Make(item.ClothName);
            Transform[] bones = Bones(outfit.transform);
            SkinnedMeshRenderer renderer = Make("Mesh", outfit.transform).AddComponent<SkinnedMeshRenderer>();
            renderer.sharedMesh = new Mesh { name = item.ClothName };
            renderer.bones = bones;
            renderer.sharedMaterials = new[] { new Material { name = item.ClothName } };
            // The outfit template stays inactive.
            outfit.SetActive(false);
            Resources.Register("服装/" + item.ClothName, outfit.transform);
        }
    }

    static Transform RoadPrefab(string name, RoadTypeEnum type)
    {
        GameObject go = Make(name);
        RoadScript road = go.AddComponent<RoadScript>();
        // The road is 30 long. Its exit trigger sits at z 30, 6 wide, so it spans x -3 to 3 and
        // catches the runner in any lane.
        road.Length = 30;
        road.RoadType = type;
        road.ExitTrigger = Trigger("Exit", go.transform, 0, 30, new Vector3(6, 4, 1));
        return go.transform;
    }

    static PropsGroup EmptyGroup(string name)
    {
        GameObject go = Make(name);
        PropsGroup group = go.AddComponent<PropsGroup>();
        group.Length = 30;
        group.ExitTrigger = Trigger("Exit", go.transform, 0, 30, new Vector3(6, 4, 1));
        // Every list is created even when empty, e.g. guide groups have no coins, so code reading
        // them never meets null.
        group.CoinList = new List<Transform>();
        group.ObstacleList = new List<GameObject>();
        group.DynamicObstacleList = new List<ObstacleMove>();
        group.RendomPropsList = new List<Transform>();
        return group;
    }

    /// <summary>
    /// A box in one lane, a hurdle to jump in the next, a moving obstacle in the third; coins in the
    /// hurdle's lane and one random prop marker beside the box.
    /// </summary>
    static Transform GroupPrefab(string name, int variant)
    {
        PropsGroup group = EmptyGroup(name);
        // Lanes are -1, 0 and 1, multiplied by 1.4 to give x. For variant 1, the box is in lane 0,
        // the hurdle in lane 1 and the moving obstacle in lane -1; variant 3 gives -1, 0 and 1.
        // The pattern repeats every three variants.
        int boxLane = variant % 3 - 1, hurdleLane = (variant + 1) % 3 - 1, movingLane = (variant + 2) % 3 - 1;
        group.ObstacleList.Add(BoxObstacle(group.transform, boxLane * 1.4f, 8));
        group.ObstacleList.Add(SimpleObstacle(group.transform, hurdleLane * 1.4f, 20, AnimationStates.Jump));
        ObstacleMove moving = MovingObstacle(group.transform, movingLane * 1.4f, 26);
        group.ObstacleList.Add(moving.gameObject);
        group.DynamicObstacleList.Add(moving);
        // Five coins lie at z 4, 6, 8, 10 and 12 in the hurdle's lane, all before the hurdle at z
        // 20.
        for (int i = 0; i < 5; i++) group.CoinList.Add(Make("Coin", group.transform, hurdleLane * 1.4f, 0, 4 + i * 2).transform);
        // The random prop marker is at z 26 in the hurdle's lane, level with the moving obstacle
        // in its own lane.
        group.RendomPropsList.Add(Make("RandomProp", group.transform, hurdleLane * 1.4f, 0, 26).transform);
        return group.transform;
    }

    /// <summary>
    /// A guide group: the guide trigger, then one obstacle in the middle lane that the shown swipe
    /// passes (jump a hurdle, roll under a bar, step aside from a box).
    /// </summary>
    static Transform GuidePrefab(string name, DragDirectionEnum direction, bool last)
    {
        PropsGroup group = EmptyGroup(name);
        // The trigger is at z 10 and the obstacle at z 14, both in the middle lane, so the guide
        // fires 4 units before the obstacle.
        GameObject guide = Make("GuideTrigger", group.transform, 0, 0, 10);
        Box(guide, new Vector3(6, 4, 1), 1);
        GuideTrigger trigger = guide.AddComponent<GuideTrigger>();
        trigger.Direction = direction;
        trigger.IsLastGuide = last;
        // Left gets a box to step around; Up gets a hurdle passed by jumping; Down gets a bar
        // passed by rolling.
        group.ObstacleList.Add(direction == DragDirectionEnum.Left ? BoxObstacle(group.transform, 0, 14)
            : SimpleObstacle(group.transform, 0, 14, direction == DragDirectionEnum.Up ? AnimationStates.Jump : AnimationStates.Roll));
        return group.transform;
    }

    static GameObject BoxObstacle(Transform parent, float x, float z)
    {
        GameObject go = Make("Box", parent, x, 0, z);
        ObstacleBox box = go.AddComponent<ObstacleBox>();
        box.HitTrigger = Trigger("Front", go.transform, 0, 0, new Vector3(1.2f, 2, 0.6f), 1);
        // The side triggers sit at x ±0.7, just outside the 1.2-wide front. Centred 3 ahead and 6
        // long, they run from z 0 to 6 beside the box.
        box.HitLeftTrigger = Trigger("Left", go.transform, -0.7f, 3, new Vector3(0.2f, 2, 6), 1);
        box.HitRightTrigger = Trigger("Right", go.transform, 0.7f, 3, new Vector3(0.2f, 2, 6), 1);
        return go;
    }

    static GameObject SimpleObstacle(Transform parent, float x, float z, AnimationStates pass)
    {
        // The object is named Hurdle when jumping passes it and Bar otherwise.
        GameObject go = Make(pass == AnimationStates.Jump ? "Hurdle" : "Bar", parent, x, 0, z);
        ObstacleSimple simple = go.AddComponent<ObstacleSimple>();
        simple.HitTrigger = Trigger("Hit", go.transform, 0, 0, new Vector3(1.2f, 2, 0.6f), 1);
        simple.PassAnimation = new List<AnimationStates> { pass };
        return go;
    }

    static ObstacleMove MovingObstacle(Transform parent, float x, float z)
    {
        GameObject go = Make("Moving", parent, x, 0, z);
        ObstacleMove moving = go.AddComponent<ObstacleMove>();
        moving.ObstacleTransfrom = Make("Car", go.transform).transform;
        // The hit trigger is a child of Car, so it moves along with the moving part.
        moving.HitTrigger = Trigger("Hit", moving.ObstacleTransfrom, 0, 0, new Vector3(1.2f, 2, 1), 1);
        moving.PassAnimation = new List<AnimationStates> { AnimationStates.Jump };
        return moving;
    }

    /// <summary>
    /// The new() constraint matches AddComponent&lt;T&gt;. Every prop gets a 0.8 cube hit trigger,
    /// and only a coin also gets an Animator.
    /// </summary>
    static T PropPrefab<T>(string name) where T : IPropsScript, new()
    {
        GameObject go = Make(name);
        T prop = go.AddComponent<T>();
        prop.HitTrigger = Trigger("Hit", go.transform, 0, 0, new Vector3(0.8f, 0.8f, 0.8f), 1);
        if (prop is PropsCoin coin) coin.CoinAnimator = go.AddComponent<Animator>();
        return prop;
    }

    void BuildPanels(CameraController cameraController)
    {
        GameObject canvas = Make("Canvas", ui: true);
        GameUIManager ui = canvas.AddComponent<GameUIManager>();
        ui.CameraController = cameraController;

        GameObject start = UI("StartUI", canvas.transform);
        ui.StartUI = start.AddComponent<StartUI>();
        ui.StartUI.StartButton = UI("StartButton", start.transform);
        ui.StartUI.ClothButton = UI("ClothButton", start.transform);
        ui.StartUI.SoundButton = UI("SoundButton", start.transform);
        ui.StartUI.SoundImage = ui.StartUI.SoundButton.AddComponent<Image>();
        ui.StartUI.SoundOnSprite = Sprite("sound_on");
        ui.StartUI.SoundOffSprite = Sprite("sound_off");
        // The sound button starts showing the sound-on sprite.
        ui.StartUI.SoundImage.sprite = ui.StartUI.SoundOnSprite;

        GameObject running = UI("RunningUI", canvas.transform);
        RunningUI runningUI = ui.RunningUI = running.AddComponent<RunningUI>();
        runningUI.ScoreText = Label("ScoreText", running.transform);
        runningUI.CoinText = Label("CoinText", running.transform);
        runningUI.ShieldIcon = UI("ShieldIcon", running.transform, false);
        runningUI.UpGuide = UI("UpGuide", running.transform, false);
        runningUI.DownGuide = UI("DownGuide", running.transform, false);
        runningUI.LeftGuide = UI("LeftGuide", running.transform, false);
        runningUI.RightGuide = UI("RightGuide", running.transform, false);
        runningUI.PauseButton = UI("PauseButton", running.transform);
        runningUI.PauseUI = UI("PauseUI", running.transform, false);
        runningUI.ResumeButton = UI("ResumeButton", runningUI.PauseUI.transform);
        runningUI.HomeButton = UI("HomeButton", runningUI.PauseUI.transform);
        running.SetActive(false);

        GameObject over = UI("OverUI", canvas.transform);
        ui.OverUI = over.AddComponent<OverUI>();
        ui.OverUI.ScoreText = Label("OverScoreText", over.transform);
        ui.OverUI.CoinText = Label("OverCoinText", over.transform);
        ui.OverUI.AgainButton = UI("AgainButton", over.transform);
        ui.OverUI.ReturnButton = UI("OverHomeButton", over.transform);
        over.SetActive(false);

        GameObject cloth = UI("ClothUI", canvas.transform);
        ui.ClothUI = cloth.AddComponent<ClothUI>();
        ui.ClothUI.CoinText = Label("ClothCoinText", cloth.transform);
        ui.ClothUI.ReturnButton = UI("ClothReturnButton", cloth.transform);
        ui.ClothUI.Items = new List<ClothUIItem>();
        // The loop runs to Count inclusive, making one more cell than there are outfits: cell 0
        // plus one per outfit. For example, 4 outfits make 5 cells.
        for (int i = 0; i <= ConfigData.ClothConfig.ClothList.Count; i++) ui.ClothUI.Items.Add(ClothCell("Cloth" + i, cloth.transform));
        cloth.SetActive(false);

        GameObject diamond = UI("DiamonUI", canvas.transform);
        ui.DiamonUI = diamond.AddComponent<DiamonUI>();
        ui.DiamonUI.CoinText = Label("DiamondCoinText", diamond.transform);
        ui.DiamonUI.DiamondText = Label("DiamondCountText", diamond.transform);
        ui.DiamonUI.ReturnButton = UI("DiamondReturnButton", diamond.transform);
        ui.DiamonUI.ItemButtons = new List<GameObject>();
        ui.DiamonUI.ItemTexts = new List<Text>();
        // Names count from 1, but the lists are filled in order, so ItemButtons[i - 1] and
        // ItemTexts[i - 1] pair with DiamondList[i - 1].
        for (int i = 1; i <= ConfigData.DiamonConfig.DiamondList.Count; i++)
        {
            GameObject pack = UI("Diamond" + i, diamond.transform);
            ui.DiamonUI.ItemButtons.Add(pack);
            ui.DiamonUI.ItemTexts.Add(Label("Diamond" + i + "Text", pack.transform));
        }
        diamond.SetActive(false);

        GameObject resurrection = UI("ResurrectionUI", canvas.transform);
        ui.ResurrectionUI = resurrection.AddComponent<ResurrectionUI>();
        ui.ResurrectionUI.CostText = Label("CostText", resurrection.transform);
        ui.ResurrectionUI.DiamondText = Label("DiamondText", resurrection.transform);
        ui.ResurrectionUI.ReviveButton = UI("ReviveButton", resurrection.transform);
        ui.ResurrectionUI.GiveUpButton = UI("GiveUpButton", resurrection.transform);
        resurrection.SetActive(false);
    }

    /// <summary>
    /// An outfit cell: a button with a preview model on bones like the runner's.
    /// </summary>
    static ClothUIItem ClothCell(string name, Transform parent)
    {
        GameObject cell = UI(name, parent);
        GameObject model = Make("Preview", cell.transform);
        Bones(model.transform);
        ClothUIItem item = cell.AddComponent<ClothUIItem>();
        // The preview model has runner-like bones so PlayerChangeCloth can bind an outfit onto it.
        // Its hide list is empty because the preview has no hair to hide.
        item.Player = model.AddComponent<PlayerChangeCloth>();
        item.Player.HideObject = new List<GameObject>();
        item.PlayerAnimator = model.AddComponent<Animator>();
        item.CanBuyIcon = UI("CanBuyIcon", cell.transform, false);
        // A Button component means Scene.Click reaches the cell through onClick.
        item.SelectButton = cell.AddComponent<Button>();
        item.SelectImage = UI("SelectImage", cell.transform).AddComponent<Image>();
        item.SelectEffect = UI("SelectEffect", cell.transform, false);
        item.SelectedSprite = Sprite("selected");
        item.UnselectedSprite = Sprite("unselected");
        return item;
    }

    void BuildAgePicker()
    {
        // The picker is a top-level active object, so it shows at launch and Find sees it until it
        // is deactivated.
        GameObject picker = UI("ChooseAgeUI", null);
        ChooseAgeUI chooseAge = picker.AddComponent<ChooseAgeUI>();
        chooseAge.ShowAgeText = Label("ShowAgeText", picker.transform);
        // The confirm button starts hidden.
        chooseAge.ConfirmButton = UI("ConfirmButton", picker.transform, false);
        chooseAge.Items = new List<ChooseAgeItem>();
        for (int age = 1; age <= 6; age++)
        {
            GameObject button = UI("Age" + age, picker.transform);
            ChooseAgeItem item = button.AddComponent<ChooseAgeItem>();
            item.ButtonImage = button.AddComponent<Image>();
            item.SelectedSprite = Sprite("age_selected");
            item.UnSelectedSprite = Sprite("age_unselected");
            item.Age = age;
            chooseAge.Items.Add(item);
        }
    }
}
