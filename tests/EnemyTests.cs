using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
    private const int GermanyDefence = 1, MosulBattle = 2;

    // Steps the frames and tells whether any enemy's animator showed the command.
    private static bool Seen(int frames, params string[] commands)
    {
        bool seen = false;
        for (int i = 0; i < frames; i++)
        {
            Program.Frames(1);
            seen |= Enemies.Any(e => commands.Any(c => e.GetComponent<Animator>().GetBool(c)));
        }
        return seen;
    }

    private static void Blind(BornScript born)
    {
        born.enemyParams.seePlayerRange = 1;
        born.enemyParams.firePlayerRange = 1;
    }

    [Fact]
    public void EnemiesInRangeAimAndShootThePlayerAndStartTheBattleMusic()
    {
        StartMission(GermanyDefence);
        Assert.True(Seen(300, "shoot"));
        Assert.True(Player.GetComponent<vp_DamageHandler>().CurrentHealth < 100);
        Assert.Equal("battle", GameObject.Find("Music").GetComponent<AudioSource>().clip.name);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AKeepPositionEnemyFiresOnlyAlongAFreeLineOfSight(bool wall)
    {
        StartMission(GermanyDefence, born =>
        {
            born.keepPosition = true;
            if (!wall) return;
            GameObject blocker = new GameObject("Wall");
            blocker.transform.position = new Vector3(932, 1, 923);
            blocker.AddComponent<BoxCollider>().size = new Vector3(2, 4, 2);
        });
        Assert.Equal(0.5f, Enemies[0].maxDistanceFromPosition);
        Assert.Equal(!wall, Seen(300, "shoot"));
        Assert.Equal(!wall, Player.GetComponent<vp_DamageHandler>().CurrentHealth < 100);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnEnemyTooCloseToSeeThePlayerWalksUnlessItKeepsItsPosition(bool keepPosition)
    {
        StartMission(GermanyDefence, born =>
        {
            Blind(born);
            born.keepPosition = keepPosition;
            born.transform.position = new Vector3(930, 0, 921);
        });
        Assert.Equal(!keepPosition, Seen(600, "walk", "walkAimed", "run"));
        Assert.Equal(keepPosition, Seen(300, "sit"));
    }

    [Fact]
    public void AnAggressiveEnemyAttacksWithoutSeeingThePlayer()
    {
        StartMission(GermanyDefence, born =>
        {
            Blind(born);
            born.agressive = true;
        });
        Assert.True(Seen(100, "run", "walkAimed"));
    }

    [Fact]
    public void AHitAlertsTheBuddiesNearby()
    {
        StartMission(GermanyDefence, Blind);
        Hit(Enemies[0], 0.1f);
        Program.Frames(1);
        Assert.True(Enemies[1].GetComponent<Animator>().GetBool("aim"));
    }

    [Fact]
    public void AFarEnemyStaysFrozen()
    {
        StartMission(GermanyDefence, born => born.transform.position += new Vector3(100, 0, 0));
        EnemyScript enemy = Enemies[0];
        Vector3 start = enemy.transform.position;
        Program.Frames(300);
        Assert.False(enemy.GetComponent<Animator>().enabled);
        Assert.True(enemy.transform.position == start);
        Player.transform.position = start;
        Program.Frames(1);
        Assert.True(enemy.GetComponent<Animator>().enabled);
    }

    [Fact]
    public void DamageIsScaledAndADeadEnemyIsRemovedAfterItsViewTime()
    {
        StartMission(MosulBattle, born => born.enemiesCount = 2);
        EnemyScript dying = Enemies[0], removed = Enemies[1];
        Hit(dying, 0.25f);
        Program.Frames(1);
        Assert.Equal(75, dying.GetComponent<Animator>().GetFloat("health"));
        Hit(dying, 0.75f);
        Program.Frames(1);
        Assert.False(dying.GetComponent<CharacterController>().enabled);
        Assert.False(dying.GetComponent<CapsuleCollider>().enabled);
        Program.Frames(140);
        Assert.False(dying == null);
        Program.Frames(20);
        Assert.True(dying == null);
        Assert.False(RootUI.winMenu.activeSelf);
        removed.removedByPosition();
        Program.Frames(1);
        Assert.True(removed == null);
        Assert.True(RootUI.winMenu.activeSelf);
    }

    [Fact]
    public void ADeadEnemyDropsAPickupThatGoesAwayAfterItsLifeTime()
    {
        StartMission(MosulBattle, born => born.enemiesCount = 2);
        Vector3 place = Enemies[0].transform.position;
        Hit(Enemies[0], 1);
        Program.Frames(70);
        Func<GameObject> pickup = () => GameObject.Find("AmmoPickup(Clone)") ?? GameObject.Find("HealthPickup(Clone)");
        Assert.Null(pickup());
        Program.Frames(10);
        Assert.True(pickup().transform.position == place + new Vector3(0, 0.5f, 0));
        Assert.False(pickup().GetComponent<vp_Respawner>().enabled);
        for (int i = 0; i < 24; i++) Engine.Step(1);
        Assert.NotNull(pickup());
        Engine.Step(1);
        Assert.Null(pickup());

        // The last configured pickup can drop too.
        EnemyLeavePickupScript dropper = Enemies[0].GetComponent<EnemyLeavePickupScript>();
        dropper.enemyPickups = new[] { dropper.enemyPickups[0], dropper.enemyPickups[0], dropper.enemyPickups[1] };
        for (int i = 0; i < 10; i++) dropper.Die();
        Program.Frames(80);
        Assert.NotNull(GameObject.Find("HealthPickup(Clone)"));
    }

    [Fact]
    public void MoveScriptFallsWalksTurnsAndCrouches()
    {
        Engine.loader = _ =>
        {
            GameObject body = new GameObject("Body");
            body.transform.position = new Vector3(0, 2, 0);
            body.AddComponent<CharacterController>().height = 1;
            body.AddComponent<CapsuleCollider>().center = new Vector3(0, 0.9f, 0);
            body.AddComponent<MoveScript>();
        };
        Engine.Load("test");
        MoveScript move = GameObject.Find("Body").GetComponent<MoveScript>();
        Program.Frames(30);
        Assert.InRange(move.transform.position.y, 0.9f, 1.1f);
        Program.Frames(60);
        Assert.Equal(0.5f, move.transform.position.y, 3);
        move.setDirection(new Vector3(1, 5, 0));
        for (int i = 0; i < 30; i++)
        {
            move.move(move.walkSpeed);
            Program.Frames(1);
        }
        Assert.Equal(1.4f, move.transform.position.x, 1);
        Assert.Equal(1.4f, move.getCurrentSpeed(), 2);
        Assert.True(move.transform.forward == Vector3.right);
        Assert.False(move.lookTo(Vector3.forward, 5));
        Assert.True(Enumerable.Range(0, 60).Any(_ => move.lookTo(Vector3.forward, 5)));
        Assert.True(move.transform.forward == Vector3.forward);
        CapsuleCollider capsule = move.GetComponent<CapsuleCollider>();
        move.sitDown();
        Assert.Equal(0.26f, capsule.center.y);
        move.standUp();
        Assert.Equal(0.9f, capsule.center.y);
    }
}
