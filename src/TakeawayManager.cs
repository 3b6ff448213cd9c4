using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Treats its children as takeaway boxes and turns finished boxes into income.
/// </summary>
public class TakeawayManager : MonoBehaviour
{
    [SerializeField]
    private int shopNumber;

    ShopManager shopM;
    ScoreManager scoreM;

    private float timerModifier;

    // list of takeaway box, each takeaway box would have a timer
    public GameObject taBox1;
    public GameObject taBox2;
    public GameObject taBox3;

    System.DateTime now;

    // Start is called before the first frame update
    void Start()
    {
        // Get Shop Manager
        shopM = FindObjectOfType<ShopManager>();
        scoreM = FindObjectOfType<ScoreManager>();

        // Start to check how many boxes are ready to unlock
        timerModifier = 1.0f;
        CheckBoxUnlock();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void CheckBoxUnlock()
    {
        // Only the first box is unlocked, and only from star 2 up; the others stay locked.
        if (GameManager.activeGameData.shopStarNumber[shopNumber] >= 2) {
            taBox1.GetComponent<takeAwayBox>().ShopUnlocked = true;
            taBox1.GetComponent<SpriteRenderer>().enabled = true;
        }
    }

    // Once it has received a call from BBQ Manager (which passed a list of food stack)
    public void GetIncomingTakeAwayOrder(GameObject bbq)
    {
        // Check which box is available
        for (int i = 0; i < transform.childCount; i++)
        {
            // A box is free when it is unlocked and holds no child.
            if (transform.GetChild(i).GetComponent<takeAwayBox>().ShopUnlocked && transform.GetChild(i).childCount < 1)
            {
                // Tags the source slot as empty before its food is moved out.
                bbq.transform.parent.tag = "haveNoGem";

                // Allocate all food stack into 
                bbq.transform.parent = taBox1.transform;

                // Start Work!
                transform.GetChild(i).GetComponent<takeAwayBox>().BoxStartWorking();
                break;
            }
        }
    }

    // Send the order to the X's order.
    public void FinishingOrder(int stackNum)
    {
        // Money Calculation
        int dollarAmount = shopM.UnitPrice * stackNum;
        scoreM.UpdateIncome(dollarAmount);
    }

    public float TimerModifier
    {
        get { return timerModifier; }
        set { timerModifier = value; }
    }

}
