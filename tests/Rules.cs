// The rules, branches and edges that the jobs rest on, related cases grouped.
using System.Linq;
using Opsive.ThirdPersonController;
using UnityEngine;
using UnityEngine.PlayerLoop;
using Xunit;

/// <summary>
/// Each test loads the scene with ToCity where it needs one, drives objects through Do commands or
/// direct calls, then checks the outcome through Frames.Objects, SavedCash or component fields.
/// </summary>
public class Rules : GameTest
{
    [Fact]
    public void NameTablesMapSpawnPointsAndCarsWithFallBacks()
    {
        ToCity();
        var spawn = Get<SpawnPointLogic>("ScriptManager");
        // Names listed in the spawn table map to their civilian start index, and a name the table
        // lacks (SpawnPoint_68) falls back to 0.
        Assert.Equal(43, spawn.GetCivilianStartPoint("SpawnPoint_1"));
        Assert.Equal(108, spawn.GetCivilianStartPoint("SpawnPoint_14"));
        Assert.Equal(157, spawn.GetCivilianStartPoint("SpawnPoint_67"));
        Assert.Equal(0, spawn.GetCivilianStartPoint("SpawnPoint_68"));
        // Neighbouring spawn points do not share a path, so each name is pinned separately, and
        // SpawnPoint_16 also pins the fallback start point 0.
        Assert.Same(spawn.carPath1, spawn.GetCarPath("SpawnPoint_4"));
        Assert.Same(spawn.carPath2, spawn.GetCarPath("SpawnPoint_5"));
        Assert.Same(spawn.carPath2, spawn.GetCarPath("SpawnPoint_15"));
        Assert.Same(spawn.carPath1, spawn.GetCarPath("SpawnPoint_16"));
        Assert.Equal(14, spawn.GetCarStartingPoint("SpawnPoint_15"));
        Assert.Equal(0, spawn.GetCarStartingPoint("SpawnPoint_16"));
        var ui = Get<MainGameUIManager>("ScriptManager");
        // The car lookup only matches instantiated names carrying the "(Clone)" suffix, and the
        // bare prefab name returns null.
        Assert.Same(ui.car[4], ui.GetCarToInstantiate("SplineCar5(Clone)"));
        Assert.Null(ui.GetCarToInstantiate("SplineCar5"));
    }

    [Fact]
    public void ADeathCountsOnce()
    {
        ToCity();
        var civilian = Get<CivilianLogic>("People/Civilian*#1");
        // Repeated lethal hits plus a bullet must not repeat the death drops, so one money per
        // body (two total) and a single rifle from the swat are expected.
        civilian.ApplyDamage(100);
        civilian.ApplyDamage(100);
        Do("touch People/Civilian*#1 +Bullet");
        var swat = Get<CivilianLogic>("People/Swat");
        swat.ApplyDamage(100);
        swat.ApplyDamage(100);
        // The short wait gives the dropped objects a frame to appear before counting.
        Do("wait 0.1");
        Assert.Equal(2, Frames.Objects.Count(o => o.name == "Money(Clone)"));
        Assert.Single(Frames.Objects, o => o.name == "Rifle(Clone)");
    }

    [Fact]
    public void TenPunchesKillOnlyWithItemTwoInHand()
    {
        ToCity();
        var civilian = Get<CivilianLogic>("People/Civilian*#1");
        // With the default item in hand a punch leaves health untouched.
        Do("touch People/Civilian*#1 Doug/Wrist");
        Assert.Equal(100, civilian.health);
        Do("set Doug Inventory.m_CurrentPrimaryIndex 2");
        // Nine punches with item two must leave the civilian alive and the tenth must kill, so one
        // punch takes at least a tenth of the 100 health but nine take less than all of it.
        for (int i = 0; i < 9; i++)
            Do("touch People/Civilian*#1 Doug/Wrist");
        Assert.False(Exists("Money(Clone)"));
        Do("touch People/Civilian*#1 Doug/Wrist");
        Assert.Equal("death", civilian.GetComponent<Animation>().playing);
        Assert.True(Exists("Money(Clone)"));
    }

    [Fact]
    public void SwatShootsWithinTwentyKeepsItsStateAtTwentyAndStopsForDeadDoug()
    {
        ToCity();
        var swat = Get<CivilianLogic>("People/Swat");
        // A z of 50 puts Doug exactly on the edge, which does not start shooting, while 49.9 does.
        Do("move Doug 30 0 50");
        Assert.False(swat.shouldShoot);
        Do("move Doug 30 0 49.9");
        Assert.True(swat.shouldShoot);
        // Moving back to the edge keeps shooting on, so the edge keeps whatever state the swat
        // already has.
        Do("move Doug 30 0 50");
        Assert.True(swat.shouldShoot);
        // A dead Doug clears the flag and returns the swat to its idle rifle animation.
        Do("set Doug RigidbodyCharacterController.isDead true");
        Assert.False(swat.shouldShoot);
        Assert.Equal("rifle_idle", swat.GetComponent<Animation>().playing);
    }

