// The engine's part, which Unity plays in the game: builds the map and mission scenes' objects as
// the scripts expect them (the real scenes and art are not part of these files), feeds taps and
// steps frames, and plays as a user would. It prints what the screens show.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
    /// <summary>
    /// Each Engine.Step advances one frame of this length, so 30 frames make a second of game time
    /// and Frames(150) steps five seconds.
    /// </summary>
    public const float FrameTime = 1 / 30f;
    /// <summary>
    /// Used only by PlayMission: an enemy nearer than 40 units is fired at, and walking 5 units per
    /// second moves the player 5/30, about 0.17 units, per frame.
    /// </summary>
    private const float SightRange = 40, WalkSpeed = 5;
    /// <summary>
    /// Filled by LevelObjects while a mission scene is built and emptied at the start of each
    /// BuildMission, so it holds only the current mission's flags, in creation order.
    /// </summary>
    public static readonly List<GameObject> flags = new List<GameObject>();

    public static int Main(string[] args)
    {
        // Installed before the first Engine.Load, so every scene load in this program is built by
        // LoadScene.
        Engine.loader = LoadScene;
        // An optional first argument picks one level id and plays a single round; int.Parse throws
        // on text that is not a number. Without it, three rounds each play the lowest id shown on
        // the map.
        int? chosen = args.Length > 0 ? int.Parse(args[0]) : (int?)null;
        Engine.Load("map");
        // The map is read only after one frame has been stepped, so its scripts have had a frame
        // to set the texts and markers.
        Frames(1);
        ShowMap();
        for (int round = 0; round < (chosen == null ? 3 : 1); round++)
        {
            // Markers are named by level id. A null result means no marker of that id is found,
            // and ShownLevels().First() throws when no marker at all is found.
            GameObject marker = GameObject.Find((chosen ?? ShownLevels().First()).ToString());
            if (marker == null)
            {
                Console.WriteLine("Level " + chosen + " is not open on the map.");
                return 1;
            }
            // The tap is aimed at the icon, whose BoxCollider is what a tap can hit; the 150
            // frames give five seconds before the popup texts are read.
            Tap(marker.GetComponentInChildren<MissionIconScript>().transform.position);
            Frames(150);
            MissionObjectScript mission = marker.GetComponent<MissionObjectScript>();
            Console.WriteLine($"Popup: {mission.popupTitle.text} | {mission.placeName.text} | {mission.popupStory.text}");
            // The start button sits inside the popup, so it can only be tapped after the popup has
            // been shown.
            Tap(marker.GetComponentInChildren<StartButtonScript>().transform.position);
            Frames(1);
            // The tap leaves the name of the scene to open in Engine.requestedLevel, and the load
            // itself is done here.
            Engine.Load(Engine.requestedLevel);
            // Two frames let the mission objects start, PlayerScript.Start among them, which
            // places the player and starts the game, before the current level is read.
            Frames(2);
            Level level = GameManager.instance.getCurrentLevel();
            Console.WriteLine($"Mission: {level.name}, {level.goalType} in the scene {level.scene}");
            Console.WriteLine("Mission ends with the " + PlayMission());
            Engine.Load("map");
            Frames(1);
            ShowMap();
        }
        return 0;
    }

    public static void LoadScene(string name)
    {
        if (name == "map") BuildMap();
        else BuildMission(name);
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++) Engine.Step(FrameTime);
    }

    /// <summary>
    /// A single frame sees one touch in the Began phase at the point's screen position, and the
    /// touches are emptied afterwards so later frames do not see the same tap again. With the map
    /// camera at z -10 and orthographicSize 1, Screen.height pixels span 2 world units, so a marker
    /// at x -2.4 lies 1.2 screen heights left of the centre.
    /// </summary>
    public static void Tap(Vector3 worldPoint)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(worldPoint);
        Input.touches = new[] { new Touch { phase = TouchPhase.Began, position = new Vector2(screen.x, screen.y) } };
        Engine.Step(FrameTime);
        Input.touches = new Touch[0];
    }

    /// <summary>
    /// Ids run from 0 upward, so First() gives the lowest id whose marker object is found.
    /// </summary>
    public static IEnumerable<int> ShownLevels() =>
        Enumerable.Range(0, Levels.instance.getLevels().Count).Where(id => GameObject.Find(id.ToString()) != null);

    private static void ShowMap()
    {
        MenuUIController menu = Camera.main.GetComponent<MenuUIController>();
        Console.WriteLine($"Map: \"{menu.hintText.text}\", {menu.levelText.text}, markers shown: {string.Join(", ", ShownLevels())}");
    }

    // Fires at the enemies in sight, else walks to the flags, else waits, until a menu opens.
    public static string PlayMission(int maxFrames = 20000)
    {
        GameObject player = GameObject.Find("AdvancedPlayerMobile");
        vp_Shooter weapon = player.GetComponentInChildren<vp_Shooter>();
        vapp_UIController ui = GameObject.Find("RootUI").GetComponent<vapp_UIController>();
        // A copy of the flags that are still not null; a reached flag is removed from this copy
        // only, and the flags are walked in list order.
        List<GameObject> flagsLeft = flags.Where(f => f != null).ToList();
        // The loop ends when either menu opens or after maxFrames frames, which at 20000 is about
        // 667 seconds of game time.
        for (int frame = 0; frame < maxFrames && !ui.winMenu.activeSelf && !ui.deathMenu.activeSelf; frame++)
        {
            // Takes the first enemy within SightRange whose CapsuleCollider is enabled; one with a
            // disabled capsule is never chosen.
            GameObject enemy = GameObject.FindGameObjectsWithTag("Enemy").FirstOrDefault(e =>
                e.GetComponent<CapsuleCollider>().enabled && Vector3.Distance(e.transform.position, player.transform.position) < SightRange);
            if (enemy != null)
            {
                // The weapon is turned toward the centre of the enemy's collider bounds, and
                // TryFire keeps its own rate, so calling it on every frame fires at most once per
                // ProjectileFiringRate.
                weapon.transform.rotation = Quaternion.LookRotation(enemy.collider.bounds.center - weapon.transform.position);
                weapon.TryFire();
            }
            else if (flagsLeft.Count > 0)
            {
                Vector3 way = flagsLeft[0].transform.position - player.transform.position;
                // Only the horizontal distance counts, so the walk never changes height.
                way.y = 0;
                // A flag within 0.5 units counts as reached. Otherwise the step is capped at the
                // distance left, so the player never walks past it: a flag 6 units away is reached
                // after about 34 steps of 0.17 units.
                if (way.magnitude < 0.5f) flagsLeft.RemoveAt(0);
                else player.GetComponent<CharacterController>().Move(way.normalized * Math.Min(WalkSpeed * FrameTime, way.magnitude));
            }
            // One frame is stepped on every pass, whether the player fired, walked or waited.
            Engine.Step(FrameTime);
        }
        vp_DamageHandler health = player.GetComponent<vp_DamageHandler>();
        // Health is printed as a percentage of MaxHealth, so 75 left of 100 prints 75%. The music
        // clip shows whether GameMusicManager switched from "peace" to "battle".
        Console.WriteLine($"Player's health {health.CurrentHealth * 100 / health.MaxHealth:F0}%, music: {GameObject.Find("Music").GetComponent<AudioSource>().clip.name}");
        // The win menu is checked first, so if both menus are open the result is the win menu.
        return ui.winMenu.activeSelf ? "win menu" : ui.deathMenu.activeSelf ? "death menu" : "no menu";
    }

    public static void BuildMap()
    {
        BuildCommon();
        // The MainCamera tag is what Camera.main looks up, which Tap and ShowMap depend on.
        GameObject camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.transform.position = new Vector3(0, 0, -10);
        // An orthographicSize of 1 makes the screen two world units tall around the camera's
        // centre.
        camera.AddComponent<Camera>().orthographicSize = 1;
        MenuUIController menu = camera.AddComponent<MenuUIController>();
        menu.loadingScreen = Child(camera, "LoadingScreen", Vector3.zero);
        menu.hintText = Text(camera, "HintText");
        menu.hintText.gameObject.AddComponent<ColorChangeScript>();
        menu.levelText = Text(camera, "LevelText");
        menu.defaultHintText = "Choose a mission on the map";
        menu.winHintText = "Victory! New missions are open";
        menu.deathHintText = "Mission failed, try again";
        GameObject map = new GameObject("Map");
        // The map lies at z 0.5, behind the markers at z 0, so markers and popups are nearer the
        // camera than its 12 by 6 collider.
        map.transform.position = new Vector3(0, 0, 0.5f);
        map.AddComponent<BoxCollider>().size = new Vector3(12, 6, 0.1f);
        LevelManager manager = new GameObject("LevelManager").AddComponent<LevelManager>();
        // One marker per level, so the array index equals the level id.
        manager.levels = Enumerable.Range(0, Levels.instance.getLevels().Count).Select(Marker).ToArray();
    }

    private static GameObject Marker(int id)
    {
        GameObject marker = new GameObject(id.ToString());
        // Five markers per row, 1.2 apart from x -2.4, with rows 0.6 apart going down: id 0 is at
        // (-2.4, 0.6) and id 7 is at (0, 0).
        marker.transform.position = new Vector3(-2.4f + 1.2f * (id % 5), 0.6f - 0.6f * (id / 5), 0);
        MissionObjectScript mission = marker.AddComponent<MissionObjectScript>();
        GameObject icon = Child(marker, "Icon", Vector3.zero);
        icon.AddComponent<MeshRenderer>();
        icon.AddComponent<MissionIconScript>();
        icon.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.3f, 0.01f);
        mission.iconTitle = Text(marker, "IconTitle");
        // The popup sits 0.3 above the icon and 0.1 nearer the camera, and its start button lies
        // at the popup's own origin.
        GameObject popup = mission.popupObject = Child(marker, "Popup", new Vector3(0, 0.3f, -0.1f));
        popup.tag = "MissionPopup";
        mission.popupTitle = Text(popup, "Title");
        mission.placeName = Text(popup, "Place");
        mission.popupStory = Text(popup, "Story");
        GameObject start = Child(popup, "StartButton", Vector3.zero);
        start.AddComponent<StartButtonScript>();
        start.AddComponent<BoxCollider>().size = new Vector3(0.3f, 0.1f, 0.01f);
        // The popup is hidden once it has been filled, so only a tap on the icon can open it.
        popup.SetActive(false);
        return marker;
    }

    public static void BuildMission(string scene)
    {
        BuildCommon();
        GameObject music = new GameObject("Music");
        // The AudioSource is added before GameMusicManager, whose Awake reads it, and its first
        // clip is "peace".
        music.AddComponent<AudioSource>().clip = new AudioClip { name = "peace" };
        music.AddComponent<GameMusicManager>().battleMusic = new AudioClip { name = "battle" };
        GameObject rootUI = new GameObject("RootUI");
        vapp_UIController ui = rootUI.AddComponent<vapp_UIController>();
        ui.winMenu = Child(rootUI, "WinMenu", Vector3.zero);
        ui.deathMenu = Child(rootUI, "DeathMenu", Vector3.zero);
        ui.winMenu.SetActive(false);
        // Both menus start hidden; PlayMission runs until one of them is opened.
        ui.deathMenu.SetActive(false);

        // The Player tag is what FreezeScript and FlagScript compare against.
        GameObject player = new GameObject("AdvancedPlayerMobile") { tag = "Player", layer = 30 };
        player.AddComponent<vp_FPPlayerEventHandler>();
        Body(player.AddComponent<CharacterController>());
        player.AddComponent<vp_DamageHandler>().MaxHealth = 100;
        PlayerScript playerScript = player.AddComponent<PlayerScript>();
        playerScript.menuBar = Text(player, "MenuBar");
        playerScript.menuBar.gameObject.SetActive(false);
        // The camera sits at a height of 1.6, and the weapon is its child, so aiming the weapon
        // turns only the weapon.
        GameObject camera = Child(player, "FPSCamera", new Vector3(0, 1.6f, 0));
        camera.AddComponent<vp_FPCamera>();
        camera.AddComponent<vp_AssaultCrosshair>();
        Child(camera, "Weapon", Vector3.zero).AddComponent<vp_Shooter>();

        // A template enemy: it is hidden at the end, and BornScript spawns copies of it at each
        // born position.
        GameObject enemy = new GameObject("Enemy") { tag = "Enemy" };
        Body(enemy.AddComponent<CharacterController>());
        CapsuleCollider capsule = enemy.AddComponent<CapsuleCollider>();
        capsule.center = new Vector3(0, 0.9f, 0);
        capsule.height = 1.8f;
        capsule.radius = 0.4f;
        enemy.AddComponent<Animator>();
        enemy.AddComponent<MoveScript>();
        enemy.AddComponent<FreezeScript>();
        enemy.AddComponent<vp_DamageHandler>();
        enemy.AddComponent<EnemyLeavePickupScript>().enemyPickups = new[] { Prefab("AmmoPickup"), Prefab("HealthPickup") };
        Child(enemy, "Shooter", Vector3.zero).AddComponent<vp_Shooter>();
        enemy.AddComponent<EnemyScript>();
        enemy.SetActive(false);

        // Flags from an earlier mission are dropped before this one's are made.
        flags.Clear();
        LevelManager manager = new GameObject("LevelManager").AddComponent<LevelManager>();
        manager.isForMenu = false;
        // Only the levels whose scene matches the one being loaded get objects, one holder each.
        manager.levels = Levels.instance.getLevels().Values.Where(l => l.scene == scene).Select(l => LevelObjects(l, enemy)).ToArray();
    }

    // A level's own objects: a born position near the start and, for an attack, its flags.
    private static GameObject LevelObjects(Level level, GameObject enemyPrefab)
    {
        GameObject holder = new GameObject(level.id.ToString());
        Vector3 start = level.startPosition;
        GameObject born = Child(holder, "BornPosition", Vector3.zero);
        // The born position lies 8 units along both x and z from the start, about 11.3 units away,
        // which is inside the 30-unit see and fire ranges and the 40-unit SightRange.
        born.transform.position = new Vector3(start.x + 8, 0, start.z + 8);
        BornScript bornScript = born.AddComponent<BornScript>();
        bornScript.enemyPrefab = enemyPrefab;
        // Each position spawns three enemies and counts as defeated once all three have died.
        bornScript.enemiesCount = 3;
        bornScript.enemyParams.seePlayerRange = 30;
        bornScript.enemyParams.firePlayerRange = 30;
        // The goal type is part of the loop condition, so a level that is not an attack gets no
        // flags whatever its flagsCount.
        for (int i = 0; level.goalType == "attack" && i < level.flagsCount; i++)
        {
            GameObject flag = Child(holder, "Flag", Vector3.zero);
            // Flags lie in a row along negative x, 6 units apart: the first is 6 units from the
            // start and the second is 12.
            flag.transform.position = start + new Vector3(-6 * (i + 1), 0, 0);
            BoxCollider area = flag.AddComponent<BoxCollider>();
            area.isTrigger = true;
            area.size = new Vector3(2, 4, 2);
            flag.AddComponent<FlagScript>();
            flags.Add(flag);
        }
        return holder;
    }

    private static void BuildCommon()
    {
        new GameObject("NativeScript").AddComponent<NativeScript>();
        GameObject sounds = new GameObject("SoundEffects");
        sounds.AddComponent<AudioSource>();
        // The AudioSource is added first because the Awake of SoundEffects looks it up.
        SoundEffects effects = sounds.AddComponent<SoundEffects>();
        effects.buttonClick = new AudioClip { name = "buttonClick" };
        effects.winMenu = new AudioClip { name = "winMenu" };
        effects.headShotShout = new AudioClip { name = "headShotShout" };
    }

    private static void Body(CharacterController body)
    {
        // With the centre at 0.9 and a height of 1.8, the bottom of the body is at the object's
        // origin.
        body.center = new Vector3(0, 0.9f, 0);
        body.height = 1.8f;
        body.radius = 0.4f;
    }

    private static GameObject Prefab(string name)
    {
        // An inactive object holding a vp_Respawner, used as a pickup template by
        // EnemyLeavePickupScript.
        GameObject pickup = new GameObject(name);
        pickup.AddComponent<vp_Respawner>();
        pickup.SetActive(false);
        return pickup;
    }

    private static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        // The parent is set before the local position, so the position given is relative to the
        // parent.
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }

    private static TextMesh Text(GameObject parent, string name) => Child(parent, name, Vector3.zero).AddComponent<TextMesh>();
}
