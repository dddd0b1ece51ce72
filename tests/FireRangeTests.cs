/*
 * Drives the fire range scene, a hand-built player and hand-built debris through the console host,
 * and checks what they print and hold. Each test passes command strings to Run and asserts on the
 * returned text. In that text, sounds appear as "[sound] clip (object)" and screen lines as "Name:
 * text". Weapon flags, ammo counts and the static Time.timeScale are also written directly between
 * commands.
 */
using offline.hp;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FireRangeTests : GameTest
{
    [Fact]
    public void PracticeTargetsLoseHpShowTheDamageAndSoundHitsAndDeath()
    {
        Enter(2);
        var target = Get<traintarget>("traintarget1");
        // Ten frames of aiming, then one press fires a single shot. The test expects 20 damage, so
        // hp goes to 80, with the hit sound on audioSource2 and no death sound yet.
        var shot = Run("hold Mouse1", "frames 10", "press Mouse0", "frames 1", "screen");
        Assert.Equal(80, target.hp);
        Assert.Contains("Showdamage: 20", shot);
        Assert.Contains("[sound] hitmark (audioSource2)", shot);
        Assert.DoesNotContain("deadSound", shot);
        // Holding fire keeps shooting. Until allows two seconds, at most 120 frames, and the text
        // it returns must hold the death sound.
        Run("hold Mouse0");
        Assert.Contains("[sound] deadSound (audioSource)", Until(() => target.hp <= 0, 2));
    }

    [Fact]
    public void HudShrinksTheCrosshairWhileAimingFadesAmmoToRedAndShowsLockTimescaleAndTutorial()
    {
        Enter(2);
        var hud = Run("screen");
        foreach (var line in new[] { "TextAmmunitionCurrent: 30", "TextAmmunitionTotal: 30", "TextMouseLock: Cursor Locked", "TextTimescale: Timescale : 1", "prompt: " })
            Assert.Contains(line, hud);
        Assert.DoesNotContain("tutorial: ", hud);

        var crosshair = Obj("Crosshair").transform;
        Run("hold Mouse1", "wait 1");
        Assert.True(crosshair.localScale.x < 0.01f && !Obj("CrosshairTop").activeSelf);
        Run("release Mouse1", "wait 1");
        Assert.True(crosshair.localScale.x > 0.99f && Obj("CrosshairTop").activeSelf);

        var ammo = Get<TextMeshProUGUI>("TextAmmunitionCurrent");
        Run("hold Mouse0");
        // Starting from 30 rounds, the ammo text's green channel is expected to be 0.75 with 15
        // left and 0 when empty, to three decimals.
        Until(() => Weapon.currentbullects == 15, 3);
        Assert.Equal("15", ammo.text);
        Assert.Equal(0.75f, ammo.color.g, 3);
        Until(() => Weapon.currentbullects == 0, 3);
        Assert.Equal(0, ammo.color.g, 3);

        var paused = Run("release Mouse0", "press LeftAlt", "frames 1", "press Escape", "frames 2", "screen");
        foreach (var line in new[] { "TextMouseLock: Cursor Unlocked", "TextTimescale: Timescale : 0", "tutorial: " })
            Assert.Contains(line, paused);
        Assert.DoesNotContain("prompt: ", paused);
    }

    [Fact]
    public void FireModesStepByWeaponType()
    {
        Enter(2);
        // Step returns the press output followed by the label. The equality checks below therefore
        // also require that pressing B prints nothing.
        string Step() => Run("press B", "frames 2") + Text("ShootModeText");
        Weapon.isRifle = false;
        Weapon.isSmg = true;
        Assert.Equal(new[] { "半自動", "全自動", "半自動" }, new[] { Step(), Step(), Step() });
        Weapon.isSmg = false;
        // For a burst weapon with isTripel set and isSemiAuto cleared, the next presses are
        // expected to give semi-auto and then burst.
        Weapon.isBrustWeapon = true;
        Weapon.isSemiAuto = false;
        Weapon.isTripel = true;
        Assert.Equal(new[] { "半自動", "連發" }, new[] { Step(), Step() });
    }

    [Fact]
    public void ReloadTakesWhatTheMagazineNeedsFromWhatTheReserveHolds()
    {
        Enter(2);
        // Tracing the cases: 12 rounds with 100 in reserve takes the 18 missing and shows 30/82.
        // With only 10 in reserve it takes all 10, giving 22/0. An empty reserve leaves 22/0, and
        // a full magazine leaves 30/50.
        foreach (var (mag, reserve, after) in new[] { (12, 100, "30/82"), (12, 10, "22/0"), (22, 0, "22/0"), (30, 50, "30/50") })
        {
            Weapon.currentbullects = mag;
            Weapon.currentbulletleft = reserve;
            Weapon.UpdateAmmoUI();
            Run("press R", "wait 2");
            Assert.Equal(after, Text("AmmoTextUI"));
        }
    }

    [Fact]
    public void DebrisSoundsOnFastHitsImpactsDespawnAndArmsReloadAndLookAlongTheAim()
    {
        Run("frames 1");
        Build.Box(Build.Obj("floor", null, new Vector3(0, -0.5f, 0)), new Vector3(20, 1, 20));
        // Drop spawns a fresh one-unit debris box two units up, falling at the given speed, and
        // returns 20 frames of output. At 80 the debris clip must sound; at 10 it must not.
        string Drop(float speed)
        {
            var g = Build.Obj("debris", null, new Vector3(0, 2, 0));
            var debris = g.AddComponent<DebrisScript>();
            debris.audioSource = g.AddComponent<AudioSource>();
            debris.debrisSounds = new[] { Build.Clip("debris") };
            g.AddComponent<Rigidbody>().velocity = new Vector3(0, -speed, 0);
            Build.Box(g, Vector3.one);
            g.SetActive(true);
            return Run("frames 20");
        }
        Assert.Contains("[sound] debris (debris)", Drop(80));
        Assert.DoesNotContain("[sound] debris", Drop(10));

        Enter(2);
        Assert.Contains("[sound] impact", Run("press Mouse0", "frames 2"));
        Assert.True(Obj("火花(Clone)").activeSelf);
        Run("wait 2.1");
        Assert.DoesNotContain(Engine.Objects, o => o.name == "火花(Clone)");

        var arms = Get<Animator>("anim2");
        Run("hold R", "frames 2");
        Assert.True(arms.GetBool("reload"));
        Run("release R", "frames 2");
        Assert.False(arms.GetBool("reload"));
        Assert.Equal(Obj("xRotation").transform.TransformPoint(Vector3.forward * 100), arms.lookAtPosition);
        Assert.Equal(1.5f, arms.lookAtWeight);
    }

    [Fact]
    public void EarlierPlayerTakesDamageSoundsStepsAndJumpsAndPausesWithTime()
    {
        Run("frames 1");
        // The floor goes on the ground layer and groundmask holds that layer's bit, so the
        // Groundcheck child one unit below the player can find it.
        Build.Box(Build.Obj("floor", null, new Vector3(0, -0.5f, 0)), new Vector3(20, 1, 20), layer: ZombieScene.GroundLayer);
        var g = Build.Obj("player", null, new Vector3(0, 1, 0));
        var p = g.AddComponent<player>();
        g.AddComponent<AudioSource>();
        p.helthbar = Build.Slider("helthbar", g.transform, 0, 100).gameObject.AddComponent<helthbar>();
        p.helthbar.slider = p.helthbar.GetComponent<Slider>();
        Build.Obj("Groundcheck", g.transform, new Vector3(0, -1, 0)).tag = "ground";
        p.groundmask = 1 << ZombieScene.GroundLayer;
        p.walksound = Build.Clip("walksound"); p.runsound = Build.Clip("runsound"); p.jumpsound = Build.Clip("jumpsound");
        g.SetActive(true);
        Run("frames 1");
        p.TakeDamage(30);
        Assert.Equal(70, Get<Slider>("helthbar").value);

        Assert.Contains("[sound] walksound (player)", Run("axis Vertical 1", "frames 10"));
        Assert.Contains("[sound] runsound (player)", Run("hold LeftShift", "wait 1.1"));
        // Time.timeScale is static and shared with later tests, so it is set back to 1 after
        // checking that footsteps stop while it is 0.
        Time.timeScale = 0;
        Run("frames 1");
        Assert.False(p.audioSource.isPlaying);
        Time.timeScale = 1;
        Run("frames 1");
        Assert.True(p.audioSource.isPlaying);
        Run("axis Vertical 0", "release LeftShift", "frames 30");
        Assert.False(p.audioSource.isPlaying);
        // Raising the player to y = 3 makes it fall back down, and exactly one jumpsound line is
        // allowed in the ten frames.
        g.transform.position = new Vector3(0, 3, 0);
        Assert.Single(Run("frames 10").Split('\n'), l => l == "[sound] jumpsound (player)");
    }
}
