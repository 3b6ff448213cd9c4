using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Starts the host's scenes as the program does, on a save folder of the test's own, and reads
/// what the player would see.
/// </summary>
static class Game
{
    public static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "gameData.json"); }
    }

    public static InitialGameData Saved
    {
        get { return JsonUtility.FromJson<InitialGameData>(File.ReadAllText(SavePath)); }
    }

    /// <summary>
    /// A new save folder, holding the given save data when there is a change to a new game.
    /// </summary>
    public static void Start(string scene, Action<InitialGameData> change = null)
    {
        EngineLoop.Reset();
        UnityEngine.Random.InitState(1);
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        if (change != null)
        {
            InitialGameData data = new InitialGameData();
            change(data);
            File.WriteAllText(SavePath, JsonUtility.ToJson(data));
        }
        Scenes.Register();
        SceneManager.LoadScene(scene);
        EngineLoop.Frame();
        EngineLoop.Frame();
    }

    public static void NoErrors()
    {
        Assert.Empty(EngineLoop.Exceptions);
    }

    public static bool Shown(string name)
    {
        return GameObject.Find(name) != null;
    }

    public static string Text(string name)
    {
        return GameObject.Find(name).GetComponent<Text>().text;
    }

    public static string Sprite(string name)
    {
        GameObject go = GameObject.Find(name);
        Sprite sprite = go.GetComponent<SpriteRenderer>() != null ? go.GetComponent<SpriteRenderer>().sprite : go.GetComponent<Image>().sprite;
        return sprite == null ? null : sprite.name;
    }

    public static gem Item(string slot)
    {
        Transform cell = GameObject.Find(slot).transform;
        return cell.childCount == 0 ? null : cell.GetChild(0).GetComponent<gem>();
    }

    public static int Count()
    {
        return GameObject.FindGameObjectsWithTag("haveGem").Length;
    }

    public static void ClearBoard()
    {
        for (int n = 1; n <= 16; n++)
        {
            GameObject cell = GameObject.Find("Slot-" + n);
            cell.tag = "haveNoGem";
            while (cell.transform.childCount > 0)
            {
                GameObject item = cell.transform.GetChild(0).gameObject;
                item.transform.parent = null;
                UnityEngine.Object.Destroy(item);
            }
        }
    }

    /// <summary>
    /// Puts a copy of the scene's prefab with this ID into the slot, as SpawnNewGem does.
    /// </summary>
    public static gem Place(string slot, string id, int stack = 1)
    {
        List<GameObject> prefabs = new List<GameObject>();
        ShopManager shop = UnityEngine.Object.FindObjectOfType<ShopManager>();
        if (shop != null)
        {
            prefabs.AddRange(shop.tierOfZero);
            prefabs.AddRange(shop.tierOfOne);
            prefabs.AddRange(shop.tierOfTwo);
        }
        else
        {
            TutorialManager tutorial = UnityEngine.Object.FindObjectOfType<TutorialManager>();
            prefabs.AddRange(tutorial.tierOfZero);
            prefabs.AddRange(tutorial.tierOfOne);
            prefabs.AddRange(tutorial.tierOfTwo);
        }
        GameObject cell = GameObject.Find(slot);
        GameObject prefab = prefabs.Find(p => p.GetComponent<gem>().ItemID.ToString(System.Globalization.CultureInfo.InvariantCulture) == id);
        GameObject item = UnityEngine.Object.Instantiate(prefab, cell.transform.position, Quaternion.identity);
        item.transform.parent = cell.transform;
        cell.tag = "haveGem";
        item.GetComponent<gem>().StackNumber = stack;
        return item.GetComponent<gem>();
    }

    /// <summary>
    /// The dish a guest's order bubble shows, or null.
    /// </summary>
    public static string Order(int seat)
    {
        string sprite = Sprite("FoodName" + seat);
        return sprite == null ? null : sprite.Substring("food ".Length);
    }

    /// <summary>
    /// Waits for an order, then puts that dish on Slot-6 and taps it.
    /// </summary>
    public static string ServeAnOrder(int stack = 1)
    {
        string order = null;
        for (int frames = 0; order == null && frames < 600; frames++)
        {
            EngineLoop.Frame();
            order = Order(1) ?? Order(2) ?? Order(3);
        }
        ClearBoard();
        Place("Slot-6", order, stack);
        Player.Tap("Slot-6");
        // More than the 0.30 s in which a second tap would ask for takeaway instead.
        EngineLoop.Run(0.4f);
        return order;
    }

    public static int Tier(string id)
    {
        return id.Length == 3 ? 1 : 2;
    }
}
