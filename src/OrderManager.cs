/*
 * Runs up to three customer orders at once, each stored across three parallel lists at one shared
 * index. Update tries to place a new order on a 3-second clock while dR.canSlide is true. It also
 * expires at most one overdue order per frame through ScoreManager.DislikeProgressing.
 * PlacingOrder picks a random food: if dR already holds it, the first free customer receives it at
 * once; otherwise the order fills the first free dialog and starts that slot's wait timer.
 * checkOrderMatch removes an order when matching food is served, and ResetOrder and PostEndGame
 * clear all orders.
 */
using System.Collections.Generic;
using UnityEngine;

public class OrderManager : MonoBehaviour {

    ShopManager shopM;
    ScoreManager scoreM;

    drawReader dR;

    Sprite[] foodImages;
    /// <summary>
    /// Parallel to foodImages, so one random index picks both a food ID and its sprite.
    /// </summary>
    float[] orderID;

    SpriteRenderer customerDialog1;
    SpriteRenderer customerDialog2;
    SpriteRenderer customerDialog3;

    waitOrderTimer wot1;
    waitOrderTimer wot2;
    waitOrderTimer wot3;

    /// <summary>
    /// One entry per open order, kept at the same index in all three lists: the dialog renderer,
    /// the food ID, and the absolute Time.time at which the order expires.
    /// </summary>
    List<SpriteRenderer> orderQueueImage;
    List<float> orderQueueFoodID;
    List<float> orderQueueTimer;
    float nextOrderInterval;

    // Start is called before the first frame update
    void Start() {
        shopM = FindObjectOfType<ShopManager>();
        scoreM = FindObjectOfType<ScoreManager>();
        dR = FindObjectOfType<drawReader>();
        foodImages = shopM.CurrentImagesOfFood.ToArray();
        orderID = shopM.CurrentIdOfOrder.ToArray();

        customerDialog1 = GameObject.Find("FoodName1").GetComponent<SpriteRenderer>();
        customerDialog2 = GameObject.Find("FoodName2").GetComponent<SpriteRenderer>();
        customerDialog3 = GameObject.Find("FoodName3").GetComponent<SpriteRenderer>();
        wot1 = GameObject.Find("WaitBarBase1").GetComponent<waitOrderTimer>();
        wot2 = GameObject.Find("WaitBarBase2").GetComponent<waitOrderTimer>();
        wot3 = GameObject.Find("WaitBarBase3").GetComponent<waitOrderTimer>();

        orderQueueImage = new List<SpriteRenderer>();
        orderQueueFoodID = new List<float>();
        orderQueueTimer = new List<float>();
        nextOrderInterval = Time.time + 3f;
    }

    // Update is called once per frame
    void Update() {
        // No orders are placed while dR.canSlide is false, which RecipeSwitch sets while its panel
        // is open.
        if (nextOrderInterval < Time.time && dR.canSlide) {
            PlacingOrder();
        }

        // The break after the first expired order keeps RemoveAt from shifting indices under a
        // loop still in progress.
        for (int i = 0; i < orderQueueTimer.Count; i++) {
            if (orderQueueTimer[i] <= Time.time) {
                // DislikeProgressing counts this visitor off the day's total, so the entry is
                // removed only while visitors remain.
                scoreM.DislikeProgressing(dR.FindTierLevel(orderQueueFoodID[i]));
                if (scoreM.VisitorCounter != 0) {
                    orderQueueFoodID.RemoveAt(i);
                    orderQueueImage[i].sprite = null;
                    orderQueueImage.RemoveAt(i);
                    orderQueueTimer.RemoveAt(i);
                }
                // Going from three orders to two restarts the wait, because PlacingOrder stops
                // rescheduling while full; for example, an expiry at t=50 allows the next order at
                // t=53.
                if (orderQueueTimer.Count == 2) {
                    nextOrderInterval = Time.time + 3f;
                }
                break;
            }
        }
    }

