// The host's part of loading a scene: on SceneManager.sceneLoaded it builds that scene's objects
// the way its scene file would, with the names, tags and inspector fields the scripts read.
// Prefabs sit under an inactive object. Art and sound are blank placeholders.
using System.Collections.Generic;
using System.Linq;
using Opsive.ThirdPersonController;
using SWS;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using MathF = System.MathF;

/// <summary>
/// Build is hooked to SceneManager.sceneLoaded by Host.Start. Each scene method creates its root
/// objects through Make, which parks them inactive in roots with the state they should end in, and
/// Build sets them active only after every inspector field is filled.
/// </summary>
public static class Scenes
{
    // A scene's root objects stay inactive while they are built, then wake together, as Unity
    // wakes a loaded scene once its fields are set.
    static readonly List<(GameObject root, bool active)> roots = new List<(GameObject, bool)>();

    /// <summary>How many scenes have loaded.</summary>
    public static int loads;

    public static void Build(Scene scene, LoadSceneMode mode)
    {
        // Host.PrintChanges compares this count with the one taken before a command; when it has
        // moved, it prints no "gone" lines for the old scene's objects.
        loads++;
        System.Console.WriteLine("  scene " + scene.buildIndex + " loaded");
        // Earlier entries were already woken, so clearing stops a later build from setting them
        // active again.
        roots.Clear();
        // Index 0 is the menu, 1 the loading screen and 2 the city; any other index, such as 3,
        // builds the level-failed scene.
        if (scene.buildIndex == 0)
            MainMenu();
        else if (scene.buildIndex == 1)
            Make("Loading").AddComponent<Loading>();
        else if (scene.buildIndex == 2)
            City();
        else
            LevelFailed();
        // ToList loops over a copy, so roots added to the list while these objects wake are not
        // visited here. A root recorded as inactive, such as Prefabs, stays inactive.
        foreach (var (root, active) in roots.ToList())
            root.SetActive(active);
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        // Only roots go into the list that Build wakes; a child takes its own flag at once.
        if (parent == null)
        {
            go.SetActive(false);
            roots.Add((go, active));
        }
        else
        {
            go.transform.parent = parent.transform;
            go.SetActive(active);
        }
        return go;
    }

    /// <summary>
    /// Length is in seconds and ends AudioSource.isPlaying: the songs report playing for 90 seconds
    /// and the click for 0.2.
    /// </summary>
    static AudioClip Clip(string name, float length) => new AudioClip { name = name, length = length };

    static void MainMenu()
    {
        // The persistent managers come with the menu scene; the game's own singletons remove the
        // copies that a return to the menu brings.
        Make("GlobalGameObject").AddComponent<GlobalGameObject>();
        var music = Make("MusicManager");
        music.AddComponent<AudioSource>();
        music.AddComponent<MusicManager>().songs = new[] { Clip("song1", 90), Clip("song2", 90), Clip("song3", 90) };
        var sound = Make("SoundManager");
        sound.AddComponent<AudioSource>();
        sound.AddComponent<SoundManager>().soundToPlay = Clip("click", 0.2f);

        var popup = Make("PopupManager");
        // The canvas starts inactive while its buttons and texts are made active, so they show as
        // soon as the canvas does.
        var canvas = Make("PopUpCanvas", popup, false);
        var p = popup.AddComponent<PopUpManager>();
        p.popUpCanvas = canvas;
        p.popUpHeadingText = Make("Heading", canvas).AddComponent<Text>();
        p.popUpMessageText = Make("Message", canvas).AddComponent<Text>();
        p.okButton = Make("OKButton", canvas).AddComponent<Image>();
        p.spawnYesButton = Make("SpawnYesButton", canvas).AddComponent<Image>();
        p.spawnNoButton = Make("SpawnNoButton", canvas).AddComponent<Image>();
        p.watchVideoYesButton = Make("WatchVideoYesButton", canvas).AddComponent<Image>();
        p.watchVideoNoButton = Make("WatchVideoNoButton", canvas).AddComponent<Image>();
        p.appQuitYesButton = Make("AppQuitYesButton", canvas).AddComponent<Image>();
        p.appQuitNoButton = Make("AppQuitNoButton", canvas).AddComponent<Image>();

        // Store shares this object because AdsInappManager.showRewardedVideo pays through
        // GetComponent<Store>() on its own object.
        var ads = Make("AdsInappManager");
        ads.AddComponent<Store>();
        Make("CrossPromotion", ads).AddComponent<CrossPromotion>();
        ads.AddComponent<AdsInappManager>();

        var menu = Make("MainMenu");
        menu.AddComponent<MainMenuUIManager>().videoAdButton = Make("VideoAdButton", menu);
    }

    static void LevelFailed()
    {
        // The same root name, ScriptManager, is used in the city.
        var failed = Make("ScriptManager").AddComponent<LevelFailed>();
        var canvas = Make("LevelFailedCanvas");
        failed.cashText = Make("CashText", canvas).AddComponent<Text>();
        failed.videoAdButton = Make("VideoAdButton", canvas);
    }

