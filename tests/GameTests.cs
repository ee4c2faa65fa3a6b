/*
 * Drives the game through the same typed commands as the host, then checks the positions, flags
 * and texts of named scene objects. The constructor restarts the engine at the menu before every
 * test, so each test that plays presses GoPlay first. Times are waits of 0.02-second frames, and
 * clicks are screen points relative to the camera.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

// The engine and the game keep static state, as in Unity: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests
{
    public GameTests()
    {
        // This state is static and outlives a test, so it is reset, together with a stored
        // HighScore of 100000, before the menu is rebuilt.
        StateMachineKCM.state = Etat.MENU;
        PlayerPrefs.SetInt("HighScore", 100000);
        Engine.Start(Scenes.Build);
    }

    // Plays the lines as typed and answers what the last one printed.
    static string Play(params string[] lines) => lines.Aggregate("", (screen, line) => Host.Command(line));

    /// <summary>
    /// Finds the first object of that name in the scene list, so prefabs taken out of the list are
    /// never found, and copies are named with (Clone).
    /// </summary>
    static T Get<T>(string name) => Engine.objects.First(o => o.name == name).GetComponent<T>();

    static Vector3 At(string name) => Get<Transform>(name).position;

    // The screen point that a user would click to aim at the object.
    static string Aim(string name)
    {
        // The camera follows the player, so a fixed screen point would drift; with the camera at
        // (0, 20, 0), Enemy1 at (20, 0, 8) gives 20 8.
        Vector3 point = Camera.main.WorldToScreenPoint(At(name));
        return string.Format(CultureInfo.InvariantCulture, "{0} {1}", point.x, point.y);
    }

    static void Near(float x, float z, Vector3 position)
    {
        Assert.Equal(x, position.x, 0.1f);
        Assert.Equal(z, position.z, 0.1f);
    }

    [Fact]
    public void MenuSwitchesScreensQuitsAndPlays()
    {
        string win = Play("button SetStateToWin");
        Assert.Contains("WinPanel", win);
        Assert.DoesNotContain("MenuPanel", win);
        Assert.DoesNotContain("WinPanel", Play("button SetStateToMenu"));
        Assert.StartsWith("not a command", Play("jump 3"));
        Play("button OnClickQuit");
        Assert.True(Engine.quit);
        Assert.Contains("\nPlayer 0.00 0.00 0.00\n", Play("button GoPlay"));
        Assert.StartsWith("no button", Play("button GoPlay"));
    }

    [Fact]
    public void RightClickMovesThePlayerWithCameraAndName()
    {
        Play("button GoPlay", "Mouse1 -10 5", "wait 3");
        Near(-10, 5, At("Player"));
        Near(-10, 5, At("Main Camera"));
        Assert.Equal(20, At("Main Camera").y);
        Near(0, 20, At("PlayerName"));
    }

    [Fact]
    public void RightClickOnEnemyShootsItDeadInRangeAndFreesE()
    {
        // With the camera over the origin, 20 8 casts a ray down from (20, 20, 8) that meets
        // Enemy1's box top after 19 units, before the ground at 20, so the click lands on the
        // enemy.
        Play("button GoPlay", "E", "Mouse1 20 8", "wait 3");
        Assert.True(Get<AI>("Enemy1").dead);
        Assert.False(Get<Renderer>("Enemy1").enabled);
        Assert.True(Vector3.Distance(At("Player"), new Vector3(20, 0, 8)) > 5);
        Assert.True(Get<Button>("BtnE").interactable);
        Play("E");
        Assert.True(Get<NavMeshAgent>("Player").speed > 13);
        Vector3 stopped = At("Player");
        Play("Mouse1 -5 0", "wait 1");
        Near(stopped.x - 5, stopped.z, At("Player"));
    }

    [Fact]
    public void AttackMoveShootsTheNearestLivingEnemyNeverABody()
    {
        // Q then Mouse0 aims at ground point (20, 0), next to Enemy1; the asserts expect the
        // player to stay short of x = 18 with Enemy1 dead.
        Play("button GoPlay", "Q", "Mouse0 20 0", "wait 4");
        Assert.True(At("Player").x < 18);
        Assert.True(Get<AI>("Enemy1").dead);
        Play("wait 2");
        Assert.Equal(0, Get<AI>("Enemy1").HP);
        Assert.Same(Get<AI>("Enemy2"), Get<Player>("Player").target);
        Assert.True(Get<AI>("Enemy2").HP < 5);
    }

    [Fact]
    public void SpellsWaitForTheirCooldownsAndButtons()
    {
        Play("button GoPlay", "A 10 0", "Z 20 8", "E");
        Assert.False(Get<Button>("BtnA").interactable || Get<Button>("BtnZ").interactable || Get<Button>("BtnE").interactable);
        Assert.True(Get<AI>("Enemy1").stunned);
        Assert.Equal(4, Get<AI>("Enemy1").HP);
        Assert.True(Get<ParticleBehaviour>("ZBlast").gameObject.activeSelf);
        Assert.True(Get<NavMeshAgent>("Player").speed > 13);
        Play("wait 1", "A 10 0");
        Assert.Single(Engine.objects, o => o.name == "Projectile(Clone)");
        Assert.True(At("Projectile(Clone)").x > 10);
        Play("wait 5");
        Assert.False(Get<ParticleBehaviour>("ZBlast").gameObject.activeSelf);
        Assert.Equal(8, Get<NavMeshAgent>("Player").speed);
        Play("wait 15", "A 10 0");
        Assert.True(Get<Button>("BtnZ").interactable && Get<Button>("BtnE").interactable);
        Assert.Equal(2, Engine.objects.Count(o => o.name == "Projectile(Clone)"));
    }

    [Fact]
    public void EnemyChasesHitsAndIsStunned()
    {
        Play("button GoPlay", "Mouse1 12 4", "wait 4");
        Assert.True(Vector3.Distance(At("Player"), At("Enemy1")) < 1.2f);
        Assert.True(Get<ParticleSystem>("Enemy1Hit").isPlaying);
        int hp = Get<Player>("Player").HP;
        Assert.True(hp < 5);
        // Z aims at Enemy1 where it now stands; the player's HP must hold for 125 frames and drop
        // within the next 75.
        Play("Z " + Aim("Enemy1"), "wait 2.5");
        Assert.Equal(hp, Get<Player>("Player").HP);
        Play("wait 1.5");
        Assert.True(Get<Player>("Player").HP < hp);
    }

    [Fact]
    public void PlayerRespawnsAtTheStartTwiceThenStaysDead()
    {
        Play("button GoPlay");
        for (int death = 1; death <= 3; death++)
        {
            // Each round walks to screen point 19 5, beside Enemy1, and waits 500 frames; after
            // the first two deaths the asserts expect the player back at the origin with 5 HP and
            // Enemy1 back at (20, 8).
            Play("Mouse1 19 5", "wait 10");
            Assert.Equal(death, Get<Player>("Player").deathCount);
            Assert.Equal(death == 3, Get<Player>("Player").dead);
            if (death < 3)
            {
                Near(0, 0, At("Player"));
                Near(20, 8, At("Enemy1"));
                Assert.Equal(5, Get<Player>("Player").HP);
            }
        }
        Assert.False(Get<Renderer>("Player").enabled);
    }

    [Fact]
    public void CrossingBothLevelsWinsAndAFasterTimeStaysBest()
    {
        Play("button GoPlay", "Mouse1 30 0", "wait 5");
        Assert.True(Engine.objects.First(o => o.name == "Level2").activeSelf);
        Near(0, 40, At("Player"));
        // With the camera following the player to the second start, the same screen point 30 0
        // lands near End2 at (30, 40).
        string win = Play("Mouse1 30 0", "wait 5");
        Assert.Contains("\nScore 0.00 0.00 0.00 \"Votre temps :8\"\nBest 0.00 0.00 0.00 \"8\"\n", win);
        // This run waits 3 seconds before moving and finishes in 11; the best shown stays 8, so
        // the lower time is the one kept.
        Play("button GoPlay", "wait 3", "Mouse1 30 0", "wait 5", "Mouse1 30 0", "wait 5");
        Assert.Equal("Votre temps :11", Get<Text>("Score").text);
        Assert.Equal("8", Get<Text>("Best").text);
    }

    [Fact]
    public void HudShowsTimerAndLife()
    {
        string screen = Play("button GoPlay", "wait 2.6");
        Assert.Contains("\nTimer 0.00 0.00 0.00 \"3\"\nHP 0.00 0.00 0.00 \"Vie : 5\"\n", screen);
    }
}