    void PlacingOrder() {
        if (orderQueueImage.Count < 3) {
            // The int overload of Random.Range excludes its upper bound, so i is always a valid
            // index.
            int i = Random.Range(0, orderID.Length);
            //check pre-existing first
            GameObject existingFood = dR.CheckExistingFood(orderID[i]);
            // Food already on hand goes to the first slot still tagged orderAccept and is
            // destroyed, and no order is queued.
            if (existingFood) {
                if (customerDialog1.tag == "orderAccept") {
                    Debug.Log("Customer 1 got the order " + existingFood.name);
                    wot1.OrderCompleted(); //play like animation here
                } else if (customerDialog2.tag == "orderAccept") {
                    Debug.Log("Customer 2 got the order " + existingFood.name);
                    wot2.OrderCompleted(); //play like animation here
                } else if (customerDialog3.tag == "orderAccept") {
                    Debug.Log("Customer 3 got the order " + existingFood.name);
                    wot3.OrderCompleted(); //play like animation here
                }
                Destroy(existingFood);

            } else {
                // Slots fill in order 1, 2, 3; orderDeny makes later calls skip this slot until
                // its tag reads orderAccept again.
                if (customerDialog1.tag == "orderAccept") {
                    customerDialog1.sprite = foodImages[i];
                    customerDialog1.tag = "orderDeny";

                    orderQueueImage.Add(customerDialog1);
                    orderQueueFoodID.Add(orderID[i]);
                    orderQueueTimer.Add(Time.time + shopM.OrderWaitTime);

                    wot1.StartTimer(shopM.OrderWaitTime);

                } else if (customerDialog2.tag == "orderAccept") {
                    customerDialog2.sprite = foodImages[i];
                    customerDialog2.tag = "orderDeny";

                    orderQueueImage.Add(customerDialog2);
                    orderQueueFoodID.Add(orderID[i]);
                    orderQueueTimer.Add(Time.time + shopM.OrderWaitTime);

                    wot2.StartTimer(shopM.OrderWaitTime);

                } else if (customerDialog3.tag == "orderAccept") {
                    customerDialog3.sprite = foodImages[i];
                    customerDialog3.tag = "orderDeny";

                    orderQueueImage.Add(customerDialog3);
                    orderQueueFoodID.Add(orderID[i]);
                    orderQueueTimer.Add(Time.time + shopM.OrderWaitTime);

                    wot3.StartTimer(shopM.OrderWaitTime);
                }
            }

            // When the queue is full, nextOrderInterval stays in the past, so PlacingOrder runs
            // every frame but does nothing until an order leaves.
            if (orderQueueImage.Count < 3) {
                nextOrderInterval = Time.time + 3f;
            }
        }
    }

    /// <summary>
    /// Serves the first open order whose ID equals newID and returns the first child of that
    /// dialog's parent as the guest, or null if nothing matches.
    /// </summary>
    public GameObject checkOrderMatch(float newID) {
        for (int i = 0; i < orderQueueFoodID.Count; i++) {
            if (orderQueueFoodID[i] == newID) {
                //cancel timer
                orderQueueFoodID.RemoveAt(i);
                orderQueueImage[i].sprite = null;
                orderQueueImage[i].transform.parent.GetComponentInChildren<waitOrderTimer>().OrderCompleted(); //play like animation for the customer


                // Read before RemoveAt, because afterwards index i no longer refers to this slot.
                GameObject foundGuest = orderQueueImage[i].transform.parent.transform.GetChild(0).transform.gameObject;
                orderQueueImage.RemoveAt(i);
                orderQueueTimer.RemoveAt(i);
                if (orderQueueTimer.Count == 2) {
                    nextOrderInterval = Time.time + 3f;
                }
                return foundGuest;
            }
        }
        return null;
    }

    /// <summary>
    /// New lists drop every pending order; the dialog tags are left unchanged.
    /// </summary>
    public void ResetOrder() {
        orderQueueImage = new List<SpriteRenderer>();
        orderQueueFoodID = new List<float>();
        orderQueueTimer = new List<float>();


        customerDialog1.sprite = null;
        customerDialog2.sprite = null;
        customerDialog3.sprite = null;
        wot1.StopTimer();
        wot2.StopTimer();
        wot3.StopTimer();

        nextOrderInterval = Time.time + 3f;
    }

    public void PostEndGame() {
        ResetOrder();
        // Replaces ResetOrder's 3-second delay with 10 seconds.
        nextOrderInterval = Time.time + 10f;
    }
}
