/*
 * Runs one guest's waiting timer. StartTimer rolls a guest whose ID PortraitHolder does not report
 * as a duplicate, and Update then grows a bar to full width over the order time while shifting it
 * from green through yellow to red. Completing the order or running out of time sets a face and
 * calls StopTimer, which hides the bar and bubble, then resets the face after 2 s.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class waitOrderTimer : MonoBehaviour
{
    /// <summary>
    /// Face sprites by index as used below: 0 angry, 1 unhappy, 2 happy, 3 waiting; null until a
    /// guest is rolled.
    /// </summary>
    private Sprite[] guestFacialExpression;
    private Transform myChild;
    private float startingTime, myOrderTime, progress;
    private SpriteRenderer orderBubbleSR, guestFaceSR, myChildSR;
    private Animator guestFaceAnim;
    private Color swapColor;
    private bool startCounting;

    // Start is called before the first frame update
    void Start()
    {
        myChild = transform.GetChild(0);
        myChildSR = myChild.GetComponent<SpriteRenderer>();
        orderBubbleSR = transform.parent.GetComponent<SpriteRenderer>();
        guestFaceSR = transform.parent.transform.GetChild(0).GetChild(0).GetComponent<SpriteRenderer>();
        guestFaceAnim = transform.parent.transform.GetChild(0).GetChild(0).GetComponent<Animator>();
        swapColor = Color.green;
    }

    // Update is called once per frame
    void Update()
    {
        if(startCounting)
        {
            // With a 10 s order, 2.5 s gives progress 0.25, a quarter-width bar and red
            // SmoothStep(0,1,0.5) = 0.5; 7.5 s gives green 0.5, with red held at 1.
            progress = (Time.time - startingTime) / myOrderTime;
            myChild.localScale = new Vector3(progress, 1f, 1f);
            if(progress <= 0.5f)
            {
                swapColor.r = Mathf.SmoothStep(0f, 1f, progress * 2f);
                myChildSR.color = swapColor;
            }
            else
            {
                // The sprite and animation are applied on every frame of the second half, not
                // once.
                guestFaceSR.sprite = guestFacialExpression[1];
                guestFaceAnim.Play("GuestUnhappy");
                swapColor.g = Mathf.SmoothStep(1f, 0f, (progress - 0.5f) * 2f);
                myChildSR.color = swapColor;
            }

            // Scaling happens before this check, so for one frame the bar can exceed full width.
            if (progress > 1f)
            {
                TimeOver();
            }
        }
    }

    public void StartTimer(float orderTime)
    {
        RollNewGuest();
        guestFaceSR.sprite = guestFacialExpression[3];

        startingTime = Time.time;
        myOrderTime = orderTime;

        startCounting = true;

        orderBubbleSR.enabled = true;
        guestFaceSR.enabled = true;
        GetComponent<SpriteRenderer>().enabled = true;

        myChild.localScale = new Vector3(0f, 1f, 1f);
        myChildSR.enabled = true;
        swapColor = Color.green;
    }

    public void StopTimer()
    {
        orderBubbleSR.enabled = false;

        startCounting = false;

        GetComponent<SpriteRenderer>().enabled = false;
        myChildSR.enabled = false;
        StartCoroutine(ResetGuestFace());
    }

    void TimeOver()
    {
        guestFaceSR.sprite = guestFacialExpression[0];
        guestFaceAnim.Play("GuestAngry");
        
        StopTimer();
    }

    public void OrderCompleted()
    {
        // An order completed before any StartTimer call has no guest yet, so one is rolled first.
        if (guestFacialExpression == null)
        {
            RollNewGuest();
        }
        guestFaceSR.sprite = guestFacialExpression[2];
        guestFaceAnim.Play("GuestHappy");

        StopTimer();
    }

    IEnumerator ResetGuestFace()
    {
        yield return new WaitForSeconds(2f);
        // ResetOrder stops all three timers, also on a bubble that has had no guest yet.
        if (guestFacialExpression != null)
        {
            guestFaceSR.sprite = guestFacialExpression[3];
        }
        guestFaceAnim.Play("GuestWaiting");
        guestFaceSR.enabled = false;
        orderBubbleSR.transform.GetChild(1).tag = "orderAccept";
    }

    void RollNewGuest()
    {
        // Guest bookkeeping lives on the root; the roll repeats while CheckDuplicateID returns
        // true, and the chosen ID is stored under this bubble's sibling index.
        PortraitHolder portraitHolderInstance = transform.parent.root.GetComponent<PortraitHolder>();
        int rollID;

        do
        {
            rollID = Random.Range(0, 8);
        } while (portraitHolderInstance.CheckDuplicateID(rollID));

        guestFacialExpression = portraitHolderInstance.allGuests[rollID];
        portraitHolderInstance.UpdateGuestID(transform.parent.GetSiblingIndex(), rollID);

    }
}
