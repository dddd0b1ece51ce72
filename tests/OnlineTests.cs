/*
 * Plays the online match in scene 3 from the menu, with the second player supplied through host
 * commands. Match names the player, saves a match for two with a MaxScore of 1, matches, joins a
 * second client, loads map 3, then runs the given commands. The "remote spawn" and "remote hit n"
 * commands act for that second client. Local and Active read an object's inspect text, and Other
 * finds the avatar whose photonView is not this client's.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using mp.move;
using mp.weapon;
using Photon.Pun;
using UnityEngine;
using Xunit;

/// <summary>The online match in scenes 3 and 4, reached from the menu as a player does.</summary>
public class OnlineTests : TestHost
{
    /// <summary>Named 阿明, a match for 2 with a MaxScore of 1; the second player joins and map 3 loads.</summary>
    string Match(params string[] then) => Run(new[] { "seed 1", "frames 1", "click CreatName", "type InputName 阿明",
        "click SaveName", "click MultiPlayerBotton", "type InputCount 2", "type InputScore 1", "click SaveCount",
        "click MatchBotton", "frames 5", "join", "frames 5" }.Concat(then).ToArray());

    string Local => Run("inspect PlayerOnline(Clone)");

    bool Active(string name) => Run("inspect " + name).Contains("(active True");

    /// <summary>The second client's avatar.</summary>
    static MoveMentOnline Other => Engine.Objects.Select(g => g.GetComponent<MoveMentOnline>()).Single(m => m != null && !m.photonView.IsMine);

    const string Fire = "hold Mouse0";

    [Fact]
    public void StartSpawnsAtTheActorsPointAndCountsDownWithControlsOff()
    {
        // Movement and fire held from the start make no sound during the countdown. The local
        // avatar spawns at (0, 1, -5).
        var shown = Match("axis Vertical 1", "hold Mouse0", "screen", "wait 4", "screen", "inspect PlayerOnline(Clone)");
        Assert.Contains("[scene 3 loaded]", shown);
        Assert.Contains("deathText: 5秒後開始遊戲", shown);
        Assert.Contains("deathText: 1秒後開始遊戲", shown);
        Assert.Contains("position (0, 1, -5)", shown);
        Assert.DoesNotContain("[sound]", shown);
        // A second later the start text shows, and half a second after that the held fire and walk
        // axis finally make sound.
        shown = Run("wait 1", "screen", "wait 0.5");
        Assert.Contains("deathText: 開始遊戲", shown);
        Assert.Contains("[sound] weaponsound (audioSource)", shown);
        Assert.Contains("[sound] walksound (PlayerOnline(Clone))", shown);
    }

    [Fact]
    public void MovementWalksRunsAndTurnsWithTheMenusSensitivities()
    {
        Run("frames 1", "click SettingButton", "slide SensSlider 20", "slide ADSSensSlider 4", "press Escape", "frames 1");
        Assert.Contains("[sound] walksound", Match("wait 6", "axis Vertical 1", "wait 0.5"));
        Assert.Contains("MoveSpeed=7,", Local);
        Assert.Contains("[sound] runsound", Run("press LeftShift", "wait 0.5"));
        Assert.Contains("MoveSpeed=12,", Local);
        // One unaimed frame at Mouse X 1 adds the hip sensitivity of 20. One aimed frame adds the
        // ADS sensitivity of 4, so mouseX reads 20 + 4 = 24.
        Run("axis Vertical 0", "axis Mouse X 1", "frames 1", "axis Mouse X 0", "hold Mouse1", "frames 2", "axis Mouse X 1", "frames 1", "axis Mouse X 0");
        Assert.Contains("mouseX=24,", Local);
    }

    [Fact]
    public void ShootingTheOtherAvatarDamagesItsOwnerAndAKillPaysAScoreAndAMagazine()
    {
        // Four hits print health 75, 50, 25 and 0, losing 25 each time. The kill pays a score of 1
        // and a reserve of 150.
        var shown = Match("wait 6", "remote spawn", Fire, "wait 1", "release Mouse0", "frames 1", "screen");
        Assert.Matches(@"\n75\n(.*\n)*50\n(.*\n)*25\n(.*\n)*0\n", shown);
        Assert.Contains("[sound] hitmark (audioSource2)", shown);
        Assert.Contains("[sound] deadSound (audioSource)", shown);
        Assert.Contains("Score: Score 1", shown);
        Assert.Matches(@"AmmoTextUI: \d+/150", shown);
        Assert.Contains("ShootModeText: 半自動", Run("press B", "frames 2", "screen"));
        // Reloading after the kill plays the empty-reload sound and leaves a full magazine with
        // 140 to 149 in reserve.
        shown = Run("press R", "wait 2.5", "screen");
        Assert.Contains("[sound] reloadempty (audioSource)", shown);
        Assert.Matches(@"AmmoTextUI: 30/1[0-4]\d", shown);

        Restart();
        Match("wait 6", "remote spawn", "hold Mouse1", "frames 10", "press Mouse0", "frames 2");
        var other = Other;
        Assert.Equal(75, other.health);
        // Damage sent straight to the owner through the RPC is expected to kill without the death
        // sound and without any score.
        other.photonView.RPC("本尊扣血", other.photonView.Owner, 100f);
        Assert.DoesNotContain("deadSound", Run("frames 3"));
        Assert.Equal(0, GameManger.instance.main.GameScore);

        Restart();
        var burst = Scenes.OnlinePlayer.GetComponent<WeaponControllerOnline>();
        (burst.isRifle, burst.isBrustWeapon) = (false, true);
        Assert.Contains("ShootModeText: 連發", Match("wait 6", "screen"));
        Assert.Contains("ShootModeText: 半自動", Run("press B", "frames 2", "screen"));
    }

    [Fact]
    public void DamageLowersHealthThatRegeneratesAndDeathCountsDownToARespawn()
    {
        Assert.Contains("helthbar = 70", Match("wait 6", "remote hit 30", "frames 1", "screen"));
        Assert.Contains("helthbar = 70", Run("wait 2.4", "screen"));
        Assert.Contains("helthbar = 100", Run("wait 2", "screen"));
        // A killing hit shows one of five death texts. The countdown then reads 5 after one second
        // and 1 after four more, with the avatar back at full health.
        Assert.Matches("deathText: (你死了|你被殺了|看來有人要被復仇了|歡迎來到地府|記得去復仇，兄弟)\n", Run("remote hit 100", "frames 1", "screen"));
        Assert.Contains("deathText: 5\n", Run("wait 1", "screen") + "\n");
        var shown = Run("wait 4", "screen", "wait 1.1", "screen");
        Assert.Contains("deathText: 1\n", shown);
        Assert.Contains("helthbar = 100", shown);
        var gm = GameManger.instance;
        // Get reads the manager's respawn point list by field name. The avatar must stand within
        // 0.01 of the point at bornnum.
        var points = (List<Transform>)gm.Get("FRAbornpoint");
        Assert.True(Vector3.Distance(points[gm.bornnum].position, gm.move.transform.position) < 0.01f);
        Assert.Contains("[sound] weaponsound", Run(Fire, "frames 10"));
    }

    [Fact]
    public void TabShowsTheLeaderboardInsteadOfTheHud()
    {
        // Holding Tab shows a single leaderboard row and hides the ping and score lines; releasing
        // Tab reverses this.
        var shown = Match("wait 6", "remote spawn", "hold Tab", "frames 2", "screen");
        Assert.Contains("Player1: 阿明 score0", shown);
        Assert.DoesNotContain("Player2:", shown);
        Assert.DoesNotContain("ping:", shown);
        Assert.DoesNotContain("Score:", shown);
        shown = Run("release Tab", "frames 2", "screen");
        Assert.Contains("ping: ping: 0", shown);
        Assert.Contains("Score: Score 0", shown);
        Assert.DoesNotContain("Player1:", shown);
    }

    [Fact]
    public void AKillReachingMaxScoreShowsTheWinnerThenLeavesForTheMenu()
    {
        // The kill that reaches MaxScore 1 shows the win text, which is gone five seconds later.
        // After 23 more seconds the match is still in scene 3, and two more seconds load the menu
        // and disconnect.
        Assert.Contains("WinText: 阿明 Win", Match("wait 6", "remote spawn", Fire, "wait 1", "release Mouse0", "screen"));
        Assert.DoesNotContain("WinText", Run("wait 5", "screen"));
        Run("wait 18");
        Assert.Equal(3, Engine.SceneIndex);
        Assert.Contains("[scene 0 loaded]", Run("wait 2", "frames 5"));
        Assert.False(PhotonNetwork.InRoom || PhotonNetwork.IsConnected);
    }

    [Fact]
    public void EscapeStepsThroughThePauseLayersAndMainMenuLeaves()
    {
        Match("wait 6", "press Escape", "frames 1");
        Assert.True(Active("PauseMenu"));
        Assert.Contains("cursor None", Run("screen"));
        Assert.Contains("playerControl: enabled=False", Local);
        // A sensitivity change in the pause settings reaches the avatar at once. Each Escape then
        // steps back one layer, until the pause ends and the cursor locks again.
        Run("click SettingButton", "slide SensSlider 30");
        Assert.Contains("MouseSens=30,", Local);
        Run("press Escape", "frames 1");
        Assert.True(Active("PauseMenu"));
        Run("click checkmenu", "press Escape", "frames 1");
        Assert.True(Active("PauseMenu"));
        Assert.False(Active("ExitWindow"));
        Run("press Escape", "frames 1");
        Assert.False(Active("PauseMenuBG"));
        Assert.Contains("cursor Locked", Run("screen"));
        Assert.Contains("playerControl: enabled=True", Local);
        Assert.Contains("[scene 0 loaded]", Run("press Escape", "frames 1", "click MainMenuCheck", "click MainMenu", "frames 5"));
        Assert.Contains("Application.Quit", Match("wait 6", "press Escape", "frames 1", "click checkmenu", "click ExitGameButton"));
    }

    [Fact]
    public void BadDamageValuesAreIgnored()
    {
        // NaN, Infinity and a negative value are expected to leave health at 70 after the 30 hit.
        Assert.Contains("helthbar = 70", Match("wait 6", "remote hit 30", "remote hit NaN", "remote hit Infinity", "remote hit -5", "frames 1", "screen"));
        Assert.Contains("health=70,", Local);
    }

    [Fact]
    public void ScoreAndNameGoOutThroughSerializeViewAndAnEmptyNameBlanksItsRow()
    {
        Match("wait 6", "frames 1");
        var view = GameManger.instance.main.photonView;
        // The last two values sent through the view are the score and the name. Choosing to leave
        // sends an empty name and blanks the leaderboard row, and cancelling restores it.
        Assert.Equal(new object[] { 0, "阿明" }, view.LastSent[^2..]);
        Run("press Escape", "frames 1", "click MainMenuCheck", "frames 2");
        Assert.Equal(new object[] { 0, "" }, view.LastSent[^2..]);
        // The appended newline lets Contains match a text that ends the inspect output empty.
        Assert.Contains("Text: enabled=True, text=\n", Run("inspect Player1") + "\n");
        Run("click no", "frames 2");
        Assert.Contains("text=阿明 score0", Run("inspect Player1"));
    }

    [Fact]
    public void TheOtherAvatarWakingLeavesThisClientsPanelInCharge()
    {
        Match("wait 1", "remote spawn", "frames 1");
        var gm = GameManger.instance;
        // Once the other avatar wakes, this client's panel and view ID stay in charge, and the two
        // avatars are on teams 1 and 2.
        Assert.Same(gm.move.mainpanel, gm.main);
        Assert.Equal(gm.move.photonView.ViewID, gm.playerid);
        Assert.Equal((1, 2), (gm.move.TeamNum, Other.TeamNum));
        Assert.Contains("[sound] weaponsound", Run("wait 4.2", Fire, "frames 10"));
    }
}
