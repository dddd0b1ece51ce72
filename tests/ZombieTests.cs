/*
 * Runs zombie mode (scene 1) from the menu and checks movement, health, weapons, enemies, rounds,
 * levels and the pause menus. GameTest, shared with the fire range tests, supplies Enter and
 * Until. Enter seeds Random so spawns and shots repeat. Until steps single frames until a
 * condition holds. Player, Weapon, Text and Enemies look objects up by name on every use, so they
 * follow scene reloads.
 */
using System.Collections.Generic;
using System.Linq;
using offline.menu;
using offline.move;
using offline.weapon;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Zombie mode and fire range tests: into the scene from the menu, then frames until something holds.</summary>
public abstract class GameTest : TestHost
{
    /// <summary>From the menu into zombie mode (1) or the fire range (2), Random seeded; enemies come 10 s later.</summary>
    protected string Enter(int scene = 1) =>
        Run("seed 1", "frames 1", scene == 1 ? "click ZombieModeButton" : "click FireRangeButton", "frames 9");

    protected static MoveMent Player => Get<MoveMent>("Player");
    protected static weaponcontroller Weapon => Get<weaponcontroller>("weapon");
    protected static string Text(string name) => Get<Text>(name).text;

    /// <summary>Runs frames until the condition holds, at most the given seconds; returns what they printed.</summary>
    protected string Until(System.Func<bool> done, float seconds = 10)
    {
        // Until runs at most seconds × 60 single frames (120 for two seconds) and stops as soon as
        // done holds. It then asserts done, so a timeout fails the test.
        var printed = "";
        for (int i = 0; i < seconds * 60 && !done(); i++) printed += Run("frames 1") + "\n";
        Assert.True(done());
        return printed;
    }
}

public class ZombieTests : GameTest
{
    static List<enemy> Enemies => Engine.Objects.Select(g => g.GetComponent<enemy>()).Where(e => e != null).ToList();

    [Fact]
    public void MovementWalksRunsCrouchesSlidesJumpsAndTurns()
    {
        Enter();
        var move = Player;
        // One second of walking moves the player 4.5 to 6.5 units forward, and one second of
        // running moves a further 10 to 13.
        Assert.Contains("[sound] walksound (Player)", Run("axis Vertical 1", "wait 1"));
        Assert.InRange(move.transform.position.z, 4.5, 6.5);
        var z = move.transform.position.z;
        Assert.Contains("[sound] runsound (Player)", Run("press LeftShift", "wait 1"));
        Assert.InRange(move.transform.position.z - z, 10, 13);
        // Mouse4 while moving starts a slide that ends within a second. Standing still, Mouse4
        // toggles crouching at crouchSpeed.
        Run("press Mouse4", "frames 2");
        Assert.True(move.slide.sliding && move.isSilde);
        Run("wait 1");
        Assert.False(move.slide.sliding);
        Run("axis Vertical 0", "frames 2", "press Mouse4", "frames 2");
        Assert.True(move.iscrouch);
        Assert.Equal(move.crouchSpeed, move.MoveSpeed);
        Run("press Mouse4", "frames 2");
        Assert.False(move.iscrouch);

        // Exactly one jump sound is allowed in ten frames. The player is then above 1.5 and not
        // ready, and is grounded and ready again 1.5 seconds later.
        Assert.Single(Run("press Space", "frames 10").Split('\n'), l => l == "[sound] jumpsound (Player)");
        Assert.True(move.transform.position.y > 1.5f && !move.readyTojump);
        Run("wait 1.5");
        Assert.True(move.grounded && move.readyTojump);

        // Two frames at Mouse X 1 turn the body to 30 degrees. One frame at Mouse Y 1 tilts the
        // view to 345, which is -15.
        Run("axis Mouse X 1", "frames 2", "axis Mouse X 0", "axis Mouse Y 1", "frames 1", "axis Mouse Y 0", "frames 1");
        Assert.Equal(30, move.playerbody.localEulerAngles.y, 1);
        Assert.Equal(345, move.xRotation.localEulerAngles.x, 1);
        Run("hold Mouse1", "frames 1", "axis Mouse X 1", "frames 1", "axis Mouse X 0");
        Assert.Equal(30 + move.ADSSens, move.mouseX, 1);
    }

