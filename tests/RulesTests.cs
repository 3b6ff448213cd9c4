/*
 * Checks the shop's rules in the Shop1 scene: how items merge on the board, how summed IDs become
 * dishes and tiers, and which dishes each star level orders. It also covers when the star rises,
 * how dislikes and force closing change reputation, and what happens when a guest's order runs
 * out. Tests either place items and act through keys and clicks, or call ShopManager, drawReader
 * and ScoreManager directly. Expected numbers come from the save data set in each lambda.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RulesTests
{
    [Fact]
    public void IdenticalIngredientsStackWhileIdenticalDishesMakeANewDish()
    {
        Game.Start("Shop1");
        EngineLoop.Run(2.1f);
        Game.ClearBoard();
        // Place returns the gem it puts in the slot, with the given ID and stack size.
        gem flour = Game.Place("Slot-5", "0.1", 2);
        Game.Place("Slot-8", "0.1", 3);
        gem dish = Game.Place("Slot-9", "1.3", 2);
        Game.Place("Slot-12", "1.3");
        // After the left key, Slot-8's flour joins Slot-5 as the same gem with 2 + 3 = 5, while
        // the two 1.3 dishes give a new gem stacked 2 + 1 = 3.
        Player.Key("left");
        EngineLoop.Run(0.5f);

        Assert.Same(flour, Game.Item("Slot-5"));
        Assert.Equal(5, flour.StackNumber);
        Assert.Equal(1, GameObject.Find("Slot-5").transform.childCount);
        Assert.NotSame(dish, Game.Item("Slot-9"));
        Assert.Equal(1.3f, Game.Item("Slot-9").ItemID);
        Assert.Equal(3, Game.Item("Slot-9").StackNumber);
        Assert.Equal(1, GameObject.Find("Slot-9").transform.childCount);
        Game.NoErrors();
    }

    [Fact]
    public void SummedIdsRoundToTheirDishAndTiersFollowTheIdLength()
    {
        Game.Start("Shop1");
        Game.ClearBoard();
        drawReader dR = Object.FindObjectOfType<drawReader>();
        // 1.1100001 stands for a float sum that falls just off 1.11; it must still resolve to the
        // 1.11 dish.
        dR.TransformNewTier(1.1100001f, 4, GameObject.Find("Slot-1"));

        Assert.Equal(1.11f, Game.Item("Slot-1").ItemID);
        Assert.Equal(4, Game.Item("Slot-1").StackNumber);
        // An ID that matches no dish makes nothing and leaves the last dish where it is.
        dR.TransformNewTier(3.3f, 2, GameObject.Find("Slot-2"));
        Assert.Null(Game.Item("Slot-2"));
        Assert.Equal(4, Game.Item("Slot-1").StackNumber);
        // Tiers follow the digits after the point: 2.3 has one and is tier 1, 2.42 has two and is
        // tier 2; 1 is expected to give 2 as well.
        Assert.Equal(1, dR.FindTierLevel(2.3f));
        Assert.Equal(2, dR.FindTierLevel(2.42f));
        Assert.Equal(2, dR.FindTierLevel(1f));
        Game.NoErrors();
    }

    [Fact]
    public void EachStarLevelOrdersItsOwnDishes()
    {
        // These are indexed by star level, so stars 3 to 5 share 7 ingredients and 18 orders.
        int[] ingredients = { 4, 5, 6, 7, 7, 7 };
        int[] orders = { 4, 8, 12, 18, 18, 18 };
        for (int star = 0; star <= 5; star++)
        {
            Game.Start("Shop1", d => d.shopStarNumber[0] = star);
            ShopManager shop = Object.FindObjectOfType<ShopManager>();
            // Invariant culture keeps '.' as the separator, so id[0] is the food family and id[2]
            // the first digit after the point on any machine.
            List<string> ids = shop.CurrentIdOfOrder.Select(id => id.ToString(System.Globalization.CultureInfo.InvariantCulture)).ToList();
            List<string> zero = shop.CurrentTierOfZero.Select(g => g.name).ToList();

            Assert.Equal(ingredients[star], zero.Count);
            Assert.Equal(orders[star], ids.Count);
            // Each order's image is named "food " plus its ID, in the same order as the IDs.
            Assert.Equal(ids.Select(id => "food " + id), shop.CurrentImagesOfFood.Select(s => s.name));
            if (star == 0)
            {
                // At star 0 every order comes from one family, and the third ingredient in tier
                // zero is that family's food.
                Assert.Single(ids.Select(id => id[0]).Distinct());
                Assert.Equal("Food " + ids[0][0], zero[2]);
            }
            if (star == 2)
            {
                Assert.Equal(new[] { "1.1", "1.2", "2.1", "2.2", "1.11", "1.21", "2.11", "2.21", "1.12", "1.22", "2.12", "2.22" }, ids);
            }
            if (star >= 3)
            {
                // From star 3 on, exactly one digit from 1 to 4 is missing after the point, and
                // its ingredient must not be offered.
                char left = "1234".Single(b => !ids.Any(id => id[2] == b));
                Assert.DoesNotContain("Food 0." + left, zero);
            }
        }
        Game.NoErrors();
    }

    [Fact]
    public void StarGoesUpWhenReputationReachesTheThreshold()
    {
        // Force closing with all five guests left keeps 75 - 37 = 38 of today's reputation.
        foreach (int reputation in new[] { 9961, 9962 })
        {
            Game.Start("Shop1", d => d.shopReputation[0] = reputation);
            Player.Click("ForceClose");
            Player.Click("ForceCloseYes");

            Assert.Equal(reputation + 38, Game.Saved.shopReputation[0]);
            // 9961 + 38 = 9999 stays at star 0, while 9962 + 38 = 10000 reaches the first
            // threshold and gives star 1.
            Assert.Equal(reputation == 9962 ? 1 : 0, Game.Saved.shopStarNumber[0]);
        }
        // After the second run the shop holds 10000 of the 20000 needed for the next star.
        Assert.Equal("10000 / 20000", Game.Text("RepCounter"));

        // Star 5 is the top level: the threshold keeps it there.
        Game.Start("Shop1", d => { d.shopStarNumber[0] = 5; d.shopReputation[0] = 320000; });
        Player.Click("ForceClose");
        Player.Click("ForceCloseYes");
        Assert.Equal(5, Game.Saved.shopStarNumber[0]);
        Assert.Equal("stars 5", Game.Sprite("RestaurantStars"));
        Assert.Equal("320000 / 320000", Game.Text("RepCounter"));
        Game.NoErrors();
    }

    [Fact]
    public void DislikesAndForceCloseNeverTakeReputationBelowZero()
    {
        // Each DislikeProgressing(2) costs 60, so three calls show -180; 75 - 180 would be -105,
        // but TodayRep stops at 0.
        Game.Start("Shop1", d => { d.shopStarNumber[0] = 5; d.shopReputation[0] = 200000; });
        ScoreManager score = Object.FindObjectOfType<ScoreManager>();
        for (int i = 0; i < 3; i++)
        {
            score.DislikeProgressing(2);
        }
        Assert.Equal(0, score.TodayRep);
        Assert.Equal("-180", Game.Text("RepMod"));

        Player.Click("ForceClose");
        Player.Click("ForceCloseYes");
        Assert.Equal(0, score.TodayRep);
        // With nothing earned today, the saved reputation stays at 200000.
        Assert.Equal(200000, Game.Saved.shopReputation[0]);
        Assert.Equal(25, score.DislikeCount);
        Game.NoErrors();
    }

    [Fact]
    public void OrderRunningOutCountsADislikeAndFreesTheSeat()
    {
        Game.Start("Shop1");
        // 3.2 seconds lets the first guest place an order before it is read.
        EngineLoop.Run(3.2f);
        string order = Game.Order(1);
        ScoreManager score = Object.FindObjectOfType<ScoreManager>();

        EngineLoop.Run(30f);
        Assert.Equal(1, score.DislikeCount);
        // A dislike costs the order's tier times 10 times 0.5, truncated: a tier-2 order takes 10,
        // leaving 65.
        Assert.Equal(75 - (int)(Game.Tier(order) * 10 * 0.5f), score.TodayRep);
        Assert.EndsWith("angry", Game.Sprite("GuestFace1"));
        Assert.Null(Game.Order(1));
        Assert.False(GameObject.Find("WaitBar1").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("orderDeny", GameObject.Find("FoodName1").tag);

        // The seat refuses orders for about 2 seconds, then a new order arrives 1.5 seconds later.
        EngineLoop.Run(2f);
        Assert.Equal("orderAccept", GameObject.Find("FoodName1").tag);
        EngineLoop.Run(1.5f);
        Assert.NotNull(Game.Order(1));
        Game.NoErrors();
    }
}
