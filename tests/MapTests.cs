/*
 * Drives the Map scene through the Game and Player helpers and checks both what it shows and what
 * it writes to the save data. The tests cover the cash and fame labels, the shop buttons and their
 * stars, the unlock window's cash and fame checks, going into a shop and back, the debug reset
 * buttons and the touch logger. Each test starts the scene, with its save data edited in the
 * lambda where needed. It then acts through clicks, swipes or frames, reads labels, sprites and
 * Game.Saved, and ends with Game.NoErrors.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
    [Fact]
    public void MapShowsCashFameAndUnlockedShopsWithStars()
    {
        // Only shopLock[1] is set, yet shop 1 is expected to be unlocked, so index 1 belongs to
        // shopBtn2 and the first shop shows as open without a flag.
        Game.Start("Map", d => { d.money = 300; d.totalReputation = 450; d.shopLock[1] = true; d.shopStarNumber[0] = 2; });

        Assert.Equal("300", Game.Text("MapCash"));
        Assert.Equal("450", Game.Text("MapFame"));
        Assert.Equal("shop 1", Game.Sprite("shopBtn1"));
        Assert.Equal("shop 2", Game.Sprite("shopBtn2"));
        Assert.Equal("shop locked", Game.Sprite("shopBtn3"));
        Transform stars = GameObject.Find("Stars1").transform;
        int starsShown = 0;
        // Stars are counted by their active children, so two of them should be on to match
        // shopStarNumber[0] = 2.
        for (int i = 0; i < stars.childCount; i++)
        {
            starsShown += stars.GetChild(i).gameObject.activeSelf ? 1 : 0;
        }
        Assert.Equal(2, starsShown);
        Assert.False(Game.Shown("Stars3"));
        Game.NoErrors();
    }

    [Fact]
    public void UnlockingAShopSpendsCashAndSavesIt()
    {
        Game.Start("Map", d => { d.money = 1500; d.totalReputation = 1000; });

        Player.Click("shopBtn2");
        // The label shows the cash held over the price: 1500 held against 1200 for shop 2.
        Assert.Equal("1500 / 1200", Game.Text("CashRequirement"));
        Assert.Equal("tick", Game.Sprite("CashOk"));
        Assert.Equal("tick", Game.Sprite("FameOk"));
        // An empty string means the click reached an enabled button; a disabled one returns a
        // message instead, as in the next test.
        Assert.Equal("", Player.Click("UnlockBtn"));

        Assert.False(Game.Shown("UnlockWindow"));
        // 1500 - 1200 leaves 300, both on the label and in the saved data.
        Assert.Equal("300", Game.Text("MapCash"));
        Assert.Equal("shop 2", Game.Sprite("shopBtn2"));
        Assert.Equal(300, Game.Saved.money);
        Assert.True(Game.Saved.shopLock[1]);
        Game.NoErrors();
    }

    [Fact]
    public void UnlockWindowRefusesTooLittleCashOrFame()
    {
        Game.Start("Map", d => { d.money = 1500; d.totalReputation = 999; });

        Player.Click("shopBtn2");
        Assert.Equal("tick", Game.Sprite("CashOk"));
        // Fame 999 gives a cross where 1000 gave a tick, so shop 2's fame bar sits at exactly
        // 1000.
        Assert.Equal("cross", Game.Sprite("FameOk"));
        Assert.Equal("UnlockBtn is disabled", Player.Click("UnlockBtn"));

        Player.Click("shopBtn3");
        // Shop 3 costs 5000, so 1500 fails on cash alone.
        Assert.Equal("1500 / 5000", Game.Text("CashRequirement"));
        Assert.Equal("cross", Game.Sprite("CashOk"));
        Assert.Equal("UnlockBtn is disabled", Player.Click("UnlockBtn"));
        Assert.False(Game.Saved.shopLock[2]);
        Game.NoErrors();
    }

    [Fact]
    public void EnteringAShopAndComingBack()
    {
        Game.Start("Map");

        Player.Click("shopBtn1");
        Assert.NotNull(Object.FindObjectOfType<ShopManager>());
        // Force close, then confirm, then the result button leads back to the map.
        Player.Click("ForceClose");
        Player.Click("ForceCloseYes");
        Player.Click("ResultBtn");

        Assert.Null(Object.FindObjectOfType<ShopManager>());
        Assert.NotNull(Object.FindObjectOfType<ShopRegister>());
        // Leaving the shop must put the time scale back to 1.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Game.Saved.totalReputation.ToString(), Game.Text("MapFame"));
        Game.NoErrors();
    }

    [Fact]
    public void DebugButtonsResetTheSaveData()
    {
        Game.Start("Map", d => d.money = 700);

        Player.Click("BtnResetSpecial");
        // The special reset writes 19999 to the first shop's reputation and leaves the money as it
        // was.
        Assert.Equal(19999, Game.Saved.shopReputation[0]);
        Assert.Equal(700, Game.Saved.money);
        Player.Click("BtnResetAuth");
        string prefs = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
        Assert.Contains("\"PlayerHasLogin\":\"No\"", File.ReadAllText(prefs));

        // The full reset zeroes the save data and deletes the prefs file that the auth reset only
        // rewrote.
        Player.Click("BtnResetSaveData");
        Assert.Equal(0, Game.Saved.money);
        Assert.Equal(0, Game.Saved.shopReputation[0]);
        Assert.False(File.Exists(prefs));
        Game.NoErrors();
    }

    [Fact]
    public void ToucherLogsTheLastTouchStart()
    {
        Game.Start("Map");
        StringWriter log = new StringWriter();
        System.IO.TextWriter playerLog = System.Console.Error;
        // Console.Error is captured and put back in finally, so a failing assertion still restores
        // it for later tests.
        System.Console.SetError(log);
        try
        {
            Player.Swipe("up");
            // The swipe is set from outside the loop, so one more frame is run to let the scene
            // read it.
            EngineLoop.Frame();
        }
        finally
        {
            System.Console.SetError(playerLog);
        }
        string[] lines = log.ToString().Trim().Split('\n');
        // (960, 540) is the centre of the 1920 by 1080 screen, printed with two decimals by
        // Vector3.ToString.
        Assert.Equal("(960.00, 540.00, 0.00)", lines[lines.Length - 1].Trim());
        Game.NoErrors();
    }
}