    static void City()
    {
        // RigidbodyCharacterController finds this MainGameUIManager through
        // GameObject.Find("ScriptManager") once the player is dead.
        var manager = Make("ScriptManager");
        var ui = manager.AddComponent<MainGameUIManager>();
        var logic = manager.AddComponent<MainGameLogic>();
        var spawn = manager.AddComponent<SpawnPointLogic>();

        // Templates live under this inactive root. Host.Touch clones "Prefabs/NAME" for a +NAME
        // argument, and Host.Snapshot skips every path starting with Prefabs.
        var prefabs = Make("Prefabs", active: false);
        var money = Make("Money", prefabs);
        money.AddComponent<BoxCollider>();
        money.AddComponent<MoneyLogic>();
        // Bullet serves the host's +Bullet argument; bullet_normal is the template the officers'
        // WeaponLauncher gets.
        Make("Bullet", prefabs).AddComponent<SphereCollider>();
        var bullet = Make("bullet_normal", prefabs);
        bullet.AddComponent<SphereCollider>();
        var rifle = Make("Rifle", prefabs);
        // Both civilian templates and the officer template share the one Money template.
        spawn.civilian = new[] { Civilian("CivilianA", prefabs, money), Civilian("CivilianB", prefabs, money) };
        spawn.swat = Swat(prefabs, money, rifle, bullet);
        spawn.car = Enumerable.Range(1, 5).Select(i => SplineCar("SplineCar" + i, prefabs)).ToArray();
        ui.car = Enumerable.Range(1, 5).Select(i => Car("Car" + i, prefabs)).ToArray();
        spawn.stackOfCash = Stack(prefabs);

        var doug = Make("Doug");
        // CharacterDamage is given 10 per punch and 25 per bullet, and CharacterHealth starts at
        // 100.
        doug.tag = "Player";
        doug.AddComponent<CapsuleCollider>();
        doug.AddComponent<RigidbodyCharacterController>();
        doug.AddComponent<Inventory>();
        doug.AddComponent<CharacterHealth>();
        var damage = doug.AddComponent<CharacterDamage>();
        damage.punchDamage = 10;
        damage.bulletDamage = 25;
        // The Wrist child is a trigger one unit up, tagged so other scripts can tell it apart.
        var wrist = Make("Wrist", doug, y: 1);
        wrist.tag = "Wrist";
        wrist.AddComponent<SphereCollider>().isTrigger = true;
        ui.player = doug;
        spawn.mainPlayer = doug;

        ui.playerCamera = Make("PlayerCamera");
        // RCCCamera and RCCCanvas start inactive, as do both car buttons.
        ui.RCCCamera = Make("RCCCamera", active: false);
        ui.RCCCamera.AddComponent<RCC_Camera>();
        ui.thirdPersonCanvas = Make("ThirdPersonCanvas");
        ui.cashText = Make("CashText", ui.thirdPersonCanvas).AddComponent<Text>();
        ui.crosshair = Make("Crosshair", ui.thirdPersonCanvas);
        ui.crosshair.AddComponent<Image>();
        Make("CrosshairDot", ui.crosshair).AddComponent<Image>();
        ui.pauseButton = Make("PauseButton", ui.thirdPersonCanvas);
        logic.carEnterButton = Make("CarEnterButton", ui.thirdPersonCanvas, false);
        ui.RCCCanvas = Make("RCCCanvas", active: false);
        logic.carExitButton = Make("CarExitButton", ui.RCCCanvas, false);
        ui.pauseCanvas = Make("PauseCanvas", active: false);
        ui.videoAdButton = Make("VideoAdButton", ui.pauseCanvas);
        // DummyLocation sits 50 units below the origin.
        ui.dummyLocation = Make("DummyLocation", y: -50).transform;

        spawn.people = Make("People").transform;
        // The city starts with one officer in People at (30, 0, 30) and one cash stack at (5, 0,
        // 5).
        Swat(spawn.people.gameObject, money, rifle, bullet).transform.position = new Vector3(30, 0, 30);
        spawn.carParent = Make("Traffic");
        spawn.castStackParent = Make("CashStacks");
        Stack(spawn.castStackParent).transform.position = new Vector3(5, 0, 5);

        // Waypoint counts cover every start point that SpawnPointLogic's tables name.
        spawn.path = Path("CivilianPath", 160, 60);
        spawn.carPath1 = Path("CarPath1", 105, 80);
        spawn.carPath2 = Path("CarPath2", 105, 100);
        spawn.spawnPointObject = Points("SpawnPoints", 67, 55);
        // This is an empty array with one slot for each of the 67 spawn points.
        spawn.spawnPoints = new GameObject[67];
        // Every fifth child is taken: indices 0, 5, …, 55, which are SpawnPoint_1, SpawnPoint_6 …
        // SpawnPoint_56.
        spawn.startingSpawnPoints = Enumerable.Range(0, 12).Select(i => spawn.spawnPointObject.transform.GetChild(i * 5).gameObject).ToArray();
        spawn.carSpawnPointObject = Points("CarSpawnPoints", 15, 90);
        spawn.carSpawnPoints = Enumerable.Range(0, 15).Select(i => spawn.carSpawnPointObject.transform.GetChild(i).gameObject).ToArray();
    }