    [Fact]
    public void DamageLowersHealthAndItRegeneratesAfterTwoAndAHalfSeconds()
    {
        Enter();
        // Enemies arrive ten seconds in and an aimed shot draws them. The first contact leaves 80
        // health, still 80 after 2.3 seconds and back to 100 one second later.
        Run("wait 11", "hold Mouse1", "frames 10", "press Mouse0", "frames 1", "release Mouse1");
        Until(() => Player.health < 100);
        Assert.Equal(80, Player.health);
        Assert.Equal(80, Get<Slider>("helthbar").value);
        Run("wait 2.3");
        Assert.Equal(80, Player.health);
        Run("wait 1");
        Assert.Equal(100, Get<Slider>("helthbar").value);
    }

    [Fact]
    public void ShotsSpendRoundsFireModesStepReloadAndAimingHidesTheCrosshair()
    {
        Enter();
        // Half a second of automatic fire spends 3 to 6 rounds. Thirty frames into the reload the
        // magazine is not yet full; 1.5 seconds later it is, drawn from the 120 in reserve.
        Run("hold Mouse0", "wait 0.5", "release Mouse0", "frames 1");
        Assert.InRange(Weapon.currentbullects, 24, 27);
        Assert.Equal($"{Weapon.currentbullects}/120", Text("AmmoTextUI"));
        Run("press R", "frames 30");
        Assert.NotEqual(30, Weapon.currentbullects);
        Assert.Contains("AmmoTextUI: 30/", Run("wait 1.5", "screen"));
        Assert.True(Weapon.currentbulletleft < 120);

        // Each B press steps through semi-auto, burst and full auto. In semi-auto a held trigger
        // fires once (30 to 29); in burst one press fires three (29 to 26).
        Assert.Contains("ShootModeText: 半自動", Run("press B", "frames 2", "screen"));
        Run("hold Mouse0", "wait 0.5", "release Mouse0", "frames 1");
        Assert.Equal(29, Weapon.currentbullects);
        Assert.Contains("ShootModeText: 連發", Run("press B", "frames 2", "screen"));
        Run("press Mouse0", "wait 0.5");
        Assert.Equal(26, Weapon.currentbullects);
        Assert.Contains("ShootModeText: 全自動", Run("press B", "frames 2", "screen"));

        Assert.Contains("[sound] reloadempty", Run("hold Mouse0", "wait 3.5"));
        Assert.Contains("AmmoTextUI: 30/", Run("release Mouse0", "wait 2", "screen"));

        Run("axis Vertical 1", "hold Mouse1", "frames 20");
        Assert.False(Get<Image>("crossHairUI").enabled);
        Assert.True(Obj("GunCam").activeSelf && !Obj("GameCam").activeSelf);
        Assert.Equal(Player.walkspeed * Player.GunAimSpeed, Player.MoveSpeed);
        Run("release Mouse1", "frames 2");
        Assert.True(Get<Image>("crossHairUI").enabled && Obj("GameCam").activeSelf);

        Run("axis Vertical 0", "wait 1", "press Mouse0", "frames 5", "press R", "hold Joystick1Button5", "frames 30");
        // With Joystick1Button5 held, the R press leaves the magazine at 29 after 30 frames.
        Assert.Equal(29, Weapon.currentbullects);
        Assert.Contains("ShootModeText: 半自動", Run("release Joystick1Button5", "wait 1.5", "press B", "frames 2", "screen"));
        Weapon.currentbullects = 0;
        Run("hold Mouse0", "wait 2");
        Assert.Equal(30, Weapon.currentbullects);
    }

