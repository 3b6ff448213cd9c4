/*
 * Runs one shop session. On start it loads this shop's reputation, star level and money from
 * GameManager.activeGameData, derives the tuning values for that level, fills the screen counters,
 * picks which foods can be ordered and may pause the game to offer an ad. Other scripts read the
 * food lists and tuning values through the properties at the end. EndThisGame closes the session:
 * it stops input, adds the day's reputation and income from ScoreManager, raises the star level at
 * most once, writes everything back to the game data, saves and shows the result.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ShopManager : MonoBehaviour
{
    /// <summary>
    /// Index of this shop in the per-shop arrays shopReputation and shopStarNumber of the game
    /// data.
    /// </summary>
    [SerializeField]
    private int shopNumber;

    ScoreManager scoreM;
    OrderManager orderM;
    drawReader dR;
    /// <summary>
    /// Tuning values for the current star level. Only GetShopLevel assigns them, so they stay zero
    /// until it runs.
    /// </summary>
    int maxDailyReputation;
    int currentShopReputation;
    int currentShopStarNum;
    int currentCashFlow;
    int upLevelingReputation;
    int downLevelingReputation;
    int repGainPerServe;
    float dislikeFactor;
    int visitorNum;
    [SerializeField]
    private float orderWaitTime = 30;

    Canvas resultPopup;
    Image starsContainer;
    Text shopRepText;
    Text shopCashText;
    Text likeNumText;
    Text dislikeNumText;
    RectTransform shopRepBar;

    public Image openBoard;
    public GameObject forceCloseConfirmBox;

    public List<GameObject> tierOfZero;
    public List<GameObject> tierOfOne;
    public List<GameObject> tierOfTwo;
    public List<Sprite> imagesOfFood;
    /// <summary>
    /// AdjustingArraySize applies the same indices to imagesOfFood and idOfOrder, so the two lists
    /// must hold matching entries at the same positions, and stars 3 to 5 expect at least 24
    /// entries in each.
    /// </summary>
    public List<float> idOfOrder;

    /// <summary>
    /// Working lists for the current star level. Start builds them once, and the Current...
    /// properties hand them out by reference.
    /// </summary>
    List<GameObject> currentTierOfZero;
    List<Sprite> currentImagesOfFood;
    List<float> currentIdOfOrder;

    public Sprite[] starsPicture;

    [SerializeField]
    private int unitPrice;
    [SerializeField]
    private GameObject adsPopupBox;

    adsAgent adsAgent;
    /// <summary>
    /// Multiplies the base price in UnitPrice. Start sets it to 1 and BoostAdsMultiplier replaces
    /// it.
    /// </summary>
    private int adMultiplier;

    // Start is called before the first frame update
    void Start()
    {
        // Getting managers
        scoreM = FindObjectOfType<ScoreManager>();
        orderM = FindObjectOfType<OrderManager>();
        dR = FindObjectOfType<drawReader>();

        // Accessing Popup Box, screen text
        resultPopup = GameObject.Find("PopUpBox").GetComponent<Canvas>();
        starsContainer = GameObject.Find("RestaurantStars").GetComponent<Image>();
        shopRepText = GameObject.Find("RepCounter").GetComponent<Text>();
        shopCashText = GameObject.Find("CashCounter").GetComponent<Text>();
        likeNumText = GameObject.Find("LikeNumber").GetComponent<Text>();
        dislikeNumText = GameObject.Find("DislikeNumber").GetComponent<Text>();
        shopRepBar = GameObject.Find("ShopRepBarCurrent").GetComponent<RectTransform>();

        // Set values associating to Game Data
        currentShopReputation = GameManager.activeGameData.shopReputation[shopNumber];
        currentShopStarNum = GameManager.activeGameData.shopStarNumber[shopNumber];
        currentCashFlow = GameManager.activeGameData.money;

        adMultiplier = 1;
        adsAgent = FindObjectOfType<adsAgent>();

        // The star count must be loaded first because GetShopLevel switches on it. This call must
        // also come before UpdateResult, which divides by upLevelingReputation to size the bar.
        GetShopLevel();
        UpdateResult();
        // Initialize valid food type for the shop
        currentTierOfZero = new List<GameObject>();
        currentImagesOfFood = new List<Sprite>();
        currentIdOfOrder = new List<float>();
        AdjustingArraySize();
        // GetAds may set Time.timeScale to 0. The WaitForSeconds in GameStart counts scaled time,
        // so the opening board stays up until the ad popup is dismissed.
        GetAds();

        StartCoroutine(GameStart());
    }

    /// <summary>
    /// Shows the opening board for two seconds of game time, then hides it and lets drawReader
    /// accept slides. EndThisGame turns slides off again.
    /// </summary>
    IEnumerator GameStart()
    {
        openBoard.gameObject.SetActive(true);
        yield return new WaitForSeconds(2.0f);
        openBoard.gameObject.SetActive(false);
        dR.canSlide = true;
    }

    /// <summary>
    /// Decides whether to offer an ad and counts calls in GameManager.adsCounter. Before the first
    /// ad, the offer comes on the call that finds the counter at 2, which is the third call after a
    /// reset, and the counter is reset at once. After that, each call raises the counter until it
    /// reaches 3. From then on each call has a 2 in 5 chance (dice 0 or 1 out of 0 to 4) of showing
    /// the offer, and the counter keeps rising until WatchAds or WatchNoAds zeroes it.
    /// </summary>
    private void GetAds()
    {
        if (!GameManager.instance.haveFirstAds)
        {
            if (GameManager.instance.adsCounter == 2)
            {
                GameManager.instance.haveFirstAds = true;
                GameManager.instance.adsCounter = 0;
                Time.timeScale = 0;
                adsPopupBox.SetActive(true);
            }
            else
            {
                GameManager.instance.adsCounter += 1;
            }

        } else if (GameManager.instance.adsCounter >= 3)
        {
            int dice = Random.Range(0, 5);
            if (dice <= 1)
            {
                Time.timeScale = 0;
                adsPopupBox.SetActive(true);
            }
            else
            {
                GameManager.instance.adsCounter += 1;
            }
        } else
        {
            GameManager.instance.adsCounter += 1;
        }
    }

    /// <summary>
    /// Both popup buttons unpause the game and zero the counter. The next three calls to GetAds
    /// therefore only count up before an offer is possible again.
    /// </summary>
    public void WatchAds()
    {
        // show the ads
        adsAgent.ShowRewardedAd();
        adsPopupBox.SetActive(false);
        Time.timeScale = 1;
        GameManager.instance.adsCounter = 0;
    }
    public void WatchNoAds()
    {
        adsPopupBox.SetActive(false);
        Time.timeScale = 1;
        GameManager.instance.adsCounter = 0;
    }

    /// <summary>
    /// Changes UnitPrice. For example, multiply 2 doubles the base price but not the star bonus.
    /// </summary>
    public void BoostAdsMultiplier(int multiply)
    {
        adMultiplier = multiply;
    }

    // Arrange what kind of food would spawn
    void AdjustingArraySize()
    {
        // Fixed two kinds of food, 2 food has 0.5 prob to be spawned
        if (currentShopStarNum == 0)
        {
            currentTierOfZero.Add(tierOfZero[0]);
            currentTierOfZero.Add(tierOfZero[1]);
            // Random.Range with int arguments excludes the upper bound, so r1 is 4 or 5 with equal
            // chance and exactly one branch below runs. Either way the result is four tier objects
            // and four images and ids.
            int r1 = Random.Range(4, 6);
            currentTierOfZero.Add(tierOfZero[r1]);
            currentTierOfZero.Add(tierOfZero[6]);

            if (r1 == 4)
            {
                // Fixed Corn
                currentImagesOfFood.Add(imagesOfFood[0]);
                currentImagesOfFood.Add(imagesOfFood[1]);
                // Chicken - 50%
                currentImagesOfFood.Add(imagesOfFood[8]);
                // Beef - 50%
                currentImagesOfFood.Add(imagesOfFood[9]);

                currentIdOfOrder.Add(idOfOrder[0]);
                currentIdOfOrder.Add(idOfOrder[1]);
                currentIdOfOrder.Add(idOfOrder[8]);
                currentIdOfOrder.Add(idOfOrder[9]);
            }
            else if (r1 == 5)
            {
                // Fixed Scallop
                currentImagesOfFood.Add(imagesOfFood[4]);
                currentImagesOfFood.Add(imagesOfFood[5]);
                // Sausages - 50%
                currentImagesOfFood.Add(imagesOfFood[12]);
                // Bacon Roll - 50%
                currentImagesOfFood.Add(imagesOfFood[13]);

                currentIdOfOrder.Add(idOfOrder[4]);
                currentIdOfOrder.Add(idOfOrder[5]);
                currentIdOfOrder.Add(idOfOrder[12]);
                currentIdOfOrder.Add(idOfOrder[13]);
            }
        }
        else if (currentShopStarNum == 1)
        {
            currentTierOfZero.Add(tierOfZero[0]);
            currentTierOfZero.Add(tierOfZero[1]);
            currentTierOfZero.Add(tierOfZero[4]);
            currentTierOfZero.Add(tierOfZero[5]);
            // r1 is 6 or 7, each half the time, giving five tier objects and eight images and ids.
            int r1 = Random.Range(6, 8);
            currentTierOfZero.Add(tierOfZero[r1]);
            // Fixed All Level 0 Food
            currentImagesOfFood.Add(imagesOfFood[0]);
            currentImagesOfFood.Add(imagesOfFood[1]);
            currentImagesOfFood.Add(imagesOfFood[4]);
            currentImagesOfFood.Add(imagesOfFood[5]);

            currentIdOfOrder.Add(idOfOrder[0]);
            currentIdOfOrder.Add(idOfOrder[1]);
            currentIdOfOrder.Add(idOfOrder[4]);
            currentIdOfOrder.Add(idOfOrder[5]);

            if (r1 == 6)
            {
                // Chicken
                currentImagesOfFood.Add(imagesOfFood[8]);
                currentImagesOfFood.Add(imagesOfFood[9]);
                currentImagesOfFood.Add(imagesOfFood[12]);
                currentImagesOfFood.Add(imagesOfFood[13]);

                currentIdOfOrder.Add(idOfOrder[8]);
                currentIdOfOrder.Add(idOfOrder[9]);
                currentIdOfOrder.Add(idOfOrder[12]);
                currentIdOfOrder.Add(idOfOrder[13]);
            }
            else if (r1 == 7)
            {
                // Sausage
                currentImagesOfFood.Add(imagesOfFood[16]);
                currentImagesOfFood.Add(imagesOfFood[17]);
                currentImagesOfFood.Add(imagesOfFood[20]);
                currentImagesOfFood.Add(imagesOfFood[21]);

                currentIdOfOrder.Add(idOfOrder[16]);
                currentIdOfOrder.Add(idOfOrder[17]);
                currentIdOfOrder.Add(idOfOrder[20]);
                currentIdOfOrder.Add(idOfOrder[21]);
            }
        }
        else if (currentShopStarNum == 2)
        {
            // Star 2 has no random choice and gives six tier objects and twelve images and ids.
            currentTierOfZero.Add(tierOfZero[0]);
            currentTierOfZero.Add(tierOfZero[1]);
            currentTierOfZero.Add(tierOfZero[4]);
            currentTierOfZero.Add(tierOfZero[5]);
            currentTierOfZero.Add(tierOfZero[6]);
            currentTierOfZero.Add(tierOfZero[7]);

            // Fixed All Level 0 Food
            currentImagesOfFood.Add(imagesOfFood[0]);
            currentImagesOfFood.Add(imagesOfFood[1]);
            currentImagesOfFood.Add(imagesOfFood[4]);
            currentImagesOfFood.Add(imagesOfFood[5]);

            // Chicken
            currentImagesOfFood.Add(imagesOfFood[8]);
            currentImagesOfFood.Add(imagesOfFood[9]);
            currentImagesOfFood.Add(imagesOfFood[12]);
            currentImagesOfFood.Add(imagesOfFood[13]);

            // Sausage
            currentImagesOfFood.Add(imagesOfFood[16]);
            currentImagesOfFood.Add(imagesOfFood[17]);
            currentImagesOfFood.Add(imagesOfFood[20]);
            currentImagesOfFood.Add(imagesOfFood[21]);
            
            currentIdOfOrder.Add(idOfOrder[0]);
            currentIdOfOrder.Add(idOfOrder[1]);
            currentIdOfOrder.Add(idOfOrder[4]);
            currentIdOfOrder.Add(idOfOrder[5]);

            currentIdOfOrder.Add(idOfOrder[8]);
            currentIdOfOrder.Add(idOfOrder[9]);
            currentIdOfOrder.Add(idOfOrder[12]);
            currentIdOfOrder.Add(idOfOrder[13]);

            currentIdOfOrder.Add(idOfOrder[16]);
            currentIdOfOrder.Add(idOfOrder[17]);
            currentIdOfOrder.Add(idOfOrder[20]);
            currentIdOfOrder.Add(idOfOrder[21]);

        }
        else if (currentShopStarNum == 3)
        {
            // Each Level 0 Food -> 16.6%  
            currentTierOfZero = new List<GameObject>(tierOfZero);
            currentImagesOfFood = new List<Sprite>(imagesOfFood);
            currentIdOfOrder = new List<float>(idOfOrder);

            // Removing index 3 from the tier list goes with removing position 3 of every block of
            // four in the image and id lists. Deleting from the highest index down keeps the lower
            // indices pointing at the intended entries. With 24 entries, 18 remain.
            currentTierOfZero.RemoveAt(3);

            currentImagesOfFood.RemoveAt(23);
            currentImagesOfFood.RemoveAt(19);
            currentImagesOfFood.RemoveAt(15);
            currentImagesOfFood.RemoveAt(11);
            currentImagesOfFood.RemoveAt(7);
            currentImagesOfFood.RemoveAt(3);

            currentIdOfOrder.RemoveAt(23);
            currentIdOfOrder.RemoveAt(19);
            currentIdOfOrder.RemoveAt(15);
            currentIdOfOrder.RemoveAt(11);
            currentIdOfOrder.RemoveAt(7);
            currentIdOfOrder.RemoveAt(3);

        }
        else if (currentShopStarNum == 4)
        {
            // 10% -> Scallop family removed, 90% -> Sausage family removed
            currentTierOfZero = new List<GameObject>(tierOfZero);
            currentImagesOfFood = new List<Sprite>(imagesOfFood);
            currentIdOfOrder = new List<float>(idOfOrder);

            // r1 runs from 0 to 9, so the first branch runs 1 time in 10.
            int r1 = Random.Range(0, 10);

            // 10% -> Scallop family removed
            if (r1 == 0)
            {
                // r2 is 0, 1 or 2. The loop removes position r2 from each of the six blocks of
                // four, highest block first. For example, r2 = 1 removes indices 21, 17, 13, 9, 5
                // and 1.
                int r2 = Random.Range(0, 3);
                currentTierOfZero.RemoveAt(r2);

                // Remove All Scallops Combination
                for(int i = 6; i >= 1; i --)
                {
                    currentImagesOfFood.RemoveAt(4 * i - 4 + r2);
                    currentIdOfOrder.RemoveAt(4 * i - 4 + r2);
                }
            } else // remove sausage
            {
                // Same removal as star 3: tier index 3 and indices 23, 19, 15, 11, 7 and 3.
                currentTierOfZero.RemoveAt(3);

                //Remove All Sausage Combination
                for(int j = 23; j >= 3; j -= 4)
                {
                    currentImagesOfFood.RemoveAt(j);
                    currentIdOfOrder.RemoveAt(j);
                }
            }
        }
        else if (currentShopStarNum == 5)
        {
            // 30% -> Scallop family removed, 70% -> Sausage family removed
            currentTierOfZero = new List<GameObject>(tierOfZero);
            currentImagesOfFood = new List<Sprite>(imagesOfFood);
            currentIdOfOrder = new List<float>(idOfOrder);

            int r3 = Random.Range(0, 10);

            // r3 <= 2 covers 0, 1 and 2, which is 3 chances in 10. Apart from that, both branches
            // match star 4.
            if (r3 <= 2)
            {
                int r4 = Random.Range(0, 3);
                currentTierOfZero.RemoveAt(r4);

                for (int k = 6; k >= 1; k--)
                {
                    currentImagesOfFood.RemoveAt(4 * k - 4 + r4);
                    currentIdOfOrder.RemoveAt(4 * k - 4 + r4);
                }
            }
            else 
            {
                currentTierOfZero.RemoveAt(3);
                for (int l = 23; l >= 3; l -= 4)
                {
                    currentImagesOfFood.RemoveAt(l);
                    currentIdOfOrder.RemoveAt(l);
                }
            }
        }
    }

    /// <summary>
    /// Sets the tuning values for currentShopStarNum. Higher stars need more reputation to promote
    /// and bring more visitors, more reputation per serve and a dislikeFactor that never decreases.
    /// For a star count outside 0 to 5 it only prints a message, and the fields keep their previous
    /// values.
    /// </summary>
    void GetShopLevel()
    {
        switch (currentShopStarNum)
        {
            case 0:
                {
                    maxDailyReputation = 750;
                    upLevelingReputation = 10000;
                    downLevelingReputation = 0;
                    repGainPerServe = 10;
                    dislikeFactor = 0.5f;
                    visitorNum = 5;
                    break;
                }
            case 1:
                {
                    maxDailyReputation = 1050;
                    upLevelingReputation = 20000;
                    downLevelingReputation = 9500;
                    repGainPerServe = 20;
                    dislikeFactor = 0.5f;
                    visitorNum = 8;
                    break;
                }
            case 2:
                {
                    maxDailyReputation = 1500;
                    upLevelingReputation = 40000;
                    downLevelingReputation = 19000;
                    repGainPerServe = 30;
                    dislikeFactor = 0.8f;
                    visitorNum = 10;
                    break;
                }
            case 3:
                {
                    maxDailyReputation = 2250;
                    upLevelingReputation = 80000;
                    downLevelingReputation = 38000;
                    repGainPerServe = 40;
                    dislikeFactor = 1.0f;
                    visitorNum = 15;
                    break;
                }
            case 4:
                {
                    maxDailyReputation = 3000;
                    upLevelingReputation = 160000;
                    downLevelingReputation = 76000;
                    repGainPerServe = 50;
                    dislikeFactor = 1.2f;
                    visitorNum = 20;
                    break;
                }
            case 5:
                {
                    maxDailyReputation = 3750;
                    upLevelingReputation = 320000;
                    downLevelingReputation = 152000;
                    repGainPerServe = 60;
                    dislikeFactor = 1.5f;
                    visitorNum = 25;
                    break;
                }
            default:
                print("Something goes wrong");
                break;
        }
    }

    /// <summary>
    /// The bar's x scale is reputation divided by the promotion threshold; for example, 5000 /
    /// 10000 at star 0 gives 0.5. Promotion keeps the reputation, so a freshly promoted shop starts
    /// with a partly filled bar.
    /// </summary>
    void UpdateResult()
    {
        starsContainer.sprite = starsPicture[currentShopStarNum];
        shopRepText.text = currentShopReputation.ToString() + " / " + upLevelingReputation.ToString();
        shopRepBar.localScale = new Vector3((float)(currentShopReputation) / (float)(upLevelingReputation), 1, 1);
        shopCashText.text = '$' + currentCashFlow.ToString();
        likeNumText.text = scoreM.LikeCount.ToString();
        dislikeNumText.text = scoreM.DislikeCount.ToString();
    }

    /// <summary>
    /// With gameFinished true the finish board is shown first; with false the result popup opens at
    /// once. The totals are updated and saved before either is shown, so both display the new
    /// values.
    /// </summary>
    public void EndThisGame(bool gameFinished)
    {

        // Cutoff inputs
        dR.canSlide = false;

        // Tell other scripts that the game has ended!
        orderM.PostEndGame();

        // Use a collecting data method to get this from ScoreManager
        currentShopReputation += scoreM.TodayRep;  
        
        // Cap not to become minus
        if (currentShopReputation < 0)
        {
            // For example, 300 reputation with a TodayRep of -500 gives -200, which is stored as
            // 0.
            currentShopReputation = 0;
        }

        // Promotes at most one level per call, never past star 5, and reputation is kept. For
        // example, 10500 at star 0 becomes star 1 showing 10500 / 20000.
        if (currentShopReputation >= upLevelingReputation && currentShopStarNum < 5)
        {
            currentShopStarNum += 1;
            GetShopLevel();
        }

        // Same thing for cash flow
        currentCashFlow += scoreM.TodayIncome;
        // UpdateResult runs after any promotion, so the star sprite and the bar use the new
        // level's threshold.
        UpdateResult();

        // Give shop reputation to an ArrayList at GameManager
        GameManager.activeGameData.shopReputation[shopNumber] = currentShopReputation;
        GameManager.activeGameData.shopStarNumber[shopNumber] = currentShopStarNum;
        // Give cash flow to GameManage as well
        GameManager.activeGameData.money = currentCashFlow;
        // Fetch total reputation from all the shop
        GameManager.activeGameData.totalReputation = 0;
        // totalReputation is recomputed from scratch as the sum over every shop, rather than
        // adjusted by today's change.
        for (int i = 0; i < GameManager.activeGameData.shopReputation.Length; i ++) {
            GameManager.activeGameData.totalReputation += GameManager.activeGameData.shopReputation[i];
        }

        GameManager.Save();

        // Rep challenge completed to display the finished screeen
        if (gameFinished)
        {
            // Text 12 from GameManager's language table replaces the text of the board's first
            // child before the board is shown.
            openBoard.transform.GetChild(0).GetComponent<Text>().text = FindObjectOfType<GameManager>().GetLanguageText(12);
            openBoard.gameObject.SetActive(true);
            StartCoroutine(PostEndGame());
        } else // Time's up
        {
            resultPopup.enabled = true;
        }
    }

    /// <summary>
    /// Waits 2.5 seconds of game time, then swaps the board for the result popup and stops game
    /// time. The time's-up path in EndThisGame does not stop time.
    /// </summary>
    IEnumerator PostEndGame()
    {
        yield return new WaitForSeconds(2.5f);
        openBoard.gameObject.SetActive(false);
        resultPopup.enabled = true;
        Time.timeScale = 0;
    }

    /// <summary>
    /// Pauses the game and disables the recipe and option buttons while the confirm box is open;
    /// ForceCloseResume undoes all three. The count shows visitors not yet counted as a like or
    /// dislike. For example, visitorNum 5 with 2 likes and 1 dislike shows "x 2".
    /// </summary>
    public void ForceClosePause()
    {
        Time.timeScale = 0;
        GameObject.Find("BtnRecipe").GetComponent<Button>().interactable = false;
        GameObject.Find("OptionButton").GetComponent<Button>().interactable = false;
        int num = visitorNum - (scoreM.LikeCount + scoreM.DislikeCount);
        forceCloseConfirmBox.transform.GetChild(1).transform.GetComponent<Text>().text = "x " + num.ToString();
        forceCloseConfirmBox.SetActive(true);
    }
    public void ForceCloseResume()
    {
        Time.timeScale = 1;
        GameObject.Find("BtnRecipe").GetComponent<Button>().interactable = true;
        GameObject.Find("OptionButton").GetComponent<Button>().interactable = true;
        forceCloseConfirmBox.SetActive(false);
    }
    public float OrderWaitTime
    {
        get { return orderWaitTime; }
    }

    // Passing value to take away box
    public int UnitPrice
    {
        // The star level adds a flat bonus after the multiplier. For example, unitPrice 3,
        // adMultiplier 2 and star 1 give 3 * 2 + 1 = 7.
        get { return unitPrice * adMultiplier + currentShopStarNum; }
    }

    public int RepGainPerServe
    {
        get { return repGainPerServe; }
    }

    public int MaxDailyReputation
    {
        get { return maxDailyReputation; }
    }
    public int VisitorNum
    {
        get { return visitorNum; }
    }

    public float DislikeFactor
    {
        get { return dislikeFactor; }
    }

    // Return the list of arrays to order manager
    public List<GameObject> CurrentTierOfZero
    {
        // Returns the list itself, so any change a caller makes also changes this shop's working
        // list.
        get { return currentTierOfZero; }
    }

    public List<Sprite> CurrentImagesOfFood
    {
        get { return currentImagesOfFood; }
    }

    public List<float> CurrentIdOfOrder
    {
        get { return currentIdOfOrder; }
    }

    // For Debugging only
    void CheckAllArraySize()
    {
        Debug.Log(tierOfZero.Count);
        Debug.Log(tierOfOne.Count);
        Debug.Log(tierOfTwo.Count);
        Debug.Log(imagesOfFood.Count);
        Debug.Log(idOfOrder.Count);

        Debug.Log(currentTierOfZero.Count);
        Debug.Log(currentImagesOfFood.Count);
        Debug.Log(currentIdOfOrder.Count);
    }
}
