// One short test for each of the game's jobs: the player's actions go through the example's
// scenes and commands, and each test checks the job's result.
using System.Linq;
using Opsive.ThirdPersonController;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// xUnit builds a new instance for each Fact, so every test starts from the GameTest constructor's
/// fresh run. Tests that do not call ToCity act in the main menu.
/// </summary>
public class Jobs : GameTest
{
    [Fact]
    public void FirstRunWritesStartingCashOnce()
    {
        // A fresh run finds 100 saved cash. Saving 700 and starting the host again without
        // deleting the file shows that the 100 is written only when nothing is saved yet.
        Assert.Equal(100, SavedCash);
        PlayerPrefs.SetInt("playerCash", 700);
        PlayerPrefs.Save();
        Host.Start();
        Assert.Equal(700, SavedCash);
    }

    [Fact]
    public void MainMenuPlaysThroughLoadingAndBackKeyQuits()
    {
        var cross = Get<CrossPromotion>("CrossPromotion");
        Assert.True(cross.iconShown);
        // Escape in the menu opens the quit confirmation popup.
        Do("key Escape");
        Assert.True(Find("PopUpCanvas").activeSelf);
        Assert.Equal("Are you sure you want to quit this game?", Get<Text>("PopUpCanvas/Message").text);
        // Time scale is set to 0 first so that the check below shows playPressed putting it back
        // to 1.
        Time.timeScale = 0;
        Do("press MainMenu playPressed");
        // No wait follows playPressed, so the active scene is still build index 2, the step that
        // ToCity leaves after 0.1 seconds.
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Time.timeScale);
        Assert.False(cross.iconShown);
        Assert.Equal("click", Get<AudioSource>("SoundManager").clip.name);
        // quitGame from the popup ends play, which shows as Application.isPlaying turning false.
        Do("press PopupManager quitGame");
        Assert.False(Application.isPlaying);
    }

    [Fact]
    public void MenuLinksPlayTheClickFirst()
    {
        var click = Get<AudioSource>("SoundManager");
        foreach (var (handler, shown) in new[] { ("RateUsPressed", "rate us page"), ("PrivacyPolicyPressed", "privacy policy"), ("MoreGamesPressed", "more apps page") })
        {
            // The click is stopped before each press, so isPlaying proves that this handler
            // started it. Ads.shown names the page each link opened.
            click.Stop();
            Do("press MainMenu " + handler);
            Assert.True(click.isPlaying);
            Assert.Equal(shown, Ads.shown);
        }
        click.Stop();
        // App of the day goes through CrossPromotion's interstitial rather than the ads manager.
        Do("press MainMenu AppOfTheDayPressed");
        Assert.True(click.isPlaying);
        Assert.True(Get<CrossPromotion>("CrossPromotion").interstitialShown);
    }

    [Fact]
    public void MusicPlaysChangesAndPausesInTheCity()
    {
        var music = Get<AudioSource>("MusicManager");
        Assert.Equal("song1", music.clip.name);
        // Presses cycle the clips: from song1, two presses give song3 and a third wraps back to
        // song1.
        Do("press MusicManager changeMusic", "press MusicManager changeMusic");
        Assert.Equal("song3", music.clip.name);
        Do("press MusicManager changeMusic");
        Assert.Equal("song1", music.clip.name);
        ToCity();
        // Menu music stops in the city. Pausing, going back to the main menu and waiting 0.1
        // seconds for the load starts it again.
        Assert.False(music.isPlaying);
        Do("press ScriptManager pauseClicked", "press ScriptManager mainMenuClicked", "wait 0.1");
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void CityStartShowsCashAndSetsPeopleAndTrafficMoving()
    {
        ToCity();
        Assert.Equal("100", CashText);
        Assert.False(Ads.bannerShown);
        var movers = Find("People").transform.Cast<Transform>().Concat(Find("Traffic").transform.Cast<Transform>())
            .Select(t => t.GetComponent<splineMove>()).Where(m => m).ToList();
        Assert.Equal(12 + 15, movers.Count);
        // Each mover's distance to its start waypoint is taken before a one-second wait, and every
        // one must be closer afterwards, so all 27 are moving.
        var before = movers.Select(m => Vector3.Distance(m.transform.position, m.pathContainer.waypoints[m.startPoint].position)).ToList();
        Do("wait 1");
        for (int i = 0; i < movers.Count; i++)
            Assert.True(Vector3.Distance(movers[i].transform.position, movers[i].pathContainer.waypoints[movers[i].startPoint].position) < before[i]);
    }

    [Fact]
    public void TrafficStopsForDougAndResumesAtFour()
    {
        ToCity();
        var car = Find("Traffic/SplineCar*#1");
        // Doug touching the car's VehicleLogicGameObject stops the car and offers CarEnterButton.
        // Exact Vector3 equality after a second shows the car did not creep.
        Do("touch Traffic/SplineCar*#1/VehicleLogicGameObject Doug");
        Assert.True(Find("CarEnterButton").activeSelf);
        var stopped = car.transform.position;
        Do("wait 1");
        Assert.Equal(stopped, car.transform.position);
        // Once Doug leaves, the car gets speed 4 back and drives off. Two traffic cars touching
        // each other both stop at speed 0.
        Do("leave Traffic/SplineCar*#1/VehicleLogicGameObject Doug", "wait 1");
        Assert.False(Find("CarEnterButton").activeSelf);
        Assert.Equal(4, car.GetComponent<splineMove>().speed);
        Assert.NotEqual(stopped, car.transform.position);
        Do("touch Traffic/SplineCar*#2/VehicleLogicGameObject Traffic/SplineCar*#3/VehicleLogicGameObject");
        Assert.Equal(0, Get<splineMove>("Traffic/SplineCar*#2").speed);
        Assert.Equal(0, Get<splineMove>("Traffic/SplineCar*#3").speed);
    }

    [Fact]
    public void EnterDriveAndExitACar()
    {
        ToCity();
        var traffic = Find("Traffic/SplineCar*#1");
        // The one character after SplineCar picks the drivable model; for a SplineCar2 traffic car
        // the driven copy is Car2(Clone).
        var number = traffic.name.Substring("SplineCar".Length, 1);
        Do("touch Traffic/SplineCar*#1/VehicleLogicGameObject Doug", "press ScriptManager CarEnterButtonPressed");
        // Entering destroys the traffic car, yet Traffic still has 15 children afterwards, so
        // another car has taken its place.
        Assert.False(traffic);
        var car = Find("Car" + number + "(Clone)");
        Assert.Equal(car.transform, Get<RCC_Camera>("RCCCamera").playerCar);
        Assert.True(Find("RCCCanvas").activeSelf && !Find("ThirdPersonCanvas").activeSelf && !Find("PlayerCamera").activeSelf);
        // While Doug drives, his body waits at DummyLocation. The car's camera, canvas and exit
        // button take over.
        Assert.Equal(Find("DummyLocation").transform.position, Find("Doug").transform.position);
        Assert.Equal(15, Find("Traffic").transform.Cast<Transform>().Count());
        Assert.True(Find("CarExitButton").activeSelf);
        // The exit button shows only while the car is still: speed 30 hides it and speed 0 allows
        // the exit.
        Do("set Car*(Clone) RCC_CarControllerV3.speed 30");
        Assert.False(Find("CarExitButton").activeSelf);
        Do("set Car*(Clone) RCC_CarControllerV3.speed 0", "press ScriptManager CarExitButtonPressed");
        // Exiting puts Doug at the car's ExitPosition and gives back his canvas and camera. The
        // abandoned car is gone within 5 seconds.
        Assert.Equal(Find("Car*(Clone)/ExitPosition").transform.position, Find("Doug").transform.position);
        Assert.True(Find("ThirdPersonCanvas").activeSelf && Find("PlayerCamera").activeSelf && !Find("RCCCanvas").activeSelf);
        Assert.False(Find("CarExitButton").activeSelf);
        Do("wait 5");
        Assert.False(car);
    }

    [Fact]
    public void PunchedCivilianFacesDougPausesAndPunchesBack()
    {
        ToCity();
        var civilian = Find("People/Civilian*#1");
        var facing = civilian.transform.rotation;
        // With Inventory.m_CurrentPrimaryIndex at 2, a touch from Doug/Wrist counts as a punch.
        // One punch leaves the civilian at 90 health, plays taking_punch and turns the civilian.
        Do("set Doug Inventory.m_CurrentPrimaryIndex 2", "touch People/Civilian*#1 Doug/Wrist");
        Assert.Equal(90, civilian.GetComponent<CivilianLogic>().health);
        Assert.Equal("taking_punch", civilian.GetComponent<Animation>().playing);
        Assert.NotEqual(facing, civilian.transform.rotation);
        var held = civilian.transform.position;
        // Doug inside the civilian's AttackRange makes it punch back and stand still. Leaving the
        // range lets it walk on.
        Do("touch People/Civilian*#1/AttackRange Doug", "wait 1");
        Assert.Equal("punching 1", civilian.GetComponent<Animation>().playing);
        Assert.Equal(held, civilian.transform.position);
        Do("leave People/Civilian*#1/AttackRange Doug", "wait 1");
        Assert.Equal("walking_inPlace", civilian.GetComponent<Animation>().playing);
        Assert.NotEqual(held, civilian.transform.position);
    }

    [Fact]
    public void ShotCivilianAndOfficerDieAndAreReplaced()
    {
        ToCity();
        var civilian = Find("People/Civilian*#1");
        // Doug and SpawnPoint_7 are placed before the shot. The checks at the end expect a new
        // civilian with startPoint 35 and a new Swat at (30, 0, 30).
        Do("move Doug 0 0 0", "move SpawnPoints/SpawnPoint_7 0 0 1", "touch People/Civilian*#1 +Bullet");
        // A shot civilian drops Money, loses the SphereCollider on its first child and plays a
        // death animation. A shot Swat drops a Rifle.
        Assert.True(Exists("Money(Clone)"));
        Assert.Null(civilian.transform.GetChild(0).GetComponent<SphereCollider>());
        Assert.Equal("death_from_right", civilian.GetComponent<Animation>().playing);
        var swat = Find("People/Swat");
        Do("touch People/Swat +Bullet");
        Assert.True(Exists("Rifle(Clone)"));
        Assert.StartsWith("death_from_", swat.GetComponent<Animation>().playing);
        // Within 20 seconds both bodies are destroyed, so the kept references convert to false.
        // The last Civilian child under People is the replacement.
        Do("wait 20");
        Assert.False(civilian);
        Assert.False(swat);
        var newest = Find("People").transform.Cast<Transform>().Last(t => t.name.StartsWith("Civilian"));
        Assert.Equal(35, newest.GetComponent<splineMove>().startPoint);
        Assert.Equal(new Vector3(30, 0, 30), Find("People/Swat(Clone)").transform.position);
    }

    [Fact]
    public void SwatFiresAtDougInRangeAndIdlesOutside()
    {
        ToCity();
        var swat = Find("People/Swat");
        var facing = swat.transform.rotation;
        // With Doug at (25, 0, 25), the Swat fires bullet_normal copies, plays gunplay and turns.
        // With Doug back at the origin it idles.
        Do("move Doug 25 0 25", "wait 1");
        Assert.True(Exists("bullet_normal(Clone)"));
        Assert.Equal("gunplay", swat.GetComponent<Animation>().playing);
        Assert.NotEqual(facing, swat.transform.rotation);
        Do("move Doug 0 0 0", "wait 1");
        Assert.Equal("rifle_idle", swat.GetComponent<Animation>().playing);
        // A driven car inside AttackRange draws fire as well. After Doug leaves the car and stands
        // at (30, 0, 40), six seconds pass before gunplay is checked again.
        Do("touch Traffic/SplineCar*#1/VehicleLogicGameObject Doug", "press ScriptManager CarEnterButtonPressed", "move Car*(Clone) 30 0 40", "touch People/Swat/AttackRange Car*(Clone)", "wait 1");
        Assert.Equal("gunplay", swat.GetComponent<Animation>().playing);
        Do("move Car*(Clone) 0 0 0", "wait 1");
        Assert.Equal("rifle_idle", swat.GetComponent<Animation>().playing);
        Do("press ScriptManager CarExitButtonPressed", "move Doug 30 0 40", "wait 6");
        Assert.Equal("gunplay", swat.GetComponent<Animation>().playing);
    }

    [Fact]
    public void BulletsAndHandsHurtDougUntilTheRespawnOffer()
    {
        ToCity();
        var health = Get<CharacterHealth>("Doug");
        Do("touch Doug +bullet_normal");
        // One bullet_normal leaves Doug at 75 health, and a touch from a civilian's Hands takes 10
        // more, to 65. KillDoug's four bullets then bring him down, and the popup offers a
        // respawn.
        Assert.Equal(75, health.health);
        Do("touch Doug People/Civilian*#1/Hands");
        Assert.Equal(65, health.health);
        KillDoug();
        Assert.True(Get<RigidbodyCharacterController>("Doug").isDead);
        Assert.True(Find("PopUpCanvas").activeSelf);
    }

    [Fact]
    public void DrivenCarTurnsCivilianIntoRagdollRemovedLater()
    {
        ToCity();
        var civilian = Find("People/Civilian*#1");
        Do("touch People/Civilian*#1 +Car1");
        // A hit from Car1 turns the civilian into a ragdoll: its animation, logic and path mover
        // are off, and every Rigidbody under it is no longer kinematic.
        Assert.False(civilian.GetComponent<Animation>().enabled);
        Assert.False(civilian.GetComponent<CivilianLogic>().enabled);
        Assert.False(civilian.GetComponent<splineMove>().enabled);
        Assert.All(civilian.transform.GetComponentsInChildren<Rigidbody>(), r => Assert.False(r.isKinematic));
        Do("wait 20");
        // The body is gone within 20 seconds and People is back to 12 civilians, so one was
        // spawned in its place.
        Assert.False(civilian);
        Assert.Equal(12, Find("People").transform.Cast<Transform>().Count(t => t.name.StartsWith("Civilian")));
    }

    [Fact]
    public void MoneyAndCashStacksAddCash()
    {
        ToCity();
        Do("touch People/Civilian*#1 +Bullet");
        var money = Find("Money(Clone)");
        var turned = money.transform.rotation;
        // The dropped Money spins on its own, seen as a changed rotation after 0.1 seconds.
        Do("wait 0.1");
        Assert.NotEqual(turned, money.transform.rotation);
        Do("collide Money(Clone) Doug");
        // Collecting the money adds 40 to 100 to the starting 100, so saved cash lands between 140
        // and 200, and the display matches the saved value.
        Assert.InRange(SavedCash, 140, 200);
        Assert.Equal(SavedCash.ToString(), CashText);
        Assert.False(money);
        var cash = SavedCash;
        var stack = Find("CashStacks/StackOfCash");
        Do("collide CashStacks/StackOfCash Doug");
        // A stack adds 300 to 500 and hides its meshes at once. After 15 seconds it is replaced by
        // a StackOfCash(Clone) at (5, 0, 5).
        Assert.InRange(SavedCash - cash, 300, 500);
        Assert.All(stack.transform.GetComponentsInChildren<MeshRenderer>(), r => Assert.False(r.enabled));
        Do("wait 15");
        Assert.False(stack);
        Assert.Equal(new Vector3(5, 0, 5), Find("CashStacks/StackOfCash(Clone)").transform.position);
    }

    [Fact]
    public void PauseStopsTimeUntilResumeReplayOrMainMenu()
    {
        ToCity();
        var civilian = Find("People/Civilian*#1");
        Do("press ScriptManager pauseClicked");
        // Pausing sets time scale 0, shows the pause canvas with its video button and shows an
        // interstitial. A one-second wait leaves the civilian where it was.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("PauseCanvas").activeSelf && Find("PauseCanvas/VideoAdButton").activeSelf);
        Assert.Equal("interstitial ad", Ads.shown);
        var held = civilian.transform.position;
        Do("wait 1");
        Assert.Equal(held, civilian.transform.position);
        Do("press ScriptManager resumeClicked");
        Assert.Equal(1, Time.timeScale);
        // With no video ready, the pause canvas hides its video button.
        Do("set AdsInappManager AdsInappManager.videoReady false", "press ScriptManager pauseClicked");
        Assert.False(Find("PauseCanvas/VideoAdButton").activeSelf);
        // Replay restores time scale 1 and reloads, destroying the old civilian. After 0.1 seconds
        // the city is back, and main menu from pause gives scene 0, time scale 1 and the banner.
        Do("press ScriptManager replayClicked");
        Assert.Equal(1, Time.timeScale);
        Assert.False(civilian);
        Do("wait 0.1", "press ScriptManager pauseClicked", "press ScriptManager mainMenuClicked");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Ads.bannerShown);
    }

    [Fact]
    public void RespawnByVideoOrForSixHundredElseLevelFailed()
    {
        ToCity();
        KillDoug();
        Assert.True(Find("PopUpCanvas/WatchVideoYesButton").activeSelf);
        // With videoReady false, watching a video does not revive Doug and the no button stays
        // shown. videoReady is then set back to true.
        Do("set AdsInappManager AdsInappManager.videoReady false", "press PopupManager watchVideoYesPressed", "set AdsInappManager AdsInappManager.videoReady true");
        Assert.True(Get<RigidbodyCharacterController>("Doug").isDead && Find("PopUpCanvas/WatchVideoNoButton").activeInHierarchy);
        // A watched video revives Doug at 100 health and adds 50 cash: 100 + 50 = 150 saved.
        Do("press PopupManager watchVideoYesPressed", "wait 0.1");
        Assert.Equal(150, SavedCash);
        Assert.Equal(100, Get<CharacterHealth>("Doug").health);
        // With playerCash at 1000 the SpawnYesButton is offered, and the paid respawn leaves 1000
        // − 600 = 400, both saved and shown.
        Get<MainGameUIManager>("ScriptManager").playerCash = 1000;
        KillDoug();
        Assert.True(Find("PopUpCanvas/SpawnYesButton").activeSelf);
        Do("press PopupManager SpawnYesButtonPressed", "wait 0.1");
        Assert.Equal(400, SavedCash);
        Assert.Equal("400", CashText);
        KillDoug();
        // Refusing moves on: at 2.9 seconds the active scene is still build index 2, and by 3.1
        // seconds it is index 3.
        Do("press PopupManager SpawnNoButtonPressed", "wait 2.9");
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Do("wait 0.2");
        Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void LevelFailedShowsCashAndAdsAndLeads()
    {
        ToCity();
        LoseToLevelFailed();
        // The level-failed screen plays music and shows the saved 100 cash, an interstitial, the
        // banner and a video button.
        Assert.True(Get<AudioSource>("MusicManager").isPlaying);
        Assert.Equal("100", Get<Text>("LevelFailedCanvas/CashText").text);
        Assert.True(Get<CrossPromotion>("CrossPromotion").interstitialShown);
        Assert.True(Ads.bannerShown);
        Assert.True(Find("LevelFailedCanvas/VideoAdButton").activeSelf);
        Do("set AdsInappManager AdsInappManager.videoReady false");
        // The video button follows videoReady while the screen is open and hides once it turns
        // false.
        Assert.False(Find("LevelFailedCanvas/VideoAdButton").activeSelf);
        Do("press ScriptManager moreGamesClicked");
        Assert.Equal("more apps page", Ads.shown);
        // Replay clears the interstitial and goes through build index 2. After 0.1 seconds the
        // city is running again, so the level can be failed a second time before main menu returns
        // to scene 0.
        Do("press ScriptManager replayClicked");
        Assert.False(Get<CrossPromotion>("CrossPromotion").interstitialShown);
        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Do("wait 0.1");
        LoseToLevelFailed();
        Do("press ScriptManager mainMenuClicked");
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void VideoRewardsFiftyInMenuPauseAndLevelFailed()
    {
        // Each rewarded video adds 50 cash: 100 to 150 in the menu, 150 to 200 while paused in the
        // city and 200 to 250 on the level-failed screen.
        Do("press MainMenu VideoAdButtonPressed");
        Assert.Equal(150, SavedCash);
        ToCity();
        Do("press ScriptManager pauseClicked", "press ScriptManager VideoAdButtonPressed");
        Assert.Equal("200", CashText);
        Do("press ScriptManager resumeClicked");
        LoseToLevelFailed();
        Do("press ScriptManager VideoAdButtonPressed");
        Assert.Equal(250, SavedCash);
        Assert.Equal("250", Get<Text>("LevelFailedCanvas/CashText").text);
    }

    [Fact]
    public void PlainPopupShowsOkAndCloses()
    {
        // After Escape opens the popup, DisplayPopUp leaves it showing OK and not the quit yes
        // button. OKPressed then closes the canvas.
        Do("key Escape", "press PopupManager DisplayPopUp");
        Assert.True(Find("PopUpCanvas").activeSelf && Find("PopUpCanvas/OKButton").activeSelf);
        Assert.False(Find("PopUpCanvas/AppQuitYesButton").activeSelf);
        Do("press PopupManager OKPressed");
        Assert.False(Find("PopUpCanvas").activeSelf);
    }
}