    [Fact]
    public void AHitOnAPartShowsItsDamageTakesItFromTheEnemyAndMakesItChase()
    {
        Enter();
        Run("wait 11", "hold Mouse1", "frames 10", "hold Mouse0");
        Until(() => Enemies.Any(e => e.hp < 100));
        var shown = Run("release Mouse0", "screen").Split('\n').Single(l => l.StartsWith("Showdamage: "));
        var hit = Enemies.Single(e => e.hp < 100);
        // Substring(12) skips "Showdamage: ", so the number shown must equal the hp the hit enemy
        // lost.
        Assert.Equal(float.Parse(shown.Substring(12)), 100 - hit.hp);
        Assert.True(hit.GetEnemy);
        var d = hit.transform.position.z;
        Run("wait 1");
        // The hit enemy starts chasing: its z must fall by more than 3 within a second.
        Assert.True(hit.transform.position.z < d - 3);
    }

    [Fact]
    public void EnemiesPatrolChaseInTheirSearchTriggerHurtOnContactAndDie()
    {
        Enter();
        Assert.Contains("[sound] zombiewalk (enemy(Clone))", Run("wait 11"));
        var first = Enemies;
        // Freshly spawned enemies head for one of their patrol points, at least one is walking,
        // and none is chasing yet.
        Assert.All(first, e => Assert.Contains(e.agent.destination, e.points.Select(p => p.position)));
        Assert.Contains(first, e => e.anim.GetBool("walk"));
        Assert.DoesNotContain(first, e => e.GetEnemy);

        Run("axis Vertical 1");
        Until(() => Enemies.Any(e => e.GetEnemy));
        // Walking forward makes an enemy chase. Its destination is the player's position, and
        // contact costs the player 20 or 40 health.
        Assert.Equal(Player.transform.position, Enemies.First(e => e.GetEnemy).agent.destination);
        Until(() => Player.health < 100, 3);
        Assert.Contains(Player.health, new[] { 80f, 60f });
        Run("axis Vertical 0");

        var target = Enemies.OrderBy(e => e.transform.position.z).First();
        // The nearest enemy gets 1 hp so the next hit kills it, setting Gethit and death. Unity's
        // bool conversion of target shows it is destroyed 0.6 seconds later.
        target.hp = 1;
        Run("hold Mouse1", "frames 10", "hold Mouse0");
        var printed = Until(() => target.anim.GetBool("death"), 2);
        Assert.Contains("[sound] deadSound (audioSource)", printed);
        Assert.True(target.anim.GetBool("Gethit"));
        Run("release Mouse0", "frames 12");
        Assert.False(Get<Text>("Showdamage").enabled);
        Run("release Mouse1", "wait 0.6");
        Assert.False(target);
    }

    [Fact]
    public void RoundsCountDownSpawnMoreRefillAndRoundTenClearedIsAWin()
    {
        Enter();
        Assert.Contains("ShowNextBornTime: 敵人將在10內抵達戰場", Run("screen"));
        Assert.Contains("ShowNextBornTime: 敵人將在5內抵達戰場", Run("wait 5", "screen"));
        var round1 = Run("wait 5.1", "screen");
        Assert.Contains("nextround: 第1回合", round1);
        Assert.Contains("leftEnemy: 剩餘敵人:5", round1);
        Assert.Contains("ShowNextBornTime: 殺光所有怪物", round1);
        Assert.Equal(5, Enemies.Count);

        Run("hold Mouse1", "hold Mouse0");
        Until(() => Enemies.Count == 0, 15);
        Assert.Contains("leftEnemy: 剩餘敵人:0", Run("release Mouse0", "release Mouse1", "wait 8.5", "screen"));
        var reserve = Weapon.currentbulletleft;
        var round2 = Run("wait 1.1", "screen");
        Assert.Contains("nextround: 第2回合", round2);
        Assert.Contains("leftEnemy: 剩餘敵人:7", round2);
        // Round 2 brings 7 enemies and refills the reserve by 30 rounds per MaxMag magazine.
        Assert.Contains($"AmmoTextUI: 30/{reserve + 30 * Weapon.MaxMag}", round2);

        // With roundCount at 10, clearing the round is expected to show the win text within two
        // frames.
        Get<targetborn>("targetborn").roundCount = 10;
        Enemies.ForEach(e => e.hp = 0);
        var won = Run("frames 2", "screen");
        Assert.Contains("end: 遊戲勝利", won);
        Assert.Contains("MaxScore: Score: ", won);
    }

