/*
 * Drives the Shop1 and Map scenes through the Game, Player and EngineLoop helpers, checking
 * merges, orders, takeaway, day end, force close, game over, restart, ads and panels. Tests
 * usually wait 2.1 s or more for the opening board to go. They then place items by ID into
 * numbered slots and send keys, taps or clicks. EngineLoop.Run advances time so timers and spawns
 * finish, and Time.timeScale shows whether a panel paused play.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    [Fact]
    public void BoardSlidesMergesAPairIntoADishAndSpawns()
    {
        Game.Start("Shop1");
        Assert.True(Game.Shown("OpenBoard"));
        Assert.Equal(5, Game.Count());
        EngineLoop.Run(2.1f);
        Assert.False(Game.Shown("OpenBoard"));

        // Slot-5 and Slot-8 are the ends of one row on the cleared board, so a left move slides
        // 0.2 into 1 and leaves the dish 1.2 in Slot-5.
        Game.ClearBoard();
        Game.Place("Slot-5", "1");
        Game.Place("Slot-8", "0.2");
        Player.Key("left");
        EngineLoop.Run(0.5f);

        gem dish = Game.Item("Slot-5");
        Assert.Equal(1.2f, dish.ItemID);
        Assert.Equal(2, dish.StackNumber);
        Assert.Equal(1, GameObject.Find("Slot-5").transform.childCount);
        // Two placed items became one dish, so a count of two means exactly one item spawned after
        // the move.
        Assert.Equal(2, Game.Count());

        Player.Swipe("up");
        EngineLoop.Run(0.5f);
        // Slot-5 is row 1, so this only checks the dish did not end in row 0; the count of three
        // shows another spawn.
        Assert.True(dish.transform.parent.GetComponent<slots>().rid > 0);
        Assert.Equal(3, Game.Count());
        Game.NoErrors();
    }

    [Fact]
    public void MatchingDishGoesToItsGuestForIncomeAndReputation()
    {
        Game.Start("Shop1");
        EngineLoop.Run(2.1f);
        Game.ClearBoard();
        List<gem> made = new List<gem>();
        // Each current order ID goes along row 3 from Slot-13, so the sellable marks can be
        // checked once guest 1 orders.
        foreach (float id in Object.FindObjectOfType<ShopManager>().CurrentIdOfOrder)
        {
            made.Add(Game.Place("Slot-" + (13 + made.Count), id.ToString(System.Globalization.CultureInfo.InvariantCulture)));
        }
        EngineLoop.Run(1.1f);
        string order = Game.Order(1);
        Assert.EndsWith("waiting", Game.Sprite("GuestFace1"));
        Assert.True(Game.Shown("WaitBar1"));
        // A dish already made for the order gets its sellable mark.
        Assert.Equal(made.Select(g => g.ItemID.ToString(System.Globalization.CultureInfo.InvariantCulture) == order), made.Select(g => g.transform.GetChild(0).gameObject.activeSelf));

        // The order is split into two parts that merge back on a left move: 1.1 becomes 1 and 0.1,
        // and 1.11 becomes 1.1 and 0.01.
        Game.Place("Slot-5", order.Length == 3 ? order.Substring(0, 1) : order.Substring(0, 3));
        Game.Place("Slot-8", order.Length == 3 ? "0." + order[2] : "0.0" + order[3]);
        Player.Key("left");
        EngineLoop.Run(0.4f);

        ScoreManager score = Object.FindObjectOfType<ScoreManager>();
        int tier = Game.Tier(order);
        // Income is 10 per tier for each of the two merged items, so tier 2 gives 40.
        Assert.Equal(tier * 10 * 2, score.TodayIncome);
        Assert.Equal(1, score.LikeCount);
        // Tier 1 gives 75 + 10 + 10 = 95.
        Assert.Equal(75 + 10 + tier * 10, score.TodayRep);
        Assert.EndsWith("happy", Game.Sprite("GuestFace1"));
        Assert.Null(Game.Order(1));
        Assert.True(Game.Shown(tier == 1 ? "SilverCoin(Clone)" : "GoldCoin(Clone)"));
        Assert.True(Game.Shown("DeliveryTray(Clone)"));

        // Two seconds later the tray and coins are gone and the labels show the income and one of
        // five guests.
        EngineLoop.Run(2f);
        Assert.False(Game.Shown("DeliveryTray(Clone)"));
        Assert.False(Game.Shown("SilverCoin(Clone)") || Game.Shown("GoldCoin(Clone)"));
        Assert.Equal("$" + score.TodayIncome, Game.Text("StageIncomeUI"));
        Assert.Equal("1 / 5", Game.Text("GuestCountUI"));
        Game.NoErrors();
    }

    [Fact]
    public void TapServesAnOrderAndDoubleTapSendsADishToTakeaway()
    {
        Game.Start("Shop1", d => d.shopStarNumber[0] = 2);
        ScoreManager score = Object.FindObjectOfType<ScoreManager>();
        string order = Game.ServeAnOrder(3);
        // At two stars the factor is 12 rather than 10, so tier 1 gives 1 × 12 × 3 = 36.
        Assert.Equal(Game.Tier(order) * 12 * 3, score.TodayIncome);
        Assert.Equal(1, score.LikeCount);
        Assert.Equal("haveNoGem", GameObject.Find("Slot-6").tag);

        // 1.3 is never ordered at two stars. A timer modifier of 0.1 scales the 20-30 s wait to 2-3 s.
        Object.FindObjectOfType<TakeawayManager>().TimerModifier = 0.1f;
        Game.Place("Slot-7", "1.3", 2);
        // Two taps on one slot send its dish to the takeaway box instead of serving it.
        Player.Tap("Slot-7");
        Player.Tap("Slot-7");
        EngineLoop.Run(1f);
        Transform box = GameObject.Find("TakeawayBox1").transform;
        Assert.Equal(1, box.childCount);
        Assert.Equal("haveNoGem", GameObject.Find("Slot-7").tag);

        int before = score.TodayIncome;
        EngineLoop.Run(3f);
        // After the scaled wait the takeaway pays 12 × 2 = 24 and empties the box.
        Assert.Equal(before + 12 * 2, score.TodayIncome);
        Assert.Equal(0, box.childCount);
        Game.NoErrors();
    }

    [Fact]
    public void LastVisitorEndsTheDayAndSavesTheResults()
    {
        Game.Start("Shop1", d => { d.shopReputation[0] = 9990; d.shopReputation[2] = 500; d.money = 100; });
        ScoreManager score = Object.FindObjectOfType<ScoreManager>();
        for (int i = 0; i < 5; i++)
        {
            // Five served orders reach the last visitor, which ends the day and saves the results.
            Game.ServeAnOrder();
        }

        InitialGameData saved = Game.Saved;
        // One star is still saved even though reputation starts at 9990 and gains the day's total.
        Assert.Equal(1, saved.shopStarNumber[0]);
        Assert.Equal(9990 + score.TodayRep, saved.shopReputation[0]);
        Assert.Equal(100 + score.TodayIncome, saved.money);
        Assert.Equal(saved.shopReputation[0] + 500, saved.totalReputation);
        Assert.Equal("The shop is closed for today!", Game.Text("OpenBoardText"));

        // The result popup then shows, with play paused, the saved reputation over 20000, the
        // money and five likes.
        EngineLoop.Run(2.5f);
        Assert.True(GameObject.Find("PopUpBox").GetComponent<Canvas>().enabled);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("stars 1", Game.Sprite("RestaurantStars"));
        Assert.Equal(saved.shopReputation[0] + " / 20000", Game.Text("RepCounter"));
        Assert.Equal("$" + saved.money, Game.Text("CashCounter"));
        Assert.Equal("5", Game.Text("LikeNumber"));
        Game.NoErrors();
    }

    [Fact]
    public void ForceClosePausesAndConfirmHalvesTheIncome()
    {
        Game.Start("Shop1");
        ScoreManager score = Object.FindObjectOfType<ScoreManager>();
        string order = Game.ServeAnOrder(3);
        int income = Game.Tier(order) * 10 * 3;

        // One of five guests was served, so four are left; play pauses and the recipe button is
        // disabled until the player answers no.
        Player.Click("ForceClose");
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal("x 4", Game.Text("GuestsLeft"));
        Assert.False(GameObject.Find("BtnRecipe").GetComponent<Button>().interactable);
        Player.Click("ForceCloseNo");
        Assert.Equal(1f, Time.timeScale);
        Assert.True(GameObject.Find("OptionButton").GetComponent<Button>().interactable);
        Assert.False(Game.Shown("ForceCloseBox"));

        Player.Click("ForceClose");
        // Confirming halves the income with integer division and saves it as the money. It also
        // counts the four unserved guests as dislikes and opens the result popup; tier 1 gives 30
        // halved to 15.
        Player.Click("ForceCloseYes");
        Assert.Equal(income / 2, score.TodayIncome);
        Assert.Equal(income / 2, Game.Saved.money);
        Assert.Equal(4, score.DislikeCount);
        Assert.True(GameObject.Find("PopUpBox").GetComponent<Canvas>().enabled);
        Game.NoErrors();
    }

    // Columns 0 to 2 alternate 1.11 and 1.21, column 3 alternates 2.11 and 2.21: nothing merges,
    // and only column 3 can move up, into the empty Slot-16.
    // With a pair, Slot-13 and Slot-14 both hold 1.31 instead, which still merge side by side.
    static void FillAllButTheTopRight(bool withPair)
    {
        Game.ClearBoard();
        for (int n = 1; n <= 15; n++)
        {
            // Slot n is column (n - 1) % 4 and row (n - 1) / 4, so Slot-16 ends row 3.
            int cid = (n - 1) % 4, rid = (n - 1) / 4;
            // Slot-1 gets 1.11, Slot-2 gets 1.21 and Slot-4 gets 2.21.
            Game.Place("Slot-" + n, withPair && n >= 13 && n <= 14 ? "1.31" : (cid == 3 ? "2." : "1.") + ((cid + rid) % 2 + 1) + "1");
        }
        // Moving up shifts column 3 into Slot-16 and frees Slot-4, and one spawn refills it,
        // making 16 items.
        Player.Key("up");
        EngineLoop.Run(1f);
        Assert.Equal(16, Game.Count());
    }

    [Fact]
    public void JammedBoardShowsGameOverAndItsButtonEndsTheDay()
    {
        Game.Start("Shop1");
        EngineLoop.Run(2.1f);
        FillAllButTheTopRight(false);
        Assert.True(Game.Shown("GameOverBox"));
        Assert.Equal(0f, Time.timeScale);
        Player.Click("GameOverBtn");
        Assert.True(GameObject.Find("PopUpBox").GetComponent<Canvas>().enabled);
        Game.NoErrors();
    }

    [Fact]
    public void FullBoardWithAMergeLeftGoesOn()
    {
        Game.Start("Shop1");
        EngineLoop.Run(2.1f);
        FillAllButTheTopRight(true);
        // The 1.31 pair can still merge, so the full board is not game over.
        Assert.False(Game.Shown("GameOverBox"));
        Assert.Equal(1f, Time.timeScale);
        Game.NoErrors();
    }

    [Fact]
    public void RestartButtonResetsTheBoardOrdersAndScore()
    {
        Game.Start("Shop1");
        ScoreManager score = Object.FindObjectOfType<ScoreManager>();
        Game.ServeAnOrder();
        // Restart clears income, likes and all three orders, and after 2.5 s the board again holds
        // five items.
        Player.Click("RestartBtn");

        Assert.Equal(0, score.TodayIncome);
        Assert.Equal(0, score.LikeCount);
        Assert.Null(Game.Order(1) ?? Game.Order(2) ?? Game.Order(3));
        EngineLoop.Run(2.5f);
        Assert.Equal(5, Game.Count());
        Game.NoErrors();
    }

    [Fact]
    public void ThirdShopLoadOffersAnAdThatDoublesTheTakeawayPrice()
    {
        Game.Start("Map");
        // The first two loads show no ad; each is ended through force close and the result button.
        for (int i = 0; i < 2; i++)
        {
            Player.Click("shopBtn1");
            Assert.False(Game.Shown("AdsPopup"));
            Player.Click("ForceClose");
            Player.Click("ForceCloseYes");
            Player.Click("ResultBtn");
        }
        Player.Click("shopBtn1");
        Assert.True(Game.Shown("AdsPopup"));
        Assert.Equal(0f, Time.timeScale);

        Player.Click("WatchAdsBtn");
        Assert.False(Game.Shown("AdsPopup"));
        Assert.Equal(1f, Time.timeScale);
        // The ad sets the unit price to 20, twice the 10 seen at one star, and resets the counter.
        Assert.Equal(20, Object.FindObjectOfType<ShopManager>().UnitPrice);
        Assert.Equal(0, GameManager.instance.adsCounter);
        Game.NoErrors();
    }

    [Fact]
    public void RecipePanelFreezesOrdersAndOptionPanelShowsTheMask()
    {
        Game.Start("Shop1");
        EngineLoop.Run(2.5f);
        Player.Click("BtnRecipe");
        Assert.True(Game.Shown("RecipePanel"));
        Assert.False(GameObject.Find("ForceClose").GetComponent<Button>().interactable);
        // With the recipe panel open no order appears at guest 1 for five seconds; one second
        // after closing, one does.
        EngineLoop.Run(5f);
        Assert.Null(Game.Order(1));
        Player.Click("BtnRecipe");
        Assert.False(Game.Shown("RecipePanel"));
        EngineLoop.Run(1f);
        Assert.NotNull(Game.Order(1));

        Player.Click("OptionButton");
        Assert.True(Game.Shown("FieldMask"));
        Assert.Equal("option cross", Game.Sprite("OptionButton"));
        Player.Click("OptionButton");
        Assert.False(Game.Shown("FieldMask"));
        Assert.False(Game.Shown("LangPanel"));
        // Closing options leaves PlayerPrefs.json in the persistent data path.
        Assert.True(System.IO.File.Exists(System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));
        Game.NoErrors();
    }
}
