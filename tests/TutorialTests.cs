/*
 * Plays the Tutorial scene step by step, checking the chef's bubble sprites, dialogue texts and
 * orders after each move until the recipe button appears and opens the recipe register. The
 * helpers pace it: Keys gives each slide half a second, TapToGoOn waits for the covering mask, and
 * PlayUntil keeps sliding until a step is reached.
 */
using System;
using UnityEngine;
using Xunit;

public class TutorialTests
{
    // A tap is taken one second after the mask shows; the mask opens two seconds after the tap.
    static void TapToGoOn()
    {
        EngineLoop.Run(1.1f);
        Player.Tap("Slot-1");
        EngineLoop.Run(2.1f);
    }

    static void Keys(params string[] keys)
    {
        // Half a second per key lets each slide and any spawn finish before the next key.
        foreach (string key in keys)
        {
            Player.Key(key);
            EngineLoop.Run(0.5f);
        }
    }

    static void PlayUntil(Func<bool> done)
    {
        // Cycling up, right, down, left for at most 400 keys ends a step that never comes, and the
        // assertion then fails the test.
        for (int i = 0; !done() && i < 400; i++)
        {
            Keys(new[] { "up", "right", "down", "left" }[i % 4]);
        }
        Assert.True(done());
    }

    [Fact]
    public void TutorialGoesFromTheFirstMergeToTheRecipeButton()
    {
        Game.Start("Tutorial");
        Keys("right");
        Assert.Equal(1.1f, Game.Item("Slot-12").ItemID);
        Assert.True(Game.Shown("CoveringMask"));
        Assert.Equal("instruction02", Game.Sprite("ChefDialogueBubble"));

        TapToGoOn();
        Assert.Equal("instruction03", Game.Sprite("ChefDialogueBubble"));
        Keys("up", "right");
        Assert.Equal(GameManager.instance.GetLanguageText(14), Game.Text("ChefDialogueText"));

        TapToGoOn();
        Assert.Equal("food 1.1", Game.Sprite("ChefOrder1"));
        Assert.Equal("food 1.11", Game.Sprite("ChefOrder3"));
        PlayUntil(() => Game.Text("ChefDialogueText") == GameManager.instance.GetLanguageText(15));

        TapToGoOn();
        Keys("up", "right");
        Assert.Equal(2.1f, Game.Item("Slot-16").ItemID);
        TapToGoOn();
        Keys("up", "right");
        Assert.Equal(GameManager.instance.GetLanguageText(14), Game.Text("ChefDialogueText"));

        TapToGoOn();
        Assert.Equal("food 2.1", Game.Sprite("ChefOrder1"));
        PlayUntil(() => Game.Shown("BtnRecipe"));
        Assert.Equal(GameManager.instance.GetLanguageText(16) + "\n" + GameManager.instance.GetLanguageText(17), Game.Text("ChefDialogueText"));
        Assert.True(Game.Shown("DownArrow"));

        // Clicking the recipe button puts a ShopRegister in the scene.
        Player.Click("BtnRecipe");
        Assert.NotNull(UnityEngine.Object.FindObjectOfType<ShopRegister>());
        Game.NoErrors();
    }
}
