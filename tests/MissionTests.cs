/*
 * Integration tests that start missions by level index through the game's static managers, then
 * drive play directly (moving controllers, hitting enemies, stepping time, calling GameManager
 * actions) and assert on the HUD text, the win and death menus, the pause flag and saved player
 * progress. The tests share static state such as GameManager.gameTypeHandler,
 * vp_TimeUtility.Paused and PlayerModel.instance. Tests for modes other than a level's own swap in
 * a new handler after StartMission and then call gameStart, so level fields are set before the
 * mode starts.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MissionTests : GameTest
{
    [Theory]
    [InlineData(0, typeof(AttackType))]
    [InlineData(1, typeof(DefenceType))]
    [InlineData(2, typeof(BattleType))]
    public void MissionStartTakesTheModeFromTheGoalAndPutsThePlayerAtTheLevelStart(int levelId, System.Type mode)
    {
        // Pausing first makes the later assertion prove that starting a mission clears the pause,
        // rather than pass because it was never set.
        vp_TimeUtility.Paused = true;
        StartMission(levelId);
        Level level = Levels.instance.getByIndex(levelId);
        Assert.IsType(mode, GameManager.gameTypeHandler);
        Assert.False(vp_TimeUtility.Paused);
        Assert.True(Player.transform.position == level.startPosition);
        Assert.True(Player.transform.forward == Quaternion.Euler(level.startRotation) * Vector3.forward);
        // Of all levels sharing this level's scene, only the started level's object, named by its
        // id (for example "1" for level 1), may exist in the scene.
        Assert.Equal(new[] { levelId.ToString() }, Levels.instance.getLevels().Values
            .Where(l => l.scene == level.scene && GameObject.Find(l.id.ToString()) != null).Select(l => l.id.ToString()));
        GameManager.showHint("Hold on");
        Assert.Equal("Hold on", HUD);
    }

    [Fact]
    public void AttackCountsEachFlagOnceForThePlayerAndWinsOnTheLast()
    {
        StartMission(12);
        CharacterController player = Player.GetComponent<CharacterController>();
        // Only non-null entries are counted and indexed; level 12 is expected to hold four live
        // flags.
        GameObject[] flags = Program.flags.Where(f => f != null).ToArray();
        Assert.Equal(4, flags.Length);
        player.Move(flags[0].transform.position - player.transform.position);
        // Reaching the first flag takes the count from 4 to 3.
        Assert.Equal("3 flags remaining", HUD);
        // Stepping off and back onto the same flag must not count it twice.
        player.Move(new Vector3(0, 0, 10));
        player.Move(new Vector3(0, 0, -10));
        CharacterController enemy = Enemies[0].GetComponent<CharacterController>();
        enemy.Move(flags[1].transform.position - enemy.transform.position);
        // An enemy reaching a flag must not change the count; this reads the level's hintMessage
        // rather than the HUD.
        Assert.Equal("3 flags remaining", GameManager.instance.getCurrentLevel().hintMessage);
        // Flags 1 and 2, including the one the enemy touched, still count for the player: 4 - 3 =
        // 1 remaining.
        foreach (GameObject flag in flags.Skip(1).Take(2))
            player.Move(flag.transform.position - player.transform.position);
        Assert.Equal("1 flags remaining", HUD);
        Assert.False(RootUI.winMenu.activeSelf);
        player.Move(flags[3].transform.position - player.transform.position);
        Assert.True(RootUI.winMenu.activeSelf);
    }

    [Fact]
    public void BattleIsWonOnceEveryBornPositionLostAllItsEnemies()
    {
        StartMission(2);
        BornScript first = GameObject.Find("2").GetComponentInChildren<BornScript>();
        // A spawner added at runtime reuses the first one's prefab with two enemies; the two
        // frames let it register and spawn before the count is checked.
        BornScript second = new GameObject("Second").AddComponent<BornScript>();
        second.enemyPrefab = first.enemyPrefab;
        second.enemiesCount = 2;
        Program.Frames(2);
        Assert.Equal(2, GameManager.gameTypeHandler.registeredBornPositionsCount);
        foreach (EnemyScript enemy in Enemies.Where(e => e.bornPosition == first.gameObject)) Hit(enemy, 1);
        // Clearing one spawn position fully and the other partly must not win.
        foreach (EnemyScript enemy in Enemies.Where(e => e.bornPosition == second.gameObject).Take(1)) Hit(enemy, 1);
        Assert.False(RootUI.winMenu.activeSelf);
        foreach (EnemyScript enemy in Enemies.Where(e => e.bornPosition == second.gameObject).Skip(1)) Hit(enemy, 1);
        Assert.True(RootUI.winMenu.activeSelf);
    }

    [Fact]
    public void DefenceIsWonWhenTheLevelTimerRunsOut()
    {
        StartMission(1);
        // 238 half-second steps total 119 s with no win; four more steps reach 121 s, by which
        // time the level timer has ended in a win.
        for (int i = 0; i < 238; i++) Engine.Step(0.5f);
        Assert.False(RootUI.winMenu.activeSelf);
        for (int i = 0; i < 4; i++) Engine.Step(0.5f);
        Assert.True(RootUI.winMenu.activeSelf);
        // Winning pauses time.
        Assert.True(vp_TimeUtility.Paused);
    }

    [Fact]
    public void KillModeWinsOnTheKillOrHeadshotTargetAndLosesOnTheTimer()
    {
        StartMission(2);
        Level level = GameManager.instance.getCurrentLevel();
        level.killsCount = 2;
        GameManager.gameTypeHandler = new KillType();
        GameManager.gameTypeHandler.gameStart();
        TextMesh menuBar = Player.GetComponent<PlayerScript>().menuBar;
        Assert.True(menuBar.gameObject.activeSelf);
        Assert.Equal(level.description, HUD);
        GameManager.instance.addKill();
        Assert.Equal("1", menuBar.text);
        Assert.False(RootUI.winMenu.activeSelf);
        GameManager.instance.addKill();
        Assert.True(RootUI.winMenu.activeSelf);
        // Hiding the menu and adding a third kill shows kills past the target do not reopen it.
        RootUI.winMenu.SetActive(false);
        GameManager.instance.addKill();
        Assert.False(RootUI.winMenu.activeSelf);

        StartMission(2);
        // With no kill target and one headshot required, a single head shot wins.
        level.killsCount = 0;
        level.headshotsCount = 1;
        GameManager.gameTypeHandler = new KillType();
        GameManager.gameTypeHandler.gameStart();
        GameManager.instance.addShot("head");
        Assert.True(RootUI.winMenu.activeSelf);

        // In kill mode the timer running out opens the death menu, a loss.
        GameManager.instance.timerFinished();
        Assert.True(RootUI.deathMenu.activeSelf);
    }

    [Fact]
    public void TrainingShowsItsHint()
    {
        StartMission(2);
        GameManager.gameTypeHandler = new TrainingType();
        GameManager.gameTypeHandler.gameStart();
        Assert.Equal("Training", HUD);
    }

    [Fact]
    public void FirstWinRaisesTheLevelPausesAndTheMapShowsTheWinHint()
    {
        StartMission(0);
        GameManager.instance.doWinAction();
        Assert.True(RootUI.winMenu.activeSelf);
        Assert.True(vp_TimeUtility.Paused);
        // A first win on level 0 raises the achieved level to 1 and marks level 0 passed.
        Assert.Equal(1, PlayerModel.instance.getAchievedLevel());
        Assert.True(PlayerModel.instance.isLevelPassed(0));
        MenuUIController menu = OpenMap();
        Assert.Equal(menu.winHintText, menu.hintText.text);
        // Opening the map clears the pause left by the win menu.
        Assert.False(vp_TimeUtility.Paused);
    }

    [Fact]
    public void ReplayingAPassedLevelNeitherRaisesTheLevelNorSetsTheWinHint()
    {
        // Progress is preset as if level 0 were already won, so winning again leaves it at 1 and
        // the hint status stays "default".
        PlayerModel.instance.setLevelPassed(0);
        PlayerModel.instance.setAchievedLevel(1);
        StartMission(0);
        GameManager.instance.doWinAction();
        Assert.True(RootUI.winMenu.activeSelf);
        Assert.Equal(1, PlayerModel.instance.getAchievedLevel());
        Assert.Equal("default", GameManager.instance.menuHintStatus);
    }

    [Fact]
    public void DeathOpensTheDeathMenuAndTheMapShowsTheDeathHint()
    {
        StartMission(0);
        GameManager.instance.doDeathAction();
        Assert.True(RootUI.deathMenu.activeSelf);
        Assert.True(vp_TimeUtility.Paused);
        MenuUIController menu = OpenMap();
        Assert.Equal(menu.deathHintText, menu.hintText.text);
    }

    [Fact]
    public void HeadshotShoutsAndEmptyAmmoShowsAHint()
    {
        StartMission(2);
        AudioSource sounds = GameObject.Find("SoundEffects").GetComponent<AudioSource>();
        // A body shot plays nothing; only a head shot loads the shout clip on the SoundEffects
        // source.
        GameManager.instance.addShot("body");
        Assert.Null(sounds.clip);
        GameManager.instance.addShot("head");
        Assert.Equal("headShotShout", sounds.clip.name);
        GameManager.instance.ammoFinished();
        Assert.Equal("no ammo", HUD);
    }

    [Fact]
    public void CrosshairZoomSetsTheCameraOffsetWhileAlive()
    {
        StartMission(2);
        vp_FPPlayerEventHandler handler = Player.GetComponent<vp_FPPlayerEventHandler>();
        vp_FPCamera camera = Player.GetComponentInChildren<vp_FPCamera>();
        handler.Zoom.Active = true;
        // One frame is stepped so the zoom change is applied before the offset is read.
        Program.Frames(1);
        Assert.Equal(-8, camera.ZoomOffset);
        handler.Zoom.Active = false;
        Program.Frames(1);
        Assert.Equal(0, camera.ZoomOffset);
        // With the player dead, turning zoom on leaves the offset at 0.
        handler.Dead.Active = true;
        handler.Zoom.Active = true;
        Program.Frames(1);
        Assert.Equal(0, camera.ZoomOffset);
    }
}
