/*
 * Turns a left-button tap on a gem into an order action. A press and release that stay within 3%
 * of the screen diagonal count as a tap, and a 2D raycast finds the gem under the pointer. The
 * time since the previous release then chooses between serving the gem to a matching guest through
 * drawReader and passing a CatC gem to the takeaway manager.
 */
using UnityEngine;

public class ClickManager : MonoBehaviour
{
    private Vector3 mouseDownPos;
    private OrderManager orderM;
    private TakeawayManager taM;
    private drawReader dR;
    private float screenDiagonal;
    private float mouseClickTime;

    public GameObject deliveryTray;

    // Use this for initialization
    void Start()
    {
        orderM = FindObjectOfType<OrderManager>();
        taM = FindObjectOfType<TakeawayManager>();
        dR = FindObjectOfType<drawReader>();

        // At 1920x1080 this is about 2203 pixels, so the 3% tap limit is about 66 pixels.
        screenDiagonal = Mathf.Sqrt(Mathf.Pow(Screen.width, 2) + Mathf.Pow(Screen.height, 2));

        mouseClickTime = Time.time;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            mouseDownPos = Input.mousePosition;
        }

        if (Input.GetMouseButtonUp(0))
        {
            if (Vector3.Distance(mouseDownPos, Input.mousePosition) / screenDiagonal <= 0.03f)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit2D hit = Physics2D.Raycast(ray.origin, ray.direction, Mathf.Infinity);

                if (hit)
                {
                    gem selectedGem = hit.collider.GetComponent<gem>();

                    // A release more than 0.3 s after the previous one counts as a single tap. A
                    // quicker one falls to the else branch, so the first release of a quick pair
                    // is still handled as a single tap.
                    if (Time.time > mouseClickTime + 0.30f)
                    {
                        GameObject selectedGuest = orderM.checkOrderMatch(selectedGem.ItemID);
                        if (selectedGuest != null)
                        {
                            dR.FinishingFoodOrder(selectedGem.gameObject, selectedGem.StackNumber, selectedGem.transform.parent.gameObject, selectedGuest);
                        }
                    }
                    else
                    {
                        if (selectedGem.tag == "CatC")
                        {
                            taM.GetIncomingTakeAwayOrder(selectedGem.transform.gameObject);
                        }
                    }
                }
            }

            // Updated on every release, drags included, so the 0.3 s window above always measures
            // from the last release.
            mouseClickTime = Time.time;
        }
    }
}
