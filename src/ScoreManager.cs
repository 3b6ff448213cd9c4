/*
 * Tracks one day's score. Income counts up on screen one unit per frame, and reputation is kept
 * between 0 and maxTodayRep and shown as a slider fraction. Each like or dislike counts one
 * visitor off, and EndThisGame(true) runs once none remain. ForceCloseConfirmed ends the day early
 * with penalties. ResetScore needs the UI references that Start looks up first.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreManager : MonoBehaviour {

    ShopManager shopM;
    int todayIncome;
    int todayIncomeCountingBuffer;
    Text todayIncomeText;

    int maxTodayRep;
    int todayRep; //visual only, save data only apper with incoming game/new shop
    int visitorCounter; //count for days
    Text visitorCounterText;
    Slider visitorArrivalSlider;

    Text repModText;
    Slider repSlider;
    float likeBarValue;


    ////Debug Like Dislike Count
    public int TodayRep {
        get { return todayRep; }
    }

    public int TodayIncome {
        get { return todayIncome; }
    }

    int likeCount;
    int dislikeCount;
    public int LikeCount {
        get { return likeCount; }
    }

    public int DislikeCount {
        get { return dislikeCount; }
    }

    public int VisitorCounter {
        get { return visitorCounter; }
    }

    // Start is called before the first frame update
    void Start() {
        shopM = FindObjectOfType<ShopManager>();
        repSlider = GameObject.Find("RepSlider").GetComponent<Slider>();
        repModText = GameObject.Find("RepMod").GetComponent<Text>();
        todayIncomeText = GameObject.Find("StageIncomeUI").GetComponent<Text>();
        visitorCounterText = GameObject.Find("GuestCountUI").GetComponent<Text>();
        visitorArrivalSlider = GameObject.Find("GuestIndicator").GetComponent<Slider>();
        ResetScore();
    }


    // Update is called once per frame
    void Update() {
        // The displayed value climbs by one per frame, so a +50 sale takes 50 frames to show in
        // full.
        if (todayIncome > todayIncomeCountingBuffer) {
            todayIncomeCountingBuffer++;
            todayIncomeText.text = "$" + todayIncomeCountingBuffer.ToString();
        }
    }

    public int MyScore {
        set { todayIncome = value; }
        get { return todayIncome; }
    }

    public void UpdateIncome(int cashIn) {
        todayIncome += cashIn;
        todayIncomeText.GetComponent<Animator>().SetTrigger("Up");
    }

    public void LikeProgressing(int thisTierLevel) {
        likeCount++;
        // Gain is base times tier plus one; for example, with RepGainPerServe 10 and tier 2 the
        // gain is 10 + 20 = 30.
        todayRep += shopM.RepGainPerServe + (thisTierLevel * shopM.RepGainPerServe);
        if (todayRep > maxTodayRep) {
            todayRep = maxTodayRep;
        }
        likeBarValue = ((float)todayRep) / ((float)maxTodayRep);
        repSlider.value = likeBarValue;

        repModText.text = "+" + (shopM.RepGainPerServe + (thisTierLevel * shopM.RepGainPerServe)).ToString();

        CheckLastOrder();
    }

    public void DislikeProgressing(int thisTierLevel) {
        dislikeCount++;

        // Loss is tier × RepGainPerServe × DislikeFactor, truncated by the cast, so tier 0 costs
        // nothing. The text below shows the product before the cast.
        todayRep -= (int)(thisTierLevel * shopM.RepGainPerServe * shopM.DislikeFactor);
        if (todayRep < 0) {
            todayRep = 0;
        }
        likeBarValue = ((float)todayRep) / ((float)maxTodayRep);
        repSlider.value = likeBarValue;

        repModText.text = "-" + (thisTierLevel * shopM.RepGainPerServe * shopM.DislikeFactor).ToString();

        CheckLastOrder();
    }

    void CheckLastOrder() {
        // Called once per served or expired visitor; the text shows served / total.
        visitorCounter--;
        visitorCounterText.text = (shopM.VisitorNum - visitorCounter) + " / " + shopM.VisitorNum;
        visitorArrivalSlider.value = shopM.VisitorNum - visitorCounter;
        if (visitorCounter <= 0) {
            shopM.EndThisGame(true);
        }
    }

    public void ForceCloseConfirmed() {
        // For example, with RepGainPerServe 10, DislikeFactor 1 and 4 visitors left, the loss is
        // 1.5 × 10 × 1 × 4 = 60. Every remaining visitor counts as a dislike.
        todayRep -= (int)(1.5f * shopM.RepGainPerServe * shopM.DislikeFactor * visitorCounter);
        if (todayRep < 0) {
            todayRep = 0;
        }
        dislikeCount += visitorCounter;
        // Integer halving, so 75 becomes 37. The buffer is set directly because Update only counts
        // upward.
        todayIncome = todayIncome / 2;
        todayIncomeCountingBuffer = todayIncome;
        todayIncomeText.text = "$" + todayIncome.ToString();
        shopM.EndThisGame(false);
    }

    public void ResetScore() {
        todayIncome = 0;
        todayIncomeCountingBuffer = 0;
        todayIncomeText.text = "$0";

        maxTodayRep = shopM.MaxDailyReputation;
        // Starts at 10% of the maximum, truncated; for example, a maximum of 250 gives 25.
        todayRep = (int)(maxTodayRep * .1f);
        visitorCounter = shopM.VisitorNum;
        visitorCounterText.text = (shopM.VisitorNum - visitorCounter) + " / " + shopM.VisitorNum;
        visitorArrivalSlider.maxValue = shopM.VisitorNum;
        visitorArrivalSlider.minValue = 0;

        likeBarValue = ((float)todayRep) / ((float)maxTodayRep);
        repSlider.value = likeBarValue;
        likeCount = 0;
        dislikeCount = 0;
    }
}
