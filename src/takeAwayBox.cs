using UnityEngine;

/// <summary>
/// Takeaway slot: pulls its first child onto itself, waits, then pays for it and destroys it.
/// </summary>
public class takeAwayBox : MonoBehaviour
{
    // True if the shop is unlocked to use
    private bool shopUnlocked;
    private bool startCollectFood;
    private bool startCountdown;
    private float timer;
    private GameObject tempChild;

    public GameObject finishParticle;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (startCollectFood)
        {
            // Moves 10 units per second. MoveTowards lands exactly on the target, so the equality
            // check can end the move.
            tempChild.transform.position = Vector3.MoveTowards(tempChild.transform.position, transform.position, (10 * Time.deltaTime));
            if (tempChild.transform.position == transform.position)
            {
                startCollectFood = false;
                StartTimeCount();
            }
        }
        // startCountdown is set only once the food has arrived, so the payout never fires during
        // the move.
        if (startCountdown && Time.time > timer)
        {
            startCountdown = false;
            // finish the order
            CompleteOrder();
        }
        
    }

    public void BoxStartWorking()
    {
        // The food must already be child 0 of this box when this is called.
        tempChild = transform.GetChild(0).gameObject;
        startCollectFood = true;
    }

    void StartTimeCount()
    {
        // Time between 20 to 30 sec
        timer = Time.time + Random.Range(20, 30) * transform.parent.gameObject.GetComponent<TakeawayManager>().TimerModifier;
        startCountdown = true;
    }

    void CompleteOrder()
    {
        // convert the food stack num and dollar to CashFlow
        int stackNum = tempChild.GetComponent<gem>().StackNumber;
        transform.parent.gameObject.GetComponent<TakeawayManager>().FinishingOrder(stackNum);

        // create a particle animation
        Instantiate(finishParticle, tempChild.transform.position, Quaternion.identity);

        // Delete seafood
        tempChild.transform.parent = null;
        Destroy(tempChild);
    }

    public bool ShopUnlocked
    {
        get { return shopUnlocked; }
        set { shopUnlocked = value; }
    }
}
