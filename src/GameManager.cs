using System.IO;
using UnityEngine;

/// <summary>
/// One per game. The first one becomes the instance, survives scene loads and loads the save file,
/// or starts a new game when there is none. A copy that comes with a later scene removes itself.
/// </summary>
public class GameManager : MonoBehaviour
{
    public static GameManager instance;
    public static InitialGameData activeGameData;

    // Ad pacing for ShopManager.GetAds; kept for this run of the game only.
    public bool haveFirstAds;
    public int adsCounter;

    // Indexed by text number: 12 ends the day, 14 to 17 are the tutorial's lines.
    string[] languageTexts = new string[]
    {
        "", "", "", "", "", "", "", "", "", "", "", "",
        "The shop is closed for today!",
        "",
        "Well done! This dish is ready to serve.",
        "Great! Every order is served.",
        "You are ready to run your own shop.",
        "Tap the recipe book to begin."
    };

    static string SavePath
    {
        get { return Path.Combine(Application.persistentDataPath, "gameData.json"); }
    }

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
            if (File.Exists(SavePath))
            {
                activeGameData = JsonUtility.FromJson<InitialGameData>(File.ReadAllText(SavePath));
            }
            else
            {
                activeGameData = new InitialGameData();
            }
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    public static void Save()
    {
        File.WriteAllText(SavePath, JsonUtility.ToJson(activeGameData));
    }

    public string GetLanguageText(int index)
    {
        return languageTexts[index];
    }
}