    [Fact]
    public void KillsAddScoreAndExpLevelUpAndEveryFifthAddsAmmo()
    {
        Enter();
        Run("wait 11", "hold Mouse1", "hold Mouse0");
        var main = Get<MainPanel>("MainPanel");
        Until(() => main.GameScore == 1);
        var one = Run("frames 1", "screen");
        Assert.Contains("Score: Score 1", one);
        // Each kill adds 25 exp, so the fourth reaches 100 and level 2, with damage 25 and max
        // health 110. The fifth kill adds 60 rounds to the reserve, raises MaxMag to 5 and resets
        // killcount.
        Assert.Contains("exp = 25", one);
        Until(() => main.GameScore == 4);
        Assert.Contains("LevelText: Level2", Run("frames 1", "screen"));
        Assert.Equal(25, Weapon.Currectdamage);
        Assert.Equal(110, Player.maxhealth);
        Until(() => main.GameScore == 5);
        var reserve = Weapon.currentbulletleft;
        Run("frames 1");
        Assert.Equal(reserve + 60, Weapon.currentbulletleft);
        Assert.Equal(5, Weapon.MaxMag);
        Assert.Equal(0, main.killcount);
    }

    [Fact]
    public void DeathStopsTimeShowsTheScoreFreesTheCursorAndTurnsControlsOff()
    {
        Enter();
        Player.TakeDamage(100);
        var dead = Run("frames 2", "screen");
        // Death stops time, frees the cursor, shows the end text and best score, and disables the
        // player and weapon so input spends nothing. Restarting reloads scene 1 with time running
        // again.
        Assert.Contains("scene 1 | cursor None | timeScale 0", dead);
        Assert.Contains("end: 你死了", dead);
        Assert.Contains("MaxScore: Score: 0 Level:  1", dead);
        Assert.DoesNotContain("\nScore: Score", dead);
        Assert.DoesNotContain("[sound]", Run("hold Mouse0", "axis Vertical 1", "press B", "wait 1"));
        Assert.False(Player.enabled || Weapon.enabled);
        Assert.Equal(30, Weapon.currentbullects);
        Assert.Contains("[scene 1 loaded]", Run("click ClickReStartGame", "frames 2"));
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void EscapePausesSettingsAndConfirmationsLayerAltTogglesTipsAndMainMenuLeaves()
    {
        Enter();
        // Each layer of the pause menu steps back with Escape or its own buttons. The final Escape
        // resumes with the cursor locked and the player enabled.
        Assert.Contains("cursor None | timeScale 0", Run("press Escape", "frames 1", "screen"));
        Assert.True(Obj("PauseMenu").activeInHierarchy && !Player.enabled);
        Run("click SettingButton", "slide SensSlider 30", "frames 1");
        Assert.True(Obj("SettingMenu").activeInHierarchy);
        Assert.Equal(30, Player.mouseSenstivity);
        Run("press Escape", "frames 1");
        Assert.True(Obj("PauseMenu").activeInHierarchy && !Obj("SettingMenu").activeSelf);
        Run("click checkmenu", "frames 1");
        Assert.True(Obj("ExitWindow").activeInHierarchy && !Obj("PauseMenu").activeSelf);
        Run("click no", "click MainMenuCheck", "frames 1");
        Assert.True(Obj("MainMenuWindow").activeInHierarchy && !Obj("ExitWindow").activeSelf);
        Run("press Escape", "frames 1");
        Assert.True(Obj("PauseMenu").activeInHierarchy);
        Assert.Contains("cursor Locked | timeScale 1", Run("press Escape", "frames 1", "screen"));
        Assert.True(Player.enabled);

        Run("press LeftAlt", "frames 1");
        Assert.True(Obj("CrolMenu").activeSelf);
        Run("press LeftAlt", "frames 1");
        Assert.False(Obj("CrolMenu").activeSelf);

        // From the pause menu, the player can restart scene 1 or return to the main menu, which
        // leaves the room and disconnects. After re-entering, the player can quit.
        Assert.Contains("[scene 1 loaded]", Run("press Escape", "frames 1", "click ClickReStartGame", "frames 1"));
        Assert.Contains("[scene 0 loaded]", Run("press Escape", "frames 1", "click MainMenuCheck", "click MainMenu", "frames 5"));
        Assert.False(PhotonNetwork.InRoom || PhotonNetwork.IsConnected);
        Run("frames 1", "click ZombieModeButton", "frames 10", "press Escape", "frames 1", "click checkmenu", "click ExitGameButton");
        Assert.True(Host.Quit);
    }

    [Fact]
    public void PartsTakeTheirShareOfDamageByDistanceBand()
    {
        Enter();
        // Get reads the private prefab array by field name. The copy is stopped and given 1000 hp
        // so no shot kills it.
        var prefab = ((GameObject[])Get<targetborn>("targetborn").Get("target"))[0];
        var e = Object.Instantiate(prefab, new Vector3(0, 0, 20), Quaternion.identity).GetComponent<enemy>();
        Run("frames 1");
        e.agent.speed = 0;
        e.hp = 1000;
        var cases = new[] { ("head", 6f, 5f, 4f), ("body", 0.9f, 0.85f, 0.8f), ("upperbody", 1f, 0.95f, 0.9f), ("arm", 0.8f, 0.75f, 0.7f), ("leg", 0.8f, 0.75f, 0.7f) };
        foreach (var (part, near, mid, far) in cases)
            foreach (var (distance, share) in new[] { (20, near), (60, mid), (100, far) })
            {
                // Only the named part keeps its solid collider, widened to 40 by 40 so the shot
                // meets it. The enemy is then placed the given distance past z = 1.
                foreach (var c in e.GetComponentsInChildren<BoxCollider>().Where(c => !c.isTrigger)) c.enabled = c.name == part;
                Get<BoxCollider>(part).size = new Vector3(40, 40, 1);
                e.transform.position = new Vector3(0, 0, 1 + distance);
                var before = e.hp;
                Run("press Mouse0", "frames 8");
                // Expected damage is 20 times the share, rounded: a near head shot takes 120, a
                // far body shot 16 and a mid leg shot 15.
                Assert.Equal(Mathf.Round(20 * share), before - e.hp);
            }
        Assert.True(e.GetEnemy);
    }

    [Fact]
    public void LevelUpRaisesTheThresholdDamageAndHealthByRound()
    {
        Enter();
        var main = Get<MainPanel>("MainPanel");
        Get<targetborn>("targetborn").roundCount = 3;
        main.Exp = 100;
        Run("frames 1");
        // Exp 100 at round 3 levels up: the threshold rises to 150, exp resets, damage becomes 25,
        // and health and max health become 130. Compared with 110 at round 1, this fits health
        // growing by 10 per round.
        Assert.Equal((2, 150, 0, 25f, 130f, 130f), (main.Level, main.LevelUpExp, main.Exp, Weapon.Currectdamage, Player.maxhealth, Player.health));
        main.Exp = 149;
        Run("frames 1");
        Assert.Equal(2, main.Level);
        // At 150, exp reaches the new threshold: level 3, threshold 200 and damage 30, and the exp
        // slider's maximum follows the threshold.
        main.Exp = 150;
        Run("frames 1");
        Assert.Equal((3, 200, 30f), (main.Level, main.LevelUpExp, Weapon.Currectdamage));
        Assert.Equal(200, Get<Slider>("exp").maxValue);
    }

    [Fact]
    public void EachRoundSpawnsMoreAndTougherEnemies()
    {
        Enter();
        var counts = new List<int>();
        for (int round = 1; round <= 3; round++)
        {
            Run("wait 10.1");
            counts.Add(Enemies.Count);
            Run("frames 1");
            // Round r enemies have 100 + 10(r - 1) hp and 20 + 10(r - 1) damage, so round 3 gives
            // 120 and 40. Zeroing hp and waiting 0.6 seconds clears them before the next wave of
            // 5, 7 and 11.
            Assert.All(Enemies, e => Assert.Equal((100f + 10 * (round - 1), 20f + 10 * (round - 1)), (e.hp, e.damage)));
            Enemies.ForEach(e => e.hp = 0);
            Run("wait 0.6");
        }
        Assert.Equal(new[] { 5, 7, 11 }, counts);
    }
}