    [Fact]
    public void CashCountsOncePerPickupAndOverlappingStacksGiveOne()
    {
        ToCity();
        var stack = Find("CashStacks/StackOfCash");
        // The second collision with the same stack must not pay again, so the saved total stays
        // within one stack's range.
        stack.SendMessage("OnCollisionEnter", new Collision(Find("Doug")));
        stack.SendMessage("OnCollisionEnter", new Collision(Find("Doug")));
        Assert.InRange(SavedCash, 400, 600);
        var spawn = Get<SpawnPointLogic>("ScriptManager");
        spawn.StartCoroutine(spawn.GenerateStackOfCash(Find("DummyLocation").transform));
        Do("wait 5");
        // The second stack is generated five seconds after the first, while the first may still be
        // present, and only one clone may remain.
        spawn.StartCoroutine(spawn.GenerateStackOfCash(Find("DummyLocation").transform));
        Do("wait 20");
        Assert.Single(Frames.Objects, o => o.name == "StackOfCash(Clone)");
    }

    [Fact]
    public void MusicWrapsAnOutOfRangeSong()
    {
        var music = Get<MusicManager>("MusicManager");
        // Stopping the source with an out of range index makes the manager pick the next song,
        // which wraps to index 2 and loads the clip named song3.
        music.currentSong = 5;
        music.GetComponent<AudioSource>().Stop();
        Do("wait 0.1");
        Assert.Equal(2, music.currentSong);
        Assert.Equal("song3", music.GetComponent<AudioSource>().clip.name);
    }

    [Fact]
    public void RespawnCostsSixHundredAndNeedsThatMuch()
    {
        ToCity();
        var ui = Get<MainGameUIManager>("ScriptManager");
        // At 599, one short of the price, only the watch-video offer appears, and the no-button
        // plus replay return to a fresh city.
        ui.playerCash = 599;
        KillDoug();
        Assert.True(Find("PopUpCanvas/WatchVideoYesButton").activeSelf);
        Assert.False(Find("PopUpCanvas/SpawnYesButton").activeSelf);
        Do("press PopupManager WatchVideoNoPressed", "wait 3.1", "press ScriptManager replayClicked", "wait 0.1");
        Get<MainGameUIManager>("ScriptManager").playerCash = 600;
        KillDoug();
        Assert.True(Find("PopUpCanvas/SpawnYesButton").activeSelf);
        Do("press PopupManager SpawnYesButtonPressed");
        // Paying the 600 respawn from exactly 600 leaves 0 saved.
        Assert.Equal(0, SavedCash);
    }

    [Fact]
    public void OnlyDougOrAnotherCarStopsTraffic()
    {
        ToCity();
        var car = Find("Traffic/SplineCar*#1");
        var trigger = "Traffic/SplineCar*#1/VehicleLogicGameObject";
        // Neither a swat entering nor Doug's wrist leaving may claim the car, so no enter button
        // or car name appears and the car keeps moving.
        Do("touch " + trigger + " People/Swat", "leave " + trigger + " Doug/Wrist");
        Assert.False(Find("CarEnterButton").activeSelf);
        Assert.Null(Get<MainGameUIManager>("ScriptManager").carName);
        var moving = car.transform.position;
        Do("wait 0.5");
        Assert.NotEqual(moving, car.transform.position);
    }

    [Fact]
    public void OnlyOfficersBulletsAndCiviliansHandsHurtDoug()
    {
        ToCity();
        var hands = new GameObject("Fist") { tag = "Hands" };
        hands.AddComponent<SphereCollider>();
        // A bullet and a Hands-tagged object with no civilian behind it must leave Doug at full
        // health.
        Do("touch Doug +Bullet", "touch Doug Fist");
        Assert.Equal(100, Get<CharacterHealth>("Doug").health);
    }

    [Fact]
    public void ManagersStayOneAcrossScenes()
    {
        ToCity();
        // Returning to the main menu reloads scenes, and every persistent manager must exist
        // exactly once afterwards with saved cash reading 100.
        Do("press ScriptManager pauseClicked", "press ScriptManager mainMenuClicked", "wait 0.1");
        foreach (var name in new[] { "GlobalGameObject", "MusicManager", "SoundManager", "PopupManager", "AdsInappManager", "CrossPromotion" })
            Assert.Single(Frames.Objects, o => o.name == name);
        Assert.Equal(100, SavedCash);
    }
}
