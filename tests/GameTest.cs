// Shared start for the tests: each begins a new player's run through the example's scenes.
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class GameTest
{
    protected GameTest()
    {
        // Deleting the saved prefs file before Host.Start makes each test begin as a first run,
        // and FirstRunWritesStartingCashOnce expects 100 saved cash from that.
        File.Delete("PlayerPrefs.txt");
        Host.Start();
    }

    protected static void Do(params string[] commands)
    {
        foreach (var command in commands)
            Host.Execute(command);
    }

    protected static GameObject Find(string path) => Host.Find(path);
    protected static T Get<T>(string path) => Find(path).GetComponent<T>();
    protected static int SavedCash => PlayerPrefs.GetInt("playerCash");
    protected static string CashText => Get<Text>("ThirdPersonCanvas/CashText").text;
    protected static AdsInappManager Ads => Get<AdsInappManager>("AdsInappManager");

    protected static bool Exists(string path)
    {
        try { return Find(path); }
        catch (System.Exception) { return false; }
    }

    protected static void ToCity() => Do("press MainMenu playPressed", "wait 0.1");

    /// <summary>
    /// One bullet_normal touch takes Doug from 100 to 75 health in
    /// BulletsAndHandsHurtDougUntilTheRespawnOffer, so four touches cost 4 × 25 = 100.
    /// </summary>
    protected static void KillDoug() => Do("touch Doug +bullet_normal", "touch Doug +bullet_normal", "touch Doug +bullet_normal", "touch Doug +bullet_normal");

    protected static void LoseToLevelFailed()
    {
        KillDoug();
        // After SpawnNoButtonPressed in RespawnByVideoOrForSixHundredElseLevelFailed, the scene is
        // still build index 2 at 2.9 seconds and index 3 by 3.1, so this wait passes that step.
        Do("press PopupManager WatchVideoNoPressed", "wait 3.1");
    }
}
