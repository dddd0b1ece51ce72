/*
 * Tests the main menu: the panel each button opens, renaming, server region, match settings,
 * sensitivity sliders, key bindings and quitting. Several tests call Restart, which starts a new
 * session on the same PlayerPrefs file, to check that saved values come back.
 */
using System.Linq;
using mp.move;
using offline.move;
using Photon.Pun;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : TestHost
{
    static readonly string[] Panels = { "MainMenu", "SettingMenu", "MulitplayerMenu", "MatchMenu", "SeverMenu", "LodingMenu", "ExitMenu", "NameMenu" };
    /// <summary>
    /// Shown joins the active panels in Panels order. A single name therefore means exactly one of
    /// the listed panels is active.
    /// </summary>
    static string Shown() => string.Join(",", Panels.Where(p => Obj(p).activeSelf));

    [Fact]
    public void StartShowsTheMainMenuEachButtonItsPanelAndEscapeGoesBack()
    {
        Run("frames 1");
        Assert.Equal("MainMenu", Shown());
        foreach (var (button, panel) in new[] { ("SettingButton", "SettingMenu"), ("MultiPlayerBotton", "MulitplayerMenu"), ("SeverBotton", "SeverMenu"), ("CreatName", "NameMenu"), ("Exit", "ExitMenu") })
        {
            Run("click " + button);
            Assert.Equal(panel, Shown());
            // The name panel closes through its no button; the other panels close through Escape
            // and one frame.
            if (panel == "NameMenu") Run("click no"); else Run("press Escape", "frames 1");
            Assert.Equal("MainMenu", Shown());
        }
        Run("click MultiPlayerBotton", "click MatchBotton", "frames 3");
        Assert.Equal("MatchMenu", Shown());
        Run("press Escape", "frames 3");
        Assert.Equal("MainMenu", Shown());
    }

    [Fact]
    public void RenameShowsTheNameAndKeepsItAfterARestart()
    {
        Run("frames 1", "click CreatName", "type InputName Bob", "click SaveName");
        Assert.Contains("ReName: Bob", Run("screen"));
        // Cancelling a rename clears the input field and keeps the saved name, which is still
        // shown after a restart.
        Run("click CreatName", "type InputName Zed", "click no");
        Assert.Equal("", Get<InputField>("InputName").text);
        Restart();
        Assert.Contains("ReName: Bob", Run("frames 1", "screen"));
    }

    [Fact]
    public void ServerRegionIsShownSavedAndBecomesTheFixedRegion()
    {
        var names = new[] { ("asia", "亞洲"), ("jp", "日本"), ("Kr", "韓國"), ("hk", "香港"), ("au", "澳洲") };
        foreach (var (button, label) in names)
        {
            Assert.Contains("SeverText: " + label, Run("frames 1", "click SeverBotton", "click " + button, "frames 1", "screen"));
            // The fixed region is the button name in lower case, so "Kr" gives "kr".
            Assert.Equal(button.ToLower(), PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion);
        }
        Run("click SeverBotton", "click Kr", "frames 1");
        Restart();
        Assert.Contains("SeverText: 韓國", Run("frames 1", "screen"));
        Assert.Equal("kr", PhotonNetwork.PhotonServerSettings.AppSettings.FixedRegion);
    }

    [Fact]
    public void MatchSettingsClampAndSaveCountWritesThemBack()
    {
        // Saving clamps the count 12 to 8, turns the unparsable score into 0, and writes both back
        // to the fields. A score of 45 comes back as 30.
        Run("frames 1", "click MultiPlayerBotton", "type InputCount 12", "type InputScore abc", "click SaveCount");
        Assert.Equal(("8", "0"), (Get<TMP_InputField>("InputCount").text, Get<TMP_InputField>("InputScore").text));
        Run("type InputCount 3", "type InputScore 45", "click SaveCount");
        Assert.Equal("30", Get<TMP_InputField>("InputScore").text);
        Restart();
        Run("frames 1");
        Assert.Equal(("3", "30"), (Get<TMP_InputField>("InputCount").text, Get<TMP_InputField>("InputScore").text));
    }

    [Fact]
    public void SensitivitySlidersShowFeedBothPlayersAndAreSaved()
    {
        var shown = Run("frames 1", "click SettingButton", "frames 1", "screen");
        Assert.Contains("SensVaule: 腰射靈敏度: 15", shown);
        Assert.Contains("ADSSensVaule: 開鏡靈敏度: 7", shown);
        // The ADS slider at 3.6 is shown and applied as 4. Both the online playerControl and the
        // offline MoveMent on the prefabs in Scenes receive 40 and 4, and they keep these values
        // after a restart.
        shown = Run("slide SensSlider 40", "slide ADSSensSlider 3.6", "screen");
        Assert.Contains("SensVaule: 腰射靈敏度: 40", shown);
        Assert.Contains("ADSSensVaule: 開鏡靈敏度: 4", shown);
        var online = Scenes.OnlinePlayer.GetComponentsInChildren<playerControl>()[0];
        var offline = Scenes.OfflinePlayer.GetComponentsInChildren<MoveMent>()[0];
        Assert.Equal((40, 4, 40, 4), (online.MouseSens, online.ADSSens, offline.mouseSenstivity, offline.ADSSens));
        Restart();
        Run("frames 1");
        online = Scenes.OnlinePlayer.GetComponentsInChildren<playerControl>()[0];
        offline = Scenes.OfflinePlayer.GetComponentsInChildren<MoveMent>()[0];
        Assert.Equal((40, 4, 40, 4), (online.MouseSens, online.ADSSens, offline.mouseSenstivity, offline.ADSSens));
        Assert.Contains("SensVaule: 腰射靈敏度: 40", Run("click SettingButton", "frames 1", "screen"));
    }

    [Fact]
    public void ModeSliderRoundsIntoModeCount()
    {
        // The mode slider at 1.6 is expected to give a ModeCount of 2.
        Run("frames 1", "click MultiPlayerBotton", "slide ModeSlider 1.6");
        Assert.Equal(2, Get<menu>("menu").ModeCount);
    }

    [Fact]
    public void KeyBindingsComeFromSavedNamesAndTheFirstGMIsKept()
    {
        Assert.Equal((KeyCode.W, KeyCode.S, KeyCode.D, KeyCode.A), (GM.gm.forward, GM.gm.backward, GM.gm.right, GM.gm.left));
        // Forward is read by key name from PlayerPrefs. After a restart it becomes UpArrow, while
        // backward keeps its default S.
        PlayerPrefs.SetString("forwardkey", "UpArrow");
        PlayerPrefs.Save();
        Restart();
        var first = GM.gm;
        Assert.Equal((KeyCode.UpArrow, KeyCode.S), (first.forward, first.backward));
        Run("frames 1", "click ZombieModeButton", "frames 6");
        Assert.Equal(1, Engine.SceneIndex);
        // After scene 1 loads, GM.gm must still be the first instance, and the bool conversion of
        // first checks that it was not destroyed.
        Assert.True(first && GM.gm == first);
    }

    [Fact]
    public void ExitGameButtonEndsTheProgram()
    {
        // Exit followed by ExitGameButton prints Application.Quit and sets the session's Quit
        // flag.
        Assert.Contains("Application.Quit", Run("frames 1", "click Exit", "click ExitGameButton"));
        Assert.True(Host.Quit);
    }
}
