/*
 * End-to-end tests that play the game through the Play helpers: each starts from Fresh, then
 * clicks, swipes and waits frames or seconds, and checks scene objects, saved StorageData, played
 * sound names and the analytics event list. Positions are world units along z, with lanes 1.4
 * apart in x and a start speed of about 10 units a second. The tests read and change shared static
 * singletons and saved data, so they depend on Fresh at their start and on no two running at once.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static DragDirectionEnum;

public class Jobs : Play
{
    [Fact]
    public void AgePicker_PickShowsAndPlays_ConfirmSavesSendsCloses()
    {
        Fresh();
        ChooseAgeUI picker = GameObject.Find("ChooseAgeUI").GetComponent<ChooseAgeUI>();
        Assert.False(On("ConfirmButton"));
        S.Click("Age3");
        Assert.Equal("3", picker.ShowAgeText.text);
        Assert.Contains("3", Sounds);
        // Items are in age order from Age1, so after clicking Age3 only index 2 shows the selected
        // sprite.
        Assert.Equal(new[] { "age_unselected", "age_unselected", "age_selected", "age_unselected", "age_unselected", "age_unselected" },
            picker.Items.Select(i => i.ButtonImage.sprite.name));
        S.Click("ConfirmButton");
        Assert.Equal(3, StorageData.PlayerAge);
        Assert.Equal(new[] { "Event pb027 3" }, Ev);
        Assert.False(On("ChooseAgeUI"));
    }

    [Fact]
    public void StartRun_MovesInLaysRoadPlaysMusicRuns()
    {
        Fresh();
        S.Click("StartButton");
        Assert.False(On("StartUI"));
        Assert.True(On("RunningUI"));
        // For 1.4 s after the click the start sequence plays and the run hasn't begun; Run() waits
        // the same 1.4 s.
        Assert.False(Running);
        S.Wait(1.4f);
        Assert.True(Running);
        Assert.Equal(AnimationStates.Run, P.CurrentAnimationState);
        Assert.InRange(Z, 0f, 2f);
        Transform rig = Camera.main.transform.parent;
        // The camera's parent rig follows 6 units behind the player, pitched 15 degrees about x.
        Assert.Equal(Z - 6, rig.position.z, 1);
        Assert.Equal(15f, rig.eulerAngles.x, 1);
        // Three road sections and three obstacle groups lie 30 apart ahead of the start, all from
        // the city set.
        Assert.Equal(new[] { 30f, 60f, 90f }, Live("Road").Select(r => r.position.z));
        Assert.All(Live("Road"), r => Assert.Equal("城市", r.name));
        Assert.Equal(new[] { 30f, 60f, 90f }, Live("PropsGroup").Select(r => r.position.z));
        Assert.All(Live("PropsGroup"), g => Assert.StartsWith("城市障碍组", g.name));
        Assert.Contains("start", Sounds);
        Assert.Contains("background", Sounds);
    }

    [Fact]
    public void Swipes_JumpRollLaneChangeAndWallBump()
    {
        Fresh();
        Run();
        S.Swipe(Up);
        Assert.Equal(AnimationStates.Jump, P.CurrentAnimationState);
        S.Wait(0.4f);
        // At 0.4 s into the jump the player is above y 0.8, and by 1.2 s it is back on the ground
        // running.
        Assert.True(P.transform.position.y > 0.8f);
        S.Wait(0.8f);
        Assert.Equal(AnimationStates.Run, P.CurrentAnimationState);
        Assert.Equal(0f, P.transform.position.y, 2);
        S.Swipe(Down);
        Assert.Equal(AnimationStates.Roll, P.CurrentAnimationState);
        Assert.Equal("Roll", Anim.LastPlayedState);
        S.Wait(0.9f);
        Assert.Equal(AnimationStates.Run, P.CurrentAnimationState);
        S.Swipe(Left);
        Assert.Equal(AnimationStates.MoveSideLeft, P.CurrentAnimationState);
        S.Wait(0.3f);
        Assert.Equal(TrackPositions.Left, P.PlayerPos);
        // The left lane sits at x = -1.4 and the move finishes within 0.3 s.
        Assert.Equal(-1.4f, P.transform.position.x, 2);
        Assert.Equal(AnimationStates.Run, P.CurrentAnimationState);
        // A second left swipe from the left lane leaves lane and x unchanged and fires only the
        // HitLeft trigger.
        S.Swipe(Left);
        S.Wait(0.3f);
        Assert.Equal(TrackPositions.Left, P.PlayerPos);
        Assert.Equal(-1.4f, P.transform.position.x, 2);
        Assert.Equal(new[] { "HitLeft" }, Anim.Triggers);
        var heard = Sounds;
        Assert.Contains(heard, s => s.StartsWith("jump") && !s.StartsWith("jumpside"));
        Assert.Contains(heard, s => s.StartsWith("roll"));
        // Only the two left swipes move sideways, and two jumpside sounds are expected, one per
        // swipe, the blocked one included.
        Assert.Equal(2, heard.Count(s => s.StartsWith("jumpside")));
    }

    [Fact]
    public void FirstRunGuide_StopsForShownSwipeIgnoresOthersThenSaved()
    {
        Fresh(guideSeen: false);
        Run();
        // With the guide not yet seen, the first three groups are the three guide groups in order.
        Assert.Equal(new[] { "引导障碍1", "引导障碍2", "引导障碍3" }, Live("PropsGroup").Select(g => g.name));
        foreach (var (arrow, swipe) in new[] { ("UpGuide", Up), ("DownGuide", Down), ("LeftGuide", Left) })
        {
            S.Wait(4);
            Assert.True(On(arrow));
            Assert.Equal(0f, P.CurrentSpeed);
            float z = Z;
            // The wrong swipe is Right for the Up arrow and Up otherwise; the player must stay
            // put, stay in the middle lane and keep the arrow.
            S.Swipe(swipe == Up ? Right : Up);
            S.Wait(0.5f);
            Assert.True(On(arrow));
            Assert.Equal(z, Z, 3);
            Assert.Equal(TrackPositions.Middle, P.PlayerPos);
            // The seen flag is saved only after the last arrow, so it stays false through the
            // loop.
            Assert.False(StorageData.HaveGuideBefore);
            S.Swipe(swipe);
            Assert.False(On(arrow));
        }
        Assert.True(StorageData.HaveGuideBefore);
        // By z 125 the guide groups are behind and the furthest live group is a normal city group.
        To(125);
        Assert.True(Running);
        Assert.StartsWith("城市障碍组", Live("PropsGroup").Last().name);
    }

    [Fact]
    public void EndlessRoad_SectionsAddedAheadAndRemovedBehind()
    {
        Fresh();
        // Calm empties every group, so the player runs on without dying.
        Calm();
        Run();
        To(61);
        // Passing z 61 removes the section at 30 and adds one at 120; passing 91 drops the one at
        // 60 and adds 150, so three stay live.
        Assert.Equal(new[] { 60f, 90f, 120f }, Live("Road").Select(r => r.position.z));
        Assert.Equal(new[] { 60f, 90f, 120f }, Live("PropsGroup").Select(r => r.position.z));
        To(91);
        Assert.Equal(new[] { 90f, 120f, 150f }, Live("Road").Select(r => r.position.z));
        Assert.True(Running);
    }

    [Fact]
    public void Obstacles_HurdleJumped_CarComes_BoxFrontStops()
    {
        // Seed 2 fixes the spawned groups, which the list indexes below depend on.
        Fresh(seed: 2);
        Run();
        PropsGroup first = Group(0), second = Group(1);
        GameObject hurdle = first.ObstacleList[1];
        Transform car = first.DynamicObstacleList[0].ObstacleTransfrom;
        // Standing in the hurdle's lane keeps the player out of the car's path.
        Assert.NotEqual(LaneOf(hurdle), LaneOf(car.gameObject));
        Lane(LaneOf(hurdle));
        To(40);
        float carZ = car.position.z;
        To(44);
        // From z 40 to 44 the car comes toward the player by at least 3 units and is still beyond
        // z 57.
        Assert.InRange(car.position.z, 57f, carZ - 3);
        To(46);
        // Jumping at z 46 clears the hurdle, so the run is still on at 58.
        S.Swipe(Up);
        To(58);
        Assert.True(Running);
        GameObject box = second.ObstacleList[0];
        Lane(LaneOf(box));
        S.Wait(2);
        Assert.False(Running);
        Assert.True(On("ResurrectionUI"));
        Assert.Equal(AnimationStates.Death, P.CurrentAnimationState);
        // The player stops between 1 unit before and 0.5 after the box's z.
        Assert.InRange(Z, box.transform.position.z - 1, box.transform.position.z + 0.5f);
        Assert.Contains("death", Sounds);
    }

    [Fact]
    public void CoinsAndPowerUps_DoubleCoins_RandomShield_SkateboardTrail()
    {
        Fresh();
        Run();
        GameObject hurdle = Group(0).ObstacleList[1];
        Lane(LaneOf(hurdle));
        Drop("双倍金币", hurdle.transform.position.x, Z + 5);
        To(44);
        // Five coins are picked up by z 44 and the total is 10, so each is worth 2 while the
        // double-coins prop is held.
        Assert.Equal("10", UI.RunningUI.CoinText.text);
        Assert.Equal(10, StorageData.Coin);
        Assert.Equal(5, Sounds.Count(s => s == "coin"));
        Assert.Equal(1.5f, S.Sounds.GetComponents<AudioSource>().Single(a => a.PlayedClips.Any(c => c.name == "coin")).pitch, 2);
        Assert.Contains("prop", Sounds);
        Assert.Equal(5, P.GetComponent<PlayerEffect>().GetCoinEffect.PlayCount);
        To(46);
        S.Swipe(Up);
        To(58);
        // The test drops no shield; it comes from the spawned group.
        Assert.True(On("ShieldIcon"));
        Assert.True(P.HaveShield);
        // The skateboard lies 2 ahead in the player's lane, so 0.3 s at speed 10, about 3 units,
        // reaches it.
        Drop("滑板", hurdle.transform.position.x, Z + 2);
        S.Wait(0.3f);
        Lane(TrackPositions.Middle);
        S.Wait(1);
        Assert.True(P.IsSkateboard);
        Assert.True(On("Skateboard"));
        // On the skateboard the player rides at y 8.4 over a trail of reward coins, and 3 s of it
        // add more than 10 coins.
        Assert.Equal(8.4f, P.transform.position.y, 1);
        Assert.True(On("RewardCoinsGroup"));
        int coins = StorageData.Coin;
        S.Wait(3);
        Assert.True(StorageData.Coin > coins + 10);
        Assert.True(Running);
    }

    [Fact]
    public void SpeedScoreCamera_GrowWithDistance_ShakeOnHit()
    {
        Fresh();
        Run();
        Camera camera = Camera.main;
        // At the start speed is 10 and field of view 25; placing the player at z 1500 raises them
        // to 15 and 27.5.
        Assert.Equal(10f, P.CurrentSpeed, 1);
        Assert.Equal(25f, camera.fieldOfView, 1);
        P.transform.position = new Vector3(0, 0, 1500);
        S.Wait(0.1f);
        Assert.Equal(15f, P.CurrentSpeed, 1);
        Assert.Equal(27.5f, camera.fieldOfView, 1);
        // The score shown is the distance run: z rounded down, or one less.
        Assert.InRange(int.Parse(UI.RunningUI.ScoreText.text), (int)Z - 1, (int)Z);
        Assert.Equal(Z - 6, camera.transform.position.z, 1);
        Assert.Equal(Vector3.zero, camera.transform.localPosition);
        // The first right swipe only changes lane; the second hits the right edge and shakes the
        // camera, whose local offset is back to zero within 0.3 s.
        S.Swipe(Right);
        S.Wait(0.3f);
        Assert.Equal(Vector3.zero, camera.transform.localPosition);
        S.Swipe(Right);
        Assert.NotEqual(Vector3.zero, camera.transform.localPosition);
        S.Wait(0.3f);
        Assert.Equal(Vector3.zero, camera.transform.localPosition);
    }

    [Fact]
    public void Death_ReviveForDiamonds_ThenGiveUpToGameOver_Again()
    {
        Fresh();
        Run();
        // With no swipe the player dies within 6 s; the revive costs 5 of the 10 diamonds a new
        // install has.
        S.Wait(6);
        Assert.True(On("ResurrectionUI"));
        Assert.Equal("5", Text("CostText"));
        Assert.Equal("10", Text("DiamondText"));
        float deathZ = Z;
        S.Click("ReviveButton");
        Assert.False(On("ResurrectionUI"));
        Assert.Equal(5, StorageData.Diamond);
        Assert.Equal(1, StorageData.ResurrectionTime);
        Assert.Contains("resurrection", Sounds);
        S.Wait(1);
        Assert.True(Running);
        Assert.True(Z > deathZ + 5);
        S.Wait(5);
        Assert.True(On("ResurrectionUI"));
        string score = UI.RunningUI.ScoreText.text;
        // Cleared so only the events logged by the give-up are compared.
        Ev.Clear();
        S.Click("GiveUpButton");
        Assert.False(On("ResurrectionUI"));
        Assert.True(On("OverUI"));
        Assert.Equal(score, Text("OverScoreText"));
        Assert.Equal("0", Text("OverCoinText"));
        Assert.Equal(new[] { "Event pb007 0-100", "Event pb014 0-10" }, Ev);
        Assert.Equal("gameover", Sounds.Last());
        S.Click("AgainButton");
        Assert.False(On("OverUI"));
        Assert.True(On("RunningUI"));
        Assert.True(Running);
        Assert.Equal(AnimationStates.Run, P.CurrentAnimationState);
        S.Wait(1);
        // Again starts a new run at once: after 1 s at about speed 10 the score is 8 to 11, and
        // the road is laid again at 30, 60 and 90.
        Assert.InRange(int.Parse(UI.RunningUI.ScoreText.text), 8, 11);
        Assert.Equal(new[] { 30f, 60f, 90f }, Live("Road").Select(r => r.position.z));
    }

    [Fact]
    public void Pause_HoldsRunAndTimers_Resume_HomeFromPause()
    {
        Fresh();
        Run();
        S.Swipe(Down);
        S.Click("PauseButton");
        Assert.True(On("PauseUI"));
        Assert.False(Running);
        float z = Z;
        S.Wait(1);
        // While paused, position, animator speed and the roll state all hold.
        Assert.Equal(z, Z);
        Assert.Equal(0f, Anim.speed);
        Assert.Equal(AnimationStates.Roll, P.CurrentAnimationState);
        S.Click("ResumeButton");
        Assert.False(On("PauseUI"));
        Assert.True(Running);
        Assert.Equal(1f, Anim.speed);
        S.Wait(0.4f);
        // The roll still lasts 0.4 s after resuming and is over by 0.9 s, so the paused second
        // didn't count toward its length.
        Assert.Equal(AnimationStates.Roll, P.CurrentAnimationState);
        S.Wait(0.5f);
        Assert.Equal(AnimationStates.Run, P.CurrentAnimationState);
        // In 0.9 s at about speed 10 the player covers more than 8 units.
        Assert.True(Z > z + 8);
        S.Click("PauseButton");
        S.Click("HomeButton");
        Assert.True(On("StartUI"));
        Assert.False(On("RunningUI"));
        Assert.False(Running);
        // Home puts the player back at (0, 0.03, 3), and by then welcome has played twice.
        Assert.Equal(new Vector3(0, 0.03f, 3), P.transform.position);
        Assert.Equal(2, Sounds.Count(s => s == "welcome"));
    }

    [Fact]
    public void OutfitShop_BuyWearTakeOff_WornInNextRun()
    {
        Fresh(coins: 120);
        S.Click("ClothButton");
        Assert.True(On("ClothUI"));
        Assert.False(On("StartUI"));
        Assert.Equal("120", Text("ClothCoinText"));
        var cells = UI.ClothUI.Items;
        // With 120 coins cells 1 and 2 show the can-buy icon, cells 3 and 4 don't, and cell 0
        // doesn't either.
        Assert.Equal(new[] { false, true, true, false, false }, cells.Select(c => c.CanBuyIcon.activeSelf));
        Assert.Equal("披风", cells[2].Player.GetComponent<SkinnedMeshRenderer>().sharedMesh.name);
        SkinnedMeshRenderer Worn() => P.PlayerCloth.GetComponent<SkinnedMeshRenderer>();
        GameObject hair = P.PlayerCloth.HideObject[0];
        // Cloth3 can't be bought with 120 coins, so the click changes nothing.
        S.Click("Cloth3");
        Assert.Equal(120, StorageData.Coin);
        Assert.Equal("", StorageData.CurrentCloth);
        Assert.Null(Worn());
        S.Click("Cloth1");
        // Cloth1 costs 50 (120 to 70); it is saved as owned and worn, and it hides the hair
        // object.
        Assert.Equal(70, StorageData.Coin);
        Assert.Equal(new[] { "帽子" }, StorageData.ClothList);
        Assert.Equal("帽子", StorageData.CurrentCloth);
        Assert.Equal("帽子", Worn().sharedMesh.name);
        Assert.False(hair.activeSelf);
        Assert.Equal("changecloth", Sounds.Last());
        // At 70 coins cell 2 loses its icon too, so its price is above 70 and at most 120; cell 1
        // is owned.
        Assert.Equal(new[] { false, false, false, false, false }, cells.Select(c => c.CanBuyIcon.activeSelf));
        Assert.Equal(new[] { false, true, false, false, false }, cells.Select(c => c.SelectEffect.activeSelf));
        Assert.Equal("70", Text("ClothCoinText"));
        // Cloth0 takes the outfit off and shows the hair again; clicking the owned Cloth1 again
        // costs nothing.
        S.Click("Cloth0");
        Assert.Equal("", StorageData.CurrentCloth);
        Assert.Null(Worn());
        Assert.True(hair.activeSelf);
        S.Click("Cloth1");
        Assert.Equal(70, StorageData.Coin);
        Assert.Equal("帽子", StorageData.CurrentCloth);
        S.Click("ClothReturnButton");
        Assert.True(On("StartUI"));
        Assert.False(On("ClothUI"));
        Run();
        Assert.Equal("帽子", Worn().sharedMesh.name);
        Assert.False(hair.activeSelf);
    }

    [Fact]
    public void DiamondShop_CoinsBuyDiamonds_TooFewBuysNothing()
    {
        Fresh(coins: 250);
        StorageData.Diamond = 0;
        Run();
        S.Wait(6);
        S.Click("ReviveButton");
        // Reviving with 0 diamonds opens the diamond shop on top of the resurrection panel.
        Assert.True(On("DiamonUI"));
        Assert.True(On("ResurrectionUI"));
        Assert.Equal("5 = 100", Text("Diamond1Text"));
        Assert.Equal("250", Text("DiamondCoinText"));
        Assert.Equal("0", Text("DiamondCountText"));
        // Diamond3 costs more than 250 coins, so it buys nothing; Diamond1 trades 100 coins for 5
        // diamonds.
        S.Click("Diamond3");
        Assert.Equal(250, StorageData.Coin);
        Assert.Equal(0, StorageData.Diamond);
        S.Click("Diamond1");
        Assert.Equal(150, StorageData.Coin);
        Assert.Equal(5, StorageData.Diamond);
        Assert.Equal("150", Text("DiamondCoinText"));
        Assert.Equal("5", Text("DiamondCountText"));
        S.Click("DiamondReturnButton");
        Assert.False(On("DiamonUI"));
        Assert.Equal("5", Text("DiamondText"));
        // This revive spends the 5 diamonds just bought.
        S.Click("ReviveButton");
        Assert.True(Running);
        Assert.Equal(0, StorageData.Diamond);
    }

    [Fact]
    public void BackKey_ClosesPanel_PausesRun_GoesHome_QuitsOnSecondPressWithin2s()
    {
        Fresh();
        int quits = 0;
        Action quit = () => quits++;
        // Console output is captured to read the toast and the quit hook counts quits; the finally
        // block undoes both, so later tests aren't affected.
        TextWriter console = Console.Out;
        var log = new StringWriter();
        Application.quitting += quit;
        try
        {
            S.Click("ClothButton");
            S.Back();
            Assert.False(On("ClothUI"));
            Assert.True(On("StartUI"));
            Run();
            S.Back();
            Assert.True(On("PauseUI"));
            Assert.False(Running);
            S.Back();
            Assert.True(On("StartUI"));
            Assert.False(On("RunningUI"));
            Console.SetOut(log);
            // The first Back on the start screen only shows the escape tip toast.
            S.Back();
            Assert.Contains("Toast: " + Talmenix.BabyModule.BabySystem.GetCurrentLanguageEscapeTip(), log.ToString());
            // After 2.2 s the window has passed, so this press counts as a first press again; the
            // next, 1.5 s later, falls within 2 s and quits.
            S.Wait(2.2f);
            S.Back();
            Assert.Equal(0, quits);
            S.Wait(1.5f);
            S.Back();
            Assert.Equal(1, quits);
        }
        finally
        {
            Console.SetOut(console);
            Application.quitting -= quit;
        }
    }

    [Fact]
    public void SoundSwitch_OffMutesAllButClicks_OnAgain()
    {
        Fresh();
        // The only looping source is the background music.
        var background = S.Sounds.GetComponents<AudioSource>().Single(a => a.loop);
        S.Click("SoundButton");
        Assert.Equal("sound_off", UI.StartUI.SoundImage.sprite.name);
        Assert.False(background.enabled);
        // With sound off the click sound still plays.
        Assert.Equal("click", Sounds.Last());
        Run();
        Assert.DoesNotContain("background", Sounds);
        Assert.DoesNotContain("start", Sounds);
        S.Click("PauseButton");
        S.Click("HomeButton");
        S.Click("SoundButton");
        Assert.Equal("sound_on", UI.StartUI.SoundImage.sprite.name);
        Assert.True(background.enabled);
        Run();
        Assert.Contains("background", Sounds);
    }

    [Fact]
    public void SavedData_OutlivesALaunch()
    {
        Fresh(coins: 100);
        S.Click("Age4");
        S.Click("ConfirmButton");
        S.Click("ClothButton");
        S.Click("Cloth1");
        // A relaunch reads the same folder, so the age, the 100 - 50 = 50 coins, the default 10
        // diamonds, the guide flag and the outfit must all come back from storage.
        Fresh(relaunch: true);
        Assert.Equal(4, StorageData.PlayerAge);
        Assert.Equal(50, StorageData.Coin);
        Assert.Equal(10, StorageData.Diamond);
        Assert.True(StorageData.HaveGuideBefore);
        Assert.Equal(new[] { "帽子" }, StorageData.ClothList);
        Assert.Equal("帽子", StorageData.CurrentCloth);
        // One frame lets the scene start up before the worn outfit is checked.
        S.Frame();
        Assert.Equal("帽子", P.PlayerCloth.GetComponent<SkinnedMeshRenderer>().sharedMesh.name);
        S.Click("ClothButton");
        // The count is 2: one shop visit before the relaunch and one after.
        Assert.Equal(2, StorageData.EnterClothUICount);
        Assert.Equal("selected", UI.ClothUI.Items[1].SelectImage.sprite.name);
        Assert.True(UI.ClothUI.Items[1].SelectEffect.activeSelf);
    }

    [Fact]
    public void Analytics_ByAge_BucketsOnce_OutfitPurchase_Milestones()
    {
        // 60 coins buy the 50-coin Cloth1, leaving 10.
        Fresh(coins: 60);
        S.Click("Age2");
        S.Click("ConfirmButton");
        for (int i = 0; i < 3; i++) { S.Click("ClothButton"); S.Click("ClothReturnButton"); }
        S.Click("ClothButton");
        S.Click("Cloth1");
        S.Click("ClothReturnButton");
        Run();
        for (int i = 0; i < 2; i++) { S.Wait(6); S.Click("ReviveButton"); }
        for (int i = 0; i < 2; i++) { S.Wait(6); S.Click("GiveUpButton"); S.Click("AgainButton"); }
        S.Wait(6);
        S.Click("GiveUpButton");
        // Four shop visits, two revives and three give-ups give only these ten events, in this
        // order, so most repeated actions log nothing more.
        Assert.Equal(new[] {
            "Event pb027 2", "Event pb024 2-3周岁", "Event pb025 2-3周岁", "Event pb017 帽子", "Event pb023 2-3周岁",
            "Event pb015 2-3周岁", "Event pb026 2-3周岁", "Event pb002 100-300", "Event pb009 0-10", "Event pb002 0-100" }, Ev);
    }
}
