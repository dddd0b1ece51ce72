/*
 * Checks matchmaking from the main menu against the host's Photon server. Match opens the
 * multiplayer menu, saves a player count, presses match, waits five frames and returns the screen.
 * The "join" command then adds a second client to the current room.
 */
using System.Text.RegularExpressions;
using Photon.Pun;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchmakingTests : TestHost
{
    string Match(string count = "2") =>
        Run("frames 1", "click MultiPlayerBotton", "type InputCount " + count, "click SaveCount", "click MatchBotton", "frames 5", "screen");

    [Fact]
    public void MatchingMakesARoomPicksAMapAndLoadsItWhenTheRoomFills()
    {
        Assert.Contains("MatchText: 配對中", Run("frames 1", "click MultiPlayerBotton", "click MatchBotton", "screen"));
        Restart();
        var shown = Match();
        // The waiting text should show one of two players, a five-digit room number and the jp
        // server.
        Assert.Matches(new Regex(@"MatchText: 等待對手\.\.\. \( 1 / 2 \)\n房號「\d{5}」伺服器「jp」"), shown);
        int map = Get<menu>("menu").RandomRoom;
        // The map label follows menu.RandomRoom: 3 gives one label and any other value gives the
        // other.
        Assert.Contains(map == 3 ? "MapText: 地圖:(鬥技場)" : "MapText: 地圖:(戰鬥小屋)", shown);
        var room = PhotonNetwork.CurrentRoom;
        var text = Get<Text>("MatchText");
        Run("join", "frames 5");
        Assert.Equal("遊戲即將開始...", text.text);
        Assert.False(room.IsOpen);
        Assert.Equal(map, Engine.SceneIndex);
        Restart();
        // A count of 0 still opens a room for two, and a join then loads a scene.
        Assert.Contains("( 1 / 2 )", Match("0"));
        Assert.Contains("[scene ", Run("join", "frames 5"));
    }

    [Fact]
    public void CancelLeavesTheRoomAndDisconnects()
    {
        Match();
        Assert.Contains("MatchText: 取消配對中...", Run("click 取消配對", "screen"));
        Run("frames 5");
        Assert.True(Obj("MainMenu").activeSelf);
        Assert.False(Obj("MatchMenu").activeSelf);
        Assert.False(PhotonNetwork.InRoom || PhotonNetwork.IsConnected);
    }

    [Fact]
    public void ADisconnectShowsTheFailureTextAndAFullServerItsOwn()
    {
        Match();
        Run("click 取消配對", "frames 5");
        Assert.Equal("連線失敗，請檢察網路之後再試試看。", Get<Text>("MatchText").text);
        // MaxCcu is static, so the finally block puts it back to 20 even if matching throws.
        PhotonServer.MaxCcu = 0;
        try { Match(); }
        finally { PhotonServer.MaxCcu = 20; }
        Assert.Equal("謝謝參與，目前伺服器爆滿了，請稍後再試。", Get<Text>("MatchText").text);
    }

    [Fact]
    public void ZombieModeAndFireRangeEnterARoomAndLoadTheirScene()
    {
        Run("frames 1", "click ZombieModeButton");
        Assert.True(Obj("LodingMenu").activeSelf);
        Run("frames 6");
        Assert.Equal(1, Engine.SceneIndex);
        Assert.True(PhotonNetwork.InRoom);
        // The zombie mode room accepts no second player.
        Assert.Equal("join: no open room with space", Run("join"));
        Restart();
        Run("frames 1", "click FireRangeButton", "frames 6");
        Assert.Equal(2, Engine.SceneIndex);
    }
}
