// The engine's part of loading a scene: each scene's objects and prefabs, made in code as a Unity
// scene would hold them, with their fields filled and their buttons wired.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each builder runs when SceneManager builds its scene by name. EngineLoop.Frame does this at the
/// end of a frame, after destroying the old scene's root objects.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        SceneManager.Register("Map", Map);
        for (int i = 0; i < 3; i++)
        {
            // The loop copies its index on each pass because lambdas capture the variable, and the
            // loop's own i would read 3 in all of them by the time a shop loads. Shop1 builds with
            // index 0.
            int shop = i;
            SceneManager.Register("Shop" + (shop + 1), () => Shop(shop));
        }
        SceneManager.Register("Tutorial", Tutorial);
    }

    static void Map()
    {
        Common();
        LoadSceneManager sm = Make("LoadSceneManager").AddComponent<LoadSceneManager>();
        Text cash = Label("MapCash", null, "");
        Text fame = Label("MapFame", null, "");

        // UnlockWindow and its requirement rows are filled first and then switched off by
        // window.SetActive(false) below, so Show and Click ignore them until something activates
        // the window. UnlockCloseBtn only hides the window again.
        GameObject window = Make("UnlockWindow", null, 0f, 0f, "unlock window");
        Text cashReq = Label("CashRequirement", window.transform, "");
        Image cashOk = Make("CashOk", window.transform, 0f, 0f, "").GetComponent<Image>();
        Text fameReq = Label("FameRequirement", window.transform, "");
        Image fameOk = Make("FameOk", window.transform, 0f, 0f, "").GetComponent<Image>();
        Button unlock = AddButton("UnlockBtn", window.transform, null);
        AddButton("UnlockCloseBtn", window.transform, () => window.SetActive(false));
        window.SetActive(false);

        ShopRegister register = Make("ShopRegister").AddComponent<ShopRegister>();
        // Set fills private fields by name, while public fields such as sm, cashOk and fameOk are
        // assigned directly below.
        Set(register, "mapCashText", cash);
        Set(register, "mapFameText", fame);
        Set(register, "UnlockShowWindow", window);
        Set(register, "UnlockShopBtn", unlock);
        Set(register, "cashThresholdText", cashReq);
        Set(register, "fameThresholdText", fameReq);
        register.sm = sm;
        register.cashOk = cashOk;
        register.fameOk = fameOk;
        register.tick = new Sprite("tick");
        register.cross = new Sprite("cross");
        // UnlockBtn is made with no listener and wired here, once the ShopRegister it calls
        // exists.
        unlock.onClick.AddListener(register.UnlockingNewShop);

        // Indexed by shop: shop 1 needs nothing, shop 2 needs 1200 cash and 1000 fame, and shop 3
        // needs 5000 cash and 20000 fame. The fame value goes into the field named
        // unlockReputationRequirement.
        int[] cashRequirement = { 0, 1200, 5000 };
        int[] fameRequirement = { 0, 1000, 20000 };
        for (int i = 0; i < 3; i++)
        {
            // Icons sit at x = -5, 0 and 5 and show the locked sprite. The unlocked and glow
            // sprites wait in shopButton's fields.
            GameObject shop = Make("shopBtn" + (i + 1), null, -5f + 5f * i, 1f, "shop locked");
            shop.AddComponent<ShopMapIcon>();
            shopButton button = shop.AddComponent<shopButton>();
            Set(button, "shopUnlocked", new Sprite("shop " + (i + 1)));
            Set(button, "shopGlow", new Sprite("shop " + (i + 1) + " glow"));
            Set(button, "loadSceneName", "Shop" + (i + 1));
            Set(button, "unlockCashRequirement", cashRequirement[i]);
            Set(button, "unlockReputationRequirement", fameRequirement[i]);
            // The icon itself is the button, so clicking shopBtnN calls PressedSwap on its own
            // shopButton.
            AddButton(shop, button.PressedSwap);
            GameObject stars = Make("Stars" + (i + 1), shop.transform);
            // Five inactive stars sit under an inactive Stars holder, so none shows until both are
            // switched on.
            for (int s = 0; s < 5; s++)
            {
                Make("Star", stars.transform, 0f, 0f, "star").SetActive(false);
            }
            stars.SetActive(false);
        }
        // Player.Show skips a disabled Text, so the loading alert stays off the screen until it is
        // enabled.
        Label("textLoadingAlert", null, "Loading...").enabled = false;

        // The reset buttons are children of DebugPanel, which holds the ResetTest they call.
        ResetTest reset = Make("DebugPanel").AddComponent<ResetTest>();
        AddButton("BtnResetSaveData", reset.transform, reset.ResetSaveData);
        AddButton("BtnResetSpecial", reset.transform, reset.ResetSpecial);
        AddButton("BtnResetAuth", reset.transform, reset.ResetAuth);
        Make("Toucher").AddComponent<Toucher>();
    }

    static void Shop(int shopIndex)
    {
        Common();
        // ShopManager comes first: the other managers read it in their Start.
        ShopManager shopM = Make("ShopManager").AddComponent<ShopManager>();
        ScoreManager scoreM = Make("ScoreManager").AddComponent<ScoreManager>();
        Make("OrderManager").AddComponent<OrderManager>();
        GameObject reader = Make("drawReader");
        reader.AddComponent<AudioSource>();
        drawReader dR = reader.AddComponent<drawReader>();
        ClickManager click = Make("ClickManager").AddComponent<ClickManager>();
        Make("adsAgent").AddComponent<adsAgent>();
        LoadSceneManager sm = Make("LoadSceneManager").AddComponent<LoadSceneManager>();
        Slots();

        Transform prefabs = Prefabs();
        shopM.tierOfZero = new List<GameObject>();
        foreach (string id in new[] { "0.1", "0.2", "0.3", "0.4", "1", "2", "0.01", "0.02" })
        {
            shopM.tierOfZero.Add(Item<gem>(prefabs, id));
        }
        shopM.tierOfOne = new List<GameObject>();
        shopM.tierOfTwo = new List<GameObject>();
        shopM.imagesOfFood = new List<Sprite>();
        shopM.idOfOrder = new List<float>();
        // Builds 24 dishes with ids of the form a.b plus a suffix. c = 0 gives 1.1 to 2.4 for
        // tierOfOne (8), and c = 1 and c = 2 give 1.11 to 2.41 and 1.12 to 2.42 for tierOfTwo
        // (16). imagesOfFood and idOfOrder grow in the same order, so index k in one matches index
        // k in the other.
        for (int c = 0; c <= 2; c++)
        {
            for (int a = 1; a <= 2; a++)
            {
                for (int b = 1; b <= 4; b++)
                {
                    GameObject dish = Item<gem>(prefabs, a + "." + b + (c == 0 ? "" : c.ToString()));
                    (c == 0 ? shopM.tierOfOne : shopM.tierOfTwo).Add(dish);
                    shopM.imagesOfFood.Add(dish.GetComponent<SpriteRenderer>().sprite);
                    shopM.idOfOrder.Add(dish.GetComponent<gem>().ItemID);
                }
            }
        }
        shopM.starsPicture = new Sprite[6];
        for (int i = 0; i < 6; i++)
        {
            shopM.starsPicture[i] = new Sprite("stars " + i);
        }
        // shopNumber is the zero-based index, so Shop2 stores 1. TakeawayManager below gets the
        // same index.
        Set(shopM, "shopNumber", shopIndex);
        Set(shopM, "unitPrice", 10);

        dR.transParticle = Particle(prefabs, "MergeParticle");
        dR.deliveryTray = Tray(prefabs);
        // ClickManager gets the very tray object that drawReader holds, not a second copy.
        click.deliveryTray = dR.deliveryTray;
        dR.goldCoin = Coin(prefabs, "GoldCoin");
        dR.silverCoin = Coin(prefabs, "SilverCoin");

        // Takeaway boxes stack at x = 6.5 with y = 1.5, 0 and -1.5. Each starts with its sprite
        // renderer disabled, and all three share one finish particle prefab.
        TakeawayManager takeaway = Make("TakeawayManager", null, 6.5f, 0f).AddComponent<TakeawayManager>();
        Set(takeaway, "shopNumber", shopIndex);
        GameObject finish = Particle(prefabs, "TakeawayParticle");
        GameObject[] boxes = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            boxes[i] = Make("TakeawayBox" + (i + 1), takeaway.transform, 6.5f, 1.5f - 1.5f * i);
            boxes[i].AddComponent<SpriteRenderer>().sprite = new Sprite("takeaway box");
            boxes[i].GetComponent<SpriteRenderer>().enabled = false;
            boxes[i].AddComponent<takeAwayBox>().finishParticle = finish;
        }
        takeaway.taBox1 = boxes[0];
        takeaway.taBox2 = boxes[1];
        takeaway.taBox3 = boxes[2];

        PortraitHolder portraits = Make("Guests").AddComponent<PortraitHolder>();
        // faces[g] holds one guest's four moods in the order angry, unhappy, happy, waiting, so
        // charC[2] is the sprite "guest C happy". Guests map to the char fields in the order of
        // the guests array.
        Sprite[][] faces = new Sprite[8][];
        string[] guests = { "C", "F", "J", "K", "M", "T", "S", "P" };
        for (int g = 0; g < 8; g++)
        {
            faces[g] = new Sprite[4];
            string[] moods = { "angry", "unhappy", "happy", "waiting" };
            for (int m = 0; m < 4; m++)
            {
                faces[g][m] = new Sprite("guest " + guests[g] + " " + moods[m]);
            }
        }
        portraits.charC = faces[0];
        portraits.charF = faces[1];
        portraits.charJ = faces[2];
        portraits.charK = faces[3];
        portraits.charM = faces[4];
        portraits.charT = faces[5];
        portraits.charS = faces[6];
        portraits.charP = faces[7];
        // Guest slot i (1 to 3) is centred at x = -4 + 3.5 * (i - 1), giving -4, -0.5 and 3. The
        // dish name sits 1 further right and the wait bar 0.7 lower. Bubble, face and bars use
        // hidden renderers, and the face gets no sprite here.
        dR.guestSeats = new GameObject[3];
        for (int i = 1; i <= 3; i++)
        {
            GameObject bubble = Make("OrderBubble" + i, portraits.transform, -4f + 3.5f * (i - 1), 3.5f);
            Hidden(bubble, "order bubble");
            GameObject seat = Make("Guest" + i, bubble.transform, -4f + 3.5f * (i - 1), 3.5f);
            // dR.guestSeats is zero-based while the object names count from 1, so Guest1 is
            // guestSeats[0].
            dR.guestSeats[i - 1] = seat;
            GameObject face = Make("GuestFace" + i, seat.transform, -4f + 3.5f * (i - 1), 3.5f);
            Hidden(face, null);
            face.AddComponent<Animator>();
            GameObject order = Make("FoodName" + i, bubble.transform, -3f + 3.5f * (i - 1), 3.5f);
            order.AddComponent<SpriteRenderer>();
            // Only the dish-name objects carry the orderAccept tag.
            order.tag = "orderAccept";
            GameObject waitBase = Make("WaitBarBase" + i, bubble.transform, -4f + 3.5f * (i - 1), 2.8f);
            Hidden(waitBase, "wait bar base");
            waitBase.AddComponent<waitOrderTimer>();
            Hidden(Make("WaitBar" + i, waitBase.transform, -4f + 3.5f * (i - 1), 2.8f), "wait bar");
        }

        Make("RepSlider").AddComponent<Slider>();
        Label("RepMod", null, "");
        Label("StageIncomeUI", null, "$0").gameObject.AddComponent<Animator>();
        Label("GuestCountUI", null, "");
        Make("GuestIndicator").AddComponent<Slider>();

        GameObject results = Make("PopUpBox");
        // PopUpBox is hidden by a disabled Canvas rather than SetActive, so its children stay
        // active while Player.Show and Player.Click both treat it as off screen.
        results.AddComponent<Canvas>().enabled = false;
        Make("RestaurantStars", results.transform, 0f, 0f, "");
        Label("RepCounter", results.transform, "");
        Label("CashCounter", results.transform, "");
        Label("LikeNumber", results.transform, "");
        Label("DislikeNumber", results.transform, "");
        GameObject bar = Make("ShopRepBarCurrent", results.transform);
        bar.AddComponent<RectTransform>();
        bar.AddComponent<Image>().sprite = new Sprite("reputation bar");
        // ResultBtn leaves the shop for the map through this scene's LoadSceneManager.
        AddButton("ResultBtn", results.transform, () => sm.LoadMapScene("Map"));

        GameObject openBoard = Make("OpenBoard", null, 0f, 0f, "opening board");
        Label("OpenBoardText", openBoard.transform, "Open for business!");
        // openBoard is the Image that Make gave the board from its "opening board" sprite.
        shopM.openBoard = openBoard.GetComponent<Image>();

        GameObject recipePanel = Make("RecipePanel", null, 0f, 0f, "recipes");
        recipePanel.SetActive(false);
        GameObject recipeButton = Make("BtnRecipe", null, 0f, 0f, "recipe open");
        RecipeSwitch recipe = recipeButton.AddComponent<RecipeSwitch>();
        recipe.panel = recipePanel;
        // receipeOpenIcon reuses the sprite of the Image the button was made with.
        recipe.receipeOpenIcon = recipeButton.GetComponent<Image>().sprite;
        recipe.receipeCloseIcon = new Sprite("recipe close");
        AddButton(recipeButton, recipe.RecipeToggle);

        GameObject optionPanel = Make("OptionPanel");
        Make("LangPanel", optionPanel.transform, 0f, 0f, "languages");
        AddButton("RestartBtn", optionPanel.transform, dR.Reset);
        // The field mask starts inactive. btnOption holds it along with the option panel's
        // Animator and the gear and cross sprites.
        GameObject fieldMask = Make("FieldMask", null, 0f, 0f, "field mask");
        fieldMask.SetActive(false);
        fieldMask.AddComponent<Animator>();
        fieldMask.AddComponent<fieldMaskOn>();
        GameObject optionButton = Make("OptionButton", null, 0f, 0f, "option gear");
        btnOption option = optionButton.AddComponent<btnOption>();
        option.optionPanelAnim = optionPanel.AddComponent<Animator>();
        option.fieldMask = fieldMask;
        option.optionOpenGear = optionButton.GetComponent<Image>().sprite;
        option.optionCloseCross = new Sprite("option cross");
        AddButton(optionButton, option.ToggleOptionPanel);

        AddButton("ForceClose", null, shopM.ForceClosePause);
        GameObject confirm = Make("ForceCloseBox", null, 0f, 0f, "force close box");
        Label("ForceCloseQuestion", confirm.transform, "Close the shop for today?");
        Label("GuestsLeft", confirm.transform, "");
        // Yes hides the box before ForceCloseConfirmed runs, and No goes back through
        // ShopManager.ForceCloseResume. The box is built active, filled, then switched off and
        // handed to shopM.
        AddButton("ForceCloseYes", confirm.transform, () => { confirm.SetActive(false); scoreM.ForceCloseConfirmed(); });
        AddButton("ForceCloseNo", confirm.transform, shopM.ForceCloseResume);
        confirm.SetActive(false);
        shopM.forceCloseConfirmBox = confirm;

        GameObject ads = Make("AdsPopup", null, 0f, 0f, "ads popup");
        Label("AdsQuestion", ads.transform, "Watch an ad to double the takeaway price?");
        AddButton("WatchAdsBtn", ads.transform, shopM.WatchAds);
        AddButton("NoAdsBtn", ads.transform, shopM.WatchNoAds);
        ads.SetActive(false);
        // adsPopupBox is private, so Set fills it. The popup starts inactive.
        Set(shopM, "adsPopupBox", ads);

        GameObject gameOver = Make("GameOverBox", null, 0f, 0f, "game over box");
        Label("GameOverText", gameOver.transform, "No move left!");
        // Game over ends the day the same way as a confirmed force close.
        AddButton("GameOverBtn", gameOver.transform, () => { gameOver.SetActive(false); scoreM.ForceCloseConfirmed(); });
        gameOver.SetActive(false);
        dR.gameOverConfirmBox = gameOver;
    }

    /// <summary>
    /// Builds a reduced board: four ingredients, dishes 1.1 and 2.1 as tier one and 1.11 and 2.11
    /// as tier two, all as tutorialGems, with a tutorialFlow in place of the shop's managers.
    /// </summary>
    static void Tutorial()
    {
        Common();
        LoadSceneManager sm = Make("LoadSceneManager").AddComponent<LoadSceneManager>();
        Transform prefabs = Prefabs();
        TutorialManager tutorM = Make("TutorialManager").AddComponent<TutorialManager>();
        tutorM.tierOfZero = new List<GameObject>();
        foreach (string id in new[] { "0.1", "1", "2", "0.01" })
        {
            tutorM.tierOfZero.Add(Item<tutorialGems>(prefabs, id));
        }
        tutorM.tierOfOne = new List<GameObject> { Item<tutorialGems>(prefabs, "1.1"), Item<tutorialGems>(prefabs, "2.1") };
        tutorM.tierOfTwo = new List<GameObject> { Item<tutorialGems>(prefabs, "1.11"), Item<tutorialGems>(prefabs, "2.11") };
        tutorM.foodOfImages = new List<Sprite>();
        // foodOfImages holds the sprites of 1.1, 2.1, 1.11 and 2.11, in that order.
        foreach (GameObject dish in new[] { tutorM.tierOfOne[0], tutorM.tierOfOne[1], tutorM.tierOfTwo[0], tutorM.tierOfTwo[1] })
        {
            tutorM.foodOfImages.Add(dish.GetComponent<SpriteRenderer>().sprite);
        }
        Slots();

        tutorialFlow flow = Make("tutorialFlow").AddComponent<tutorialFlow>();
        flow.transParticle = Particle(prefabs, "MergeParticle");
        flow.deliveryTray = Tray(prefabs);
        flow.chefOrders = new SpriteRenderer[3];
        for (int i = 0; i < 3; i++)
        {
            // Chef orders sit at x = -3, 0 and 3, each with a hidden tick child.
            GameObject order = Make("ChefOrder" + (i + 1), null, -3f + 3f * i, 3.5f);
            flow.chefOrders[i] = order.AddComponent<SpriteRenderer>();
            Hidden(Make("Tick", order.transform, -3f + 3f * i, 3.5f), "tick");
        }
        flow.chefDialogueBubble = Make("ChefDialogueBubble", null, 0f, 0f, "").GetComponent<Image>();
        flow.chefDialogueText = Label("ChefDialogueText", flow.chefDialogueBubble.transform, "");
        flow.nextIndicator = Make("NextIndicator", null, 0f, 0f, "next").GetComponent<Image>();
        flow.tm = Label("TutorialTitle", null, "Tutorial");
        flow.coveringMask = Make("CoveringMask", null, 0f, 0f, "covering mask");
        flow.downArrow = Make("DownArrow", null, 0f, 0f, "down arrow");
        flow.downArrow.SetActive(false);
        flow.btnRecipe = Make("BtnRecipe", null, 0f, 0f, "recipe open");
        // Here BtnRecipe is not a recipe toggle: it goes to the map, is labelled Start and starts
        // inactive.
        AddButton(flow.btnRecipe, () => sm.LoadMapScene("Map"));
        flow.finishButtonText = Label("BtnRecipeText", flow.btnRecipe.transform, "Start");
        flow.btnRecipe.SetActive(false);
        flow.slidingFinger = Make("SlidingFinger", null, 0f, 0f, "sliding finger");
        flow.slidingFinger.SetActive(false);
    }

    // Every scene has a camera tagged MainCamera and a GameManager, created first.
    static void Common()
    {
        GameObject camera = Make("Main Camera", null, 0f, 0f);
        // The camera sits at z = -10, in front of the z = 0 plane on which Make places every
        // object. Player.Tap projects through it.
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        Make("GameManager").AddComponent<GameManager>();
    }

    // Slot-n sits at column (n - 1) % 4 and row (n - 1) / 4; row 3 is the top.
    static void Slots()
    {
        for (int n = 1; n <= 16; n++)
        {
            // Columns give x = -1.875, -0.625, 0.625 and 1.875, and rows give y = -3.5, -2.25, -1
            // and 0.25. For example, Slot-6 has cid 1 and rid 1 and sits at (-0.625, -2.25).
            GameObject slot = Make("Slot-" + n, null, -1.875f + 1.25f * ((n - 1) % 4), -3.5f + 1.25f * ((n - 1) / 4));
            slot.tag = "haveNoGem";
            slot.AddComponent<SpriteRenderer>().sprite = new Sprite("cell");
            slots cell = slot.AddComponent<slots>();
            cell.cid = (n - 1) % 4;
            cell.rid = (n - 1) / 4;
        }
    }

    // Prefabs wait under an inactive holder, so they stay out of the scene.
    static Transform Prefabs()
    {
        GameObject holder = Make("Prefabs");
        holder.SetActive(false);
        return holder.transform;
    }

    // Ingredients: CatA 1 and 2, CatB 0.1 to 0.4, CatD 0.01 and 0.02. Dishes a.b are CatC; a.bc
    // keep the default tag.
    static GameObject Item<T>(Transform prefabs, string id) where T : gem, new()
    {
        // The invariant culture keeps "0.01" at 0.01 on any locale. The float goes into the
        // private itemID field below.
        float itemID = float.Parse(id, CultureInfo.InvariantCulture);
        GameObject item = Make("Food " + id, prefabs);
        // "1.11" does not start with "0." and has length 4, so it falls to Untagged. "0.01" starts
        // with "0." and has length 4, so it becomes CatD.
        item.tag = !id.StartsWith("0.") ? (id.Length == 1 ? "CatA" : id.Length == 3 ? "CatC" : "Untagged") : id.Length == 3 ? "CatB" : "CatD";
        item.AddComponent<SpriteRenderer>().sprite = new Sprite("food " + id);
        item.AddComponent<BoxCollider2D>();
        Set(item.AddComponent<T>(), "itemID", itemID);
        // SellableMark is the item's first child, which is why GetChild(0) below finds it and
        // hides it.
        Make("SellableMark", item.transform).AddComponent<SpriteRenderer>().sprite = new Sprite("sellable");
        item.transform.GetChild(0).gameObject.SetActive(false);
        return item;
    }

    static GameObject Tray(Transform prefabs)
    {
        GameObject tray = Make("DeliveryTray", prefabs);
        tray.AddComponent<ParticleSystem>().loop = true;
        Set(tray.AddComponent<DeliveryTray>(), "speed", 10f);
        Make("Tray", tray.transform).AddComponent<SpriteRenderer>().sprite = new Sprite("tray");
        return tray;
    }

    static GameObject Particle(Transform prefabs, string name)
    {
        GameObject particle = Make(name, prefabs);
        particle.AddComponent<ParticleSystem>().duration = 0.5f;
        particle.AddComponent<TransParticleAutoDestroy>();
        return particle;
    }

    // Coins appear at the guests' height and play their burst only when coinDrops asks.
    static GameObject Coin(Transform prefabs, string name)
    {
        GameObject coin = Make(name, prefabs, 0f, 2.5f);
        coin.AddComponent<SpriteRenderer>().sprite = new Sprite(name == "GoldCoin" ? "gold coin" : "silver coin");
        coin.AddComponent<ParticleSystem>().playOnAwake = false;
        coin.AddComponent<coinDrops>();
        return coin;
    }

    static void Hidden(GameObject go, string sprite)
    {
        SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
        // A null sprite name still adds a renderer, only with no sprite. Either way the renderer
        // starts disabled.
        renderer.sprite = sprite == null ? null : new Sprite(sprite);
        renderer.enabled = false;
    }

    // A sprite name gives the object an Image (UI) showing it.
    static GameObject Make(string name, Transform parent = null, float x = 0f, float y = 0f, string image = null)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent;
        go.transform.position = new Vector3(x, y, 0f);
        if (image != null)
        {
            // An empty name adds an Image with no sprite, as for CashOk and FameOk. A null name
            // adds no Image at all.
            go.AddComponent<Image>().sprite = image.Length == 0 ? null : new Sprite(image);
        }
        return go;
    }

    static Text Label(string name, Transform parent, string text)
    {
        Text label = Make(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    static Button AddButton(string name, Transform parent, Action onClick)
    {
        // Named buttons always get an Image with the "button" sprite, so Player.Show lists them as
        // NAME [button].
        return AddButton(Make(name, parent, 0f, 0f, "button"), onClick);
    }

    static Button AddButton(GameObject go, Action onClick)
    {
        Button button = go.AddComponent<Button>();
        // A null action leaves the button without a listener, as UnlockBtn is until ShopRegister
        // is wired.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    // Fills a private [SerializeField] field, as Unity's scene loading does.
    static void Set(object target, string field, object value)
    {
        // Walks up the base types because reflection returns a private field only for the type
        // that declares it. A missing name throws ArgumentException naming the type and field, so
        // a misspelled or renamed field stops the scene build instead of staying unset.
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
            if (f != null)
            {
                f.SetValue(target, value);
                return;
            }
        }
        throw new ArgumentException(target.GetType().Name + " has no field " + field);
    }
}
