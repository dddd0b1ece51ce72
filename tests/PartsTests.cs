/*
 * Tests the ForrEach extensions on lists and dictionaries, then SaveManager and GunInfo. SaveTests
 * derives from TestHost to get a PlayerPrefs file of its own.
 */
using System.Collections.Generic;
using System.Linq;
using IxtaRio.LowPolyShooterPack;
using Xunit;

public class PartsTests
{
    [Fact]
    public void RLoopsWalkLastToFirstAndSurviveRemovingTheCurrentElement()
    {
        var list = new List<int> { 1, 2, 3, 4 };
        var seen = new List<string>();
        // ForrEach walks from the last index, so removing the current element keeps the earlier
        // indices valid. Here 4 goes at index 3 and 2 at index 1, leaving 1 and 3.
        list.ForrEach((x, i) => { seen.Add($"{i}:{x}"); if (x % 2 == 0) list.RemoveAt(i); });
        Assert.Equal(new[] { "3:4", "2:3", "1:2", "0:1" }, seen);
        Assert.Equal(new[] { 1, 3 }, list);

        var sum = 0;
        // The list adds 1×2 + 3×2 = 8 and the dictionary adds 5, for 13.
        list.ForrEach((x, i, all) => sum += x * all.Count());
        new Dictionary<string, int> { ["a"] = 5 }.ForrEach((string k, int v) => sum += v);
        Assert.Equal(13, sum);

        ((List<int>)null).ForrEach(x => sum++);
        // Null and empty collections call nothing, so the sum stays 13.
        new List<int>().ForrEach(x => sum++);
        ((Dictionary<string, int>)null).ForrEach((string k, int v) => sum++);
        Assert.Equal(13, sum);
    }
}

public class SaveTests : TestHost
{
    [Fact]
    public void SaveManagerLoadsNothingAsZeroFiresOnMoneyAndRestoresWhatItSaved()
    {
        var save = SaveManager.instance;
        save.Load();
        Assert.Equal(0, save.主資料.money);
        int fired = 0;
        save.主資料.Act_MoneyChange += () => fired++;
        save.主資料.money = 25;
        Assert.Equal(1, fired);
        // Setting money fires the change event once. The saved JSON under GAME_DATA holds the
        // value, and Load after clearing the data restores 25.
        save.Save();
        Assert.Contains("\"_money\": 25", UnityEngine.PlayerPrefs.GetString("GAME_DATA"));
        save.主資料 = default;
        save.Load();
        Assert.Equal(25, save.主資料.money);
    }

    [Fact]
    public void GunInfoIsAnItemAssetHoldingItsName()
    {
        ItemInfo gun = UnityEngine.ScriptableObject.CreateInstance<GunInfo>();
        gun.ItemName = "M4";
        Assert.Equal("M4", gun.ItemName);
        Assert.Equal("Fps/NewGun", System.Reflection.CustomAttributeExtensions.GetCustomAttribute<UnityEngine.CreateAssetMenuAttribute>(typeof(GunInfo)).menuName);
    }
}