    // A civilian or an officer: body, animation, logic, ragdoll limbs and an attack range child.
    static CivilianLogic Person(string name, GameObject parent, GameObject money, bool swat)
    {
        // The body's BoxCollider lets Host.Touch accept it. Only civilians walk a splineMove, at
        // speed 1.5.
        var body = Make(name, parent);
        body.AddComponent<BoxCollider>();
        body.AddComponent<Animation>();
        if (!swat)
            body.AddComponent<splineMove>().speed = 1.5f;
        var logic = body.AddComponent<CivilianLogic>();
        // isCivilian and isSwat are always set opposite.
        logic.isCivilian = !swat;
        logic.isSwat = swat;
        logic.money = money;
        body.AddComponent<RagdollHandler>();
        var range = Make("AttackRange", body);
        range.AddComponent<SphereCollider>().isTrigger = true;
        var rangeLogic = range.AddComponent<AttackRangeLogic>();
        // A civilian's range is a punch range and an officer's a shoot range.
        rangeLogic.isPunchRangeObject = !swat;
        rangeLogic.isShootRangeObject = swat;
        foreach (var limbName in new[] { "Spine", "Leg" })
        {
            // Two limbs, Spine and Leg, each get a Rigidbody and a CapsuleCollider one unit up.
            var limb = Make(limbName, body, y: 1);
            limb.AddComponent<Rigidbody>();
            limb.AddComponent<CapsuleCollider>();
        }
        return logic;
    }

    static GameObject Civilian(string name, GameObject parent, GameObject money)
    {
        var civilian = Person(name, parent, money, false).gameObject;
        // Hands carries a plain, non-trigger collider tagged Hands.
        var hands = Make("Hands", civilian, y: 1);
        hands.tag = "Hands";
        hands.AddComponent<SphereCollider>();
        return civilian;
    }

    static GameObject Swat(GameObject parent, GameObject money, GameObject rifle, GameObject bullet)
    {
        // Every officer is named Swat, whether it is the template or the one placed in People.
        var swat = Person("Swat", parent, money, true);
        swat.rifle = rifle;
        // The Gun child fires the bullet template passed in, which is bullet_normal in the city.
        Make("Gun", swat.gameObject, y: 1).AddComponent<WeaponLauncher>().bullet = bullet;
        return swat.gameObject;
    }

    static GameObject SplineCar(string name, GameObject parent)
    {
        var car = Make(name, parent);
        car.AddComponent<splineMove>().speed = 4;
        // The four wheels hang from the car itself, not from the trigger child that holds
        // VehicleLogic.
        var trigger = Make("VehicleLogicGameObject", car);
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        trigger.AddComponent<VehicleLogic>().wheels = Enumerable.Range(1, 4).Select(i => Make("Wheel" + i, car)).ToArray();
        return car;
    }

    static GameObject Car(string name, GameObject parent)
    {
        var car = Make(name, parent);
        // Drivable cars are tagged Collider and carry an ExitPosition two units along negative x.
        car.tag = "Collider";
        car.AddComponent<BoxCollider>();
        car.AddComponent<RCC_CarControllerV3>();
        Make("ExitPosition", car, x: -2);
        return car;
    }

    static GameObject Stack(GameObject parent)
    {
        var stack = Make("StackOfCash", parent);
        stack.AddComponent<BoxCollider>();
        stack.AddComponent<MoneyLogic>().isStackOfCash = true;
        // The three bundles stack at heights 0.1, 0.2 and 0.3.
        for (int i = 1; i <= 3; i++)
            Make("Bundle" + i, stack, y: i * 0.1f).AddComponent<MeshRenderer>();
        return stack;
    }

    static PathManager Path(string name, int count, float radius)
    {
        var path = Make(name).AddComponent<PathManager>();
        // Waypoints are spread evenly on a circle starting at angle 0. For CivilianPath, with 160
        // points and radius 60, Waypoint0 is at (60, 0, 0) and Waypoint40, at a quarter turn, is
        // at about (0, 0, 60).
        path.waypoints = Enumerable.Range(0, count)
            .Select(i => Make("Waypoint" + i, path.gameObject, x: radius * MathF.Cos(i * 2 * MathF.PI / count), z: radius * MathF.Sin(i * 2 * MathF.PI / count)).transform)
            .ToArray();
        return path;
    }

    static GameObject Points(string name, int count, float radius)
    {
        var holder = Make(name);
        // Counting starts at 1, so SpawnPoint_1 sits one step past angle 0 and the last point
        // closes the circle. For CarSpawnPoints, with 15 points and radius 90, SpawnPoint_15 is at
        // about (90, 0, 0).
        for (int i = 1; i <= count; i++)
            Make("SpawnPoint_" + i, holder, x: radius * MathF.Cos(i * 2 * MathF.PI / count), z: radius * MathF.Sin(i * 2 * MathF.PI / count));
        return holder;
    }
}
