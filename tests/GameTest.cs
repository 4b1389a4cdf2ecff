using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts from a first run: empty prefs, no progress, no mode, no pause.
public abstract class GameTest
{
    protected GameTest()
    {
        PlayerPrefs.DeleteAll();
        foreach (Type type in new[] { typeof(GameManager), typeof(PlayerModel), typeof(Levels) })
            type.GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        GameManager.gameTypeHandler = null;
        vp_TimeUtility.Paused = false;
        Input.touches = new Touch[0];
        Engine.loader = Program.LoadScene;
        UnityEngine.Random.seed = 7;
    }

    protected static MenuUIController OpenMap()
    {
        Engine.Load("map");
        Program.Frames(1);
        return Camera.main.GetComponent<MenuUIController>();
    }

    protected static MissionObjectScript Marker(int id) => GameObject.Find(id.ToString()).GetComponent<MissionObjectScript>();

    protected static Vector3 Icon(int id) => Marker(id).GetComponentInChildren<MissionIconScript>().transform.position;

    // Taps a map icon, and waits while the camera glides to it.
    protected static void Glide(Vector3 icon)
    {
        Program.Tap(icon);
        Program.Frames(200);
    }

    // Loads the level's scene as the map does; setup may change its born position before it starts.
    protected static void StartMission(int levelId, Action<BornScript> setup = null)
    {
        GameManager.instance.setCurrentLevel(levelId);
        Engine.Load(Levels.instance.getByIndex(levelId).scene);
        setup?.Invoke(GameObject.Find(levelId.ToString()).GetComponentInChildren<BornScript>());
        Program.Frames(2);
    }

    protected static GameObject Player => GameObject.Find("AdvancedPlayerMobile");

    protected static vapp_UIController RootUI => GameObject.Find("RootUI").GetComponent<vapp_UIController>();

    protected static string HUD => Player.GetComponent<vp_FPPlayerEventHandler>().HUDText.LastSent;

    protected static EnemyScript[] Enemies => GameObject.FindGameObjectsWithTag("Enemy").Select(e => e.GetComponent<EnemyScript>()).ToArray();

    protected static void Hit(Component target, float damage) => target.SendMessage("Damage", new vp_DamageInfo(damage));
}
