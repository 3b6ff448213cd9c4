/*
 * Runs the 4x4 sliding board. A swipe or arrow key picks a direction, and MakeDirection moves each
 * gem as far as it can, merging it into a matching neighbour where allowed. Each move is counted
 * in slidingGemNum until SlidingEndCheck reports them all done, which spawns one new gem and
 * reopens input. Slot state lives in two places that must agree: the haveGem/haveNoGem tag on each
 * slot and the gem parented under it. TransformNewTier builds the dish for a merged ID and either
 * delivers it or leaves it on the board, and CheckCongession ends the game when a full board has
 * no merge left.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class drawReader : MonoBehaviour
{
    /// <summary>
    /// Prefab lists copied from the shop at Start: tier-one and tier-two dishes indexed by
    /// TransformNewTier, and the tier-zero gems that SpawnNewGem picks from.
    /// </summary>
    private GameObject[] tierOne,
                         tierTwo,
                         thisTierZero;

    private GameObject newTier;
    private GameObject[] filledSlots;
    private GameObject[] unfilledSlot;

    private ShopManager shopM;
    private OrderManager orderM;
    private ScoreManager scoreM;

    /// <summary>
    /// Update ignores swipes and arrow keys while this is false, and MakeDirection clears it before
    /// any gem moves.
    /// </summary>
    public bool canSlide;

    public GameObject transParticle;
    public GameObject deliveryTray;

    private AudioSource thisAS;

    public GameObject[] guestSeats;

    public GameObject gameOverConfirmBox;

    public GameObject goldCoin;
    public GameObject silverCoin;

    /// <summary>
    /// Gems still moving in the current swipe: GoingDestination adds one per move and
    /// SlidingEndCheck removes one.
    /// </summary>
    private int slidingGemNum;

    private Vector2 touchStartPos;
    private Vector2 touchMovePos;
    private float distanceX;
    private float distanceY;
    private float screenDiagonal;

    /// <summary>
    /// Indexed [column][row], matching slots.cid and slots.rid. Rows grow in the up direction and
    /// columns toward the right.
    /// </summary>
    private GameObject[][] matrixCells;
    private GameObject thisMatrixCell;
    private GameObject destinationSlot;
    private GameObject activeSlotHandler;
    /// <summary>
    /// The column (vertical moves) or row (horizontal moves) that the current gem stays in.
    /// </summary>
    private int currentFixIndex;

    /// <summary>
    /// ID handed to the moving gem: 0 for a plain move, the shared ItemID for two identical gems,
    /// or the sum of both ItemIDs for a complementary pair.
    /// </summary>
    private float combinedID;

    void Start()
    {
        screenDiagonal = Mathf.Sqrt(Mathf.Pow(Screen.width, 2) + Mathf.Pow(Screen.height, 2));

        shopM = FindObjectOfType<ShopManager>();
        orderM = FindObjectOfType<OrderManager>();
        scoreM = FindObjectOfType<ScoreManager>();
        thisAS = GetComponent<AudioSource>();

        tierOne = shopM.tierOfOne.ToArray();
        tierTwo = shopM.tierOfTwo.ToArray();
        thisTierZero = shopM.CurrentTierOfZero.ToArray();


        InitializeMatrix();

        SpawnNewGem(5);

        // Input stays off after the first five gems. Within this class it is reopened only by
        // Reset, NextStep or MakeDirection.
        canSlide = false;
    }

    void Update()
    {
        if (canSlide)
        {
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);

                if (touch.phase == TouchPhase.Began)
                    touchStartPos = touch.position;

                // Only the start and end points of a single touch are used. A swipe counts when it
                // spans more than 3% of the screen diagonal, the complement of ClickManager's tap
                // limit.
                if (touch.phase == TouchPhase.Ended)
                {
                    touchMovePos = touch.position;

                    if (Vector2.Distance(touchStartPos, touchMovePos)/screenDiagonal > 0.03f)
                    {
                        distanceX = touchMovePos.x - touchStartPos.x;
                        distanceY = touchMovePos.y - touchStartPos.y;

                        MakeDirection();
                    }
                }
            }

            // Arrow keys feed fixed distances of 5 into the same direction test as a swipe; for
            // example, UpArrow gives dx 0 and dy 5 and takes the up branch.
            if (Input.GetKeyUp(KeyCode.UpArrow))
            {
                distanceX = 0;
                distanceY = 5;
                MakeDirection();
            }
            else if (Input.GetKeyUp(KeyCode.RightArrow))
            {
                distanceX = 5;
                distanceY = 0;
                MakeDirection();
            }
            else if (Input.GetKeyUp(KeyCode.DownArrow))
            {
                distanceX = 0;
                distanceY = -5;
                MakeDirection();
            }
            else if (Input.GetKeyUp(KeyCode.LeftArrow))
            {
                distanceX = -5;
                distanceY = 0;
                MakeDirection();
            }
        }
    }

    void MakeDirection()
    {
        thisAS.Play();
        canSlide = false;

        // The larger axis wins, so dx 30, dy 80 slides up. Equal magnitudes match no branch, so
        // nothing moves and input reopens at the end.
        if (distanceY > 0 && distanceY > Mathf.Abs(distanceX))
        {
            // The filled-slot list is taken once per swipe. Rows are processed from 2 down to 0 so
            // the gems nearest the top move first and free space for those behind. Row 3 is
            // skipped because it cannot move further up.
            filledSlots = GameObject.FindGameObjectsWithTag("haveGem");
            for (int i = 2; i >= 0; i--)
            {
                foreach (GameObject filledSlot in filledSlots)
                {
                    if (filledSlot.GetComponent<slots>().rid == i)
                    {
                        destinationSlot = null;
                        combinedID = 0f;
                        currentFixIndex = filledSlot.GetComponent<slots>().cid;

                        // Walks outward from the gem. Every empty cell becomes the new candidate,
                        // and the first occupied cell stops the walk after FindingDestination
                        // decides whether it can take a merge. Example: a gem in row 0, with rows
                        // 1 and 2 empty and a non-matching gem in row 3, ends in row 2.
                        int j = i + 1;
                        while (j <= 3)
                        {
                            thisMatrixCell = matrixCells[currentFixIndex][j];
                            activeSlotHandler = filledSlot;

                            if (thisMatrixCell.transform.childCount == 0)
                            {
                                destinationSlot = thisMatrixCell;
                            }
                            else
                            {
                                FindingDestination();
                                break;
                            }

                            j++;
                        }
                        // No candidate means a non-matching neighbour blocks the gem, so it stays
                        // put.
                        if (destinationSlot)
                        {
                            GoingDestination();
                        }
                    }
                }
            }
        }
        else if (distanceX > 0 && distanceX > Mathf.Abs(distanceY))
        {
            // Same as the up pass with rows and columns swapped: columns 2 to 0, moving toward
            // column 3.
            filledSlots = GameObject.FindGameObjectsWithTag("haveGem");
            for (int i = 2; i >= 0; i--)
            {
                foreach (GameObject filledSlot in filledSlots)
                {
                    if (filledSlot.GetComponent<slots>().cid == i)
                    {
                        destinationSlot = null;
                        combinedID = 0f;
                        currentFixIndex = filledSlot.GetComponent<slots>().rid;

                        int j = i + 1;
                        while (j <= 3)
                        {
                            thisMatrixCell = matrixCells[j][currentFixIndex];
                            activeSlotHandler = filledSlot;

                            if (thisMatrixCell.transform.childCount == 0)
                            {
                                destinationSlot = thisMatrixCell;
                            }
                            else
                            {
                                FindingDestination();
                                break;
                            }

                            j++;
                        }
                        if (destinationSlot)
                        {
                            GoingDestination();
                        }
                    }
                }
            }
        }
        else if (distanceY < 0 && Mathf.Abs(distanceY) > Mathf.Abs(distanceX))
        {
            // Downward pass: rows 1 to 3 in rising order, so the gems nearest row 0 move first.
            filledSlots = GameObject.FindGameObjectsWithTag("haveGem");
            for (int i = 1; i <= 3; i++)
            {
                foreach (GameObject filledSlot in filledSlots)
                {
                    if (filledSlot.GetComponent<slots>().rid == i)
                    {
                        destinationSlot = null;
                        combinedID = 0f;
                        currentFixIndex = filledSlot.GetComponent<slots>().cid;

                        int j = i - 1;
                        while (j >= 0)
                        {
                            thisMatrixCell = matrixCells[currentFixIndex][j];
                            activeSlotHandler = filledSlot;

                            if (thisMatrixCell.transform.childCount == 0)
                            {
                                destinationSlot = thisMatrixCell;
                            }
                            else
                            {
                                FindingDestination();
                                break;
                            }

                            j--;
                        }
                        if (destinationSlot)
                        {
                            GoingDestination();
                        }
                    }
                }
            }
        }
        else if (distanceX <0 && Mathf.Abs(distanceX) > Mathf.Abs(distanceY))
        {
            // Leftward pass: columns 1 to 3, moving toward column 0.
            filledSlots = GameObject.FindGameObjectsWithTag("haveGem");
            for (int i = 1; i <= 3; i++)
            {
                foreach (GameObject filledSlot in filledSlots)
                {
                    if (filledSlot.GetComponent<slots>().cid == i)
                    {
                        destinationSlot = null;
                        combinedID = 0f;
                        currentFixIndex = filledSlot.GetComponent<slots>().rid;

                        int j = i - 1;
                        while (j >= 0)
                        {
                            thisMatrixCell = matrixCells[j][currentFixIndex];
                            activeSlotHandler = filledSlot;

                            if (thisMatrixCell.transform.childCount == 0)
                            {
                                destinationSlot = thisMatrixCell;
                            }
                            else
                            {
                                FindingDestination();
                                break;
                            }

                            j--;
                        }
                        if (destinationSlot)
                        {
                            GoingDestination();
                        }
                    }
                }
            }
        }

        // The counter is still 0 when no gem moved. In that case no new gem spawns and input
        // reopens at once; otherwise SlidingEndCheck reopens it.
        if (slidingGemNum == 0)
        {
            canSlide = true;
        }
    }

    /// <summary>
    /// Called with the blocking cell in thisMatrixCell and the moving gem's slot in
    /// activeSlotHandler. A merge needs exactly one gem in the cell. A cell that already received a
    /// gem earlier in the same pass has two children, so it cannot merge again.
    /// </summary>
    void FindingDestination()
    {
        if (thisMatrixCell.transform.childCount == 1)
        {
            // Identical gems are recognised by equal GameObject names, and the merged ID is the
            // moving gem's own ItemID.
            if (thisMatrixCell.transform.GetChild(0).gameObject.name == activeSlotHandler.transform.GetChild(0).gameObject.name)
            {
                combinedID = activeSlotHandler.transform.GetChild(0).GetComponent<gem>().ItemID;
                destinationSlot = thisMatrixCell;
            }

            else if ((thisMatrixCell.transform.GetChild(0).gameObject.tag == "CatA" && activeSlotHandler.transform.GetChild(0).gameObject.tag == "CatB") ||
                (thisMatrixCell.transform.GetChild(0).gameObject.tag == "CatB" && activeSlotHandler.transform.GetChild(0).gameObject.tag == "CatA") ||
                (thisMatrixCell.transform.GetChild(0).gameObject.tag == "CatC" && activeSlotHandler.transform.GetChild(0).gameObject.tag == "CatD") ||
                (thisMatrixCell.transform.GetChild(0).gameObject.tag == "CatD" && activeSlotHandler.transform.GetChild(0).gameObject.tag == "CatC"))
            {
                // CatA pairs with CatB and CatC with CatD, in either order, and the merged ID is
                // the sum of both ItemIDs. With no match, destinationSlot keeps the last empty
                // cell, or null.
                combinedID = thisMatrixCell.transform.GetChild(0).GetComponent<gem>().ItemID + activeSlotHandler.transform.GetChild(0).GetComponent<gem>().ItemID;
                destinationSlot = thisMatrixCell;
            }
        }
    }

    /// <summary>
    /// Commits a move. It counts it, swaps the two slot tags and starts the gem toward the
    /// destination with the merge ID. The gem is reparented at once, so later childCount checks in
    /// the same swipe see the cell as taken.
    /// </summary>
    void GoingDestination()
    {
        slidingGemNum++;
        activeSlotHandler.tag = "haveNoGem";
        destinationSlot.tag = "haveGem";
        activeSlotHandler.transform.GetChild(0).GetComponent<gem>().StartMove(destinationSlot, combinedID);
        activeSlotHandler.transform.GetChild(0).transform.parent = destinationSlot.transform;
    }

    /// <summary>
    /// Called once per finished gem move. When the last move reports, one new gem is placed and
    /// NextStep reopens input 0.1 s later.
    /// </summary>
    public void SlidingEndCheck ()
    {
        slidingGemNum--;

        if (slidingGemNum == 0)
        {
            SpawnNewGem(1);
            StartCoroutine(NextStep());
        }
    }

    IEnumerator NextStep ()
    {
        yield return new WaitForSeconds(0.1f);

        canSlide = true;
    }

    void SpawnNewGem(int amount)
    {
        for (int i = 0; i < amount; i++)
        {
            // Empty slots are looked up again on each pass because the previous pass retagged its
            // slot, so the same slot is never picked twice. With no empty slot, the pass places
            // nothing.
            unfilledSlot = GameObject.FindGameObjectsWithTag("haveNoGem");
            if (unfilledSlot.Length > 0)
            {
                // Random.Range with ints excludes the upper bound, so x is always a valid index.
                int x = Random.Range(0, unfilledSlot.Length);

                GameObject newGem = Instantiate(thisTierZero[Random.Range(0, thisTierZero.Length)], unfilledSlot[x].transform.position, Quaternion.identity);
                newGem.transform.parent = unfilledSlot[x].transform;
                newGem.transform.position = unfilledSlot[x].transform.position;
                unfilledSlot[x].tag = "haveGem";
            }
        }

        // unfilledSlot holds the list from before the last placement. A length of 1 therefore
        // means the last free slot was just filled and the board is full, and the check then runs
        // after a short Invoke delay.
        if (unfilledSlot.Length == 1)
        {
            Invoke("CheckCongession", 0.01f);
        }
    }

    void InitializeMatrix()
    {
        // Slot-n goes to column (n-1) % 4 and row (n-1) / 4; for example, Slot-7 is [2][1] and
        // Slot-16 is [3][3].
        matrixCells = new GameObject[4][] { new GameObject[4], new GameObject[4], new GameObject[4], new GameObject[4] };

        matrixCells[0][0] = GameObject.Find("Slot-1");
        matrixCells[0][1] = GameObject.Find("Slot-5");
        matrixCells[0][2] = GameObject.Find("Slot-9");
        matrixCells[0][3] = GameObject.Find("Slot-13");

        matrixCells[1][0] = GameObject.Find("Slot-2");
        matrixCells[1][1] = GameObject.Find("Slot-6");
        matrixCells[1][2] = GameObject.Find("Slot-10");
        matrixCells[1][3] = GameObject.Find("Slot-14");

        matrixCells[2][0] = GameObject.Find("Slot-3");
        matrixCells[2][1] = GameObject.Find("Slot-7");
        matrixCells[2][2] = GameObject.Find("Slot-11");
        matrixCells[2][3] = GameObject.Find("Slot-15");

        matrixCells[3][0] = GameObject.Find("Slot-4");
        matrixCells[3][1] = GameObject.Find("Slot-8");
        matrixCells[3][2] = GameObject.Find("Slot-12");
        matrixCells[3][3] = GameObject.Find("Slot-16");
    }

    public void Reset()
    {
        // Clears all 16 cells. Destroy takes effect at the end of the frame, which does not matter
        // here because SpawnNewGem picks slots by tag rather than by child count.
        for (int i = 0; i <= 3; i++)
        {
            for (int j = 0; j <= 3; j++)
            {
                matrixCells[i][j].tag = "haveNoGem";

                if (matrixCells[i][j].transform.childCount > 0)
                {
                    Destroy(matrixCells[i][j].transform.GetChild(0).gameObject);
                }
            }
        }

        combinedID = 0;

        orderM.ResetOrder();
        scoreM.ResetScore();
        SpawnNewGem(5);
        canSlide = true;

        slidingGemNum = 0;
    }

    public void TransformNewTier (float gemID, int stackSize, GameObject combineSlot)
    {
        // Rounds to two decimals so a float sum matches the literals below: 1.1000001 becomes
        // Mathf.Round(110.00001) / 100 = 1.1.
        gemID = Mathf.Round(gemID * 100.0f) / 100.0f;
        // One-decimal IDs map to tierOne: 1.1 to 1.4 give indices 0 to 3, and 2.1 to 2.4 give 4 to
        // 7. Two-decimal IDs map to tierTwo in blocks of four, where 1.y1, 2.y1, 1.y2 and 2.y2
        // start at 0, 4, 8 and 12; for example, 2.32 is index 14.
        if (gemID == 1.1f)
        {
            newTier = Instantiate(tierOne[0], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 1.2f)
        {
            newTier = Instantiate(tierOne[1], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 1.3f)
        {
            newTier = Instantiate(tierOne[2], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 1.4f)
        {
            newTier = Instantiate(tierOne[3], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 2.1f)
        {
            newTier = Instantiate(tierOne[4], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 2.2f)
        {
            newTier = Instantiate(tierOne[5], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 2.3f)
        {
            newTier = Instantiate(tierOne[6], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 2.4f)
        {
            newTier = Instantiate(tierOne[7], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 1.11f)
        {
            newTier = Instantiate(tierTwo[0], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 1.21f)
        {
            newTier = Instantiate(tierTwo[1], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 1.31f)
        {
            newTier = Instantiate(tierTwo[2], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 1.41f)
        {
            newTier = Instantiate(tierTwo[3], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 2.11f)
        {
            newTier = Instantiate(tierTwo[4], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 2.21f)
        {
            newTier = Instantiate(tierTwo[5], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 2.31f)
        {
            newTier = Instantiate(tierTwo[6], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 2.41f)
        {
            newTier = Instantiate(tierTwo[7], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 1.12f)
        {
            newTier = Instantiate(tierTwo[8], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 1.22f)
        {
            newTier = Instantiate(tierTwo[9], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 1.32f)
        {
            newTier = Instantiate(tierTwo[10], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 1.42f)
        {
            newTier = Instantiate(tierTwo[11], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 2.12f)
        {
            newTier = Instantiate(tierTwo[12], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 2.22f)
        {
            newTier = Instantiate(tierTwo[13], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 2.32f)
        {
            newTier = Instantiate(tierTwo[14], combineSlot.transform.position, Quaternion.identity);
            
        }
        else if (gemID == 2.42f)
        {
            newTier = Instantiate(tierTwo[15], combineSlot.transform.position, Quaternion.identity);
        }
        else
        {
            // An unknown ID is only logged, and newTier stays null, so no dish, particle or order
            // check follows.
            print("Something wrong with the dish. The request ID is " + gemID + ". The location at " + combineSlot.name);
            newTier = null;
        }

        if (newTier)
        {
            Instantiate(transParticle, combineSlot.transform.position, Quaternion.identity);

            // A merged dish that a guest ordered goes straight to delivery. Otherwise it stays in
            // the combine slot with the stack size carried over.
            GameObject confirmedGuest = orderM.checkOrderMatch(gemID);
            if (confirmedGuest != null)
            {
                FinishingFoodOrder(newTier, stackSize, combineSlot, confirmedGuest);
            }
            else
            {
                newTier.transform.parent = combineSlot.transform;
                newTier.GetComponent<gem>().StackNumber = stackSize;
            }
            
        }
    }

    public void FinishingFoodOrder (GameObject thisFood, int stackSize, GameObject foodHolder, GameObject guest)
    {
        // Also reached from taps in ClickManager. Pays a silver coin for tier 1 and a gold coin
        // for tier 2, placed at the guest's x but at the prefab's own y and z.
        int tierLevel = FindTierLevel(thisFood.GetComponent<gem>().ItemID);
        if (tierLevel == 1)
        {
            GameObject coin = Instantiate(silverCoin);
            coin.transform.position = new Vector3(guest.transform.position.x, silverCoin.transform.position.y, silverCoin.transform.position.z);
        }
        else if (tierLevel == 2)
        {
            GameObject coin = Instantiate(goldCoin);
            coin.transform.position = new Vector3(guest.transform.position.x, goldCoin.transform.position.y, goldCoin.transform.position.z);
        }

        // Income is tier × income multiplier × unit price × stack, so 2 × 3 × 10 × 2 gives 120.
        // Likes scale with the tier only.
        scoreM.UpdateIncome(tierLevel * thisFood.GetComponent<gem>().IncomeMultiplier * shopM.UnitPrice * stackSize);
        scoreM.LikeProgressing(tierLevel * thisFood.GetComponent<gem>().LikeMultiplier);

        // The slot is freed by tag and the dish moves under a new tray. The dish's first child is
        // then hidden, and the tray is sent to the guest.
        foodHolder.tag = "haveNoGem";
        GameObject goTray = Instantiate(deliveryTray, foodHolder.transform.position, Quaternion.identity);
        thisFood.transform.parent = goTray.transform;
        thisFood.transform.GetChild(0).gameObject.SetActive(false);
        goTray.GetComponent<DeliveryTray>().GetTarget(guest);
    }

    /// <summary>
    /// Marks as sellable every gem on the board whose ItemID equals itemID exactly, then returns
    /// null.
    /// </summary>
    public GameObject CheckExistingFood (float itemID)
    {
        filledSlots = GameObject.FindGameObjectsWithTag("haveGem");
        foreach (GameObject filledSlot in filledSlots)
        {
            if (filledSlot.transform.GetChild(0).GetComponent<gem>().ItemID == itemID)
            {
                filledSlot.transform.GetChild(0).GetComponent<gem>().SetSellable();
            }
        }

        return null;
    }

    /// <summary>
    /// The tier comes from the length of the ID's string form. 1.1 prints as "1.1" (3 characters)
    /// and gives 1, while 2.41 prints as "2.41" and gives 2. Any other length, including a whole
    /// number such as "2", also gives 2.
    /// </summary>
    public int FindTierLevel (float itemID)
    {
        if (itemID.ToString().Length == 3)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }

    /// <summary>
    /// Runs only after SpawnNewGem has filled the board, so every neighbour has a child at index 0.
    /// For each gem it checks up, right, down and left for an identical name or a CatA/CatB or
    /// CatC/CatD pair, and the first hit ends the search. With no possible merge, the game-over box
    /// opens and timeScale 0 stops time-scaled play.
    /// </summary>
    void CheckCongession ()
    {
        bool isExisted = false;

        filledSlots = GameObject.FindGameObjectsWithTag("haveGem");
        foreach (GameObject filledSlot in filledSlots)
        {
            int activeRid = filledSlot.GetComponent<slots>().rid;
            int activeCid = filledSlot.GetComponent<slots>().cid;

            if (activeRid < 3)
            {
                Transform blockToCompare = matrixCells[activeCid][activeRid + 1].transform.GetChild(0);
                if (filledSlot.transform.GetChild(0).name == blockToCompare.name)
                {
                    isExisted = true;
                    break;
                }
                else if ((blockToCompare.gameObject.tag == "CatA" && filledSlot.transform.GetChild(0).gameObject.tag == "CatB") ||
         (blockToCompare.gameObject.tag == "CatB" && filledSlot.transform.GetChild(0).gameObject.tag == "CatA") ||
         (blockToCompare.gameObject.tag == "CatC" && filledSlot.transform.GetChild(0).gameObject.tag == "CatD") ||
         (blockToCompare.gameObject.tag == "CatD" && filledSlot.transform.GetChild(0).gameObject.tag == "CatC"))
                { 
                    isExisted = true;
                    break;
                }
            }
            
            if (activeCid < 3)
            {
                Transform blockToCompare = matrixCells[activeCid + 1][activeRid].transform.GetChild(0);
                if (filledSlot.transform.GetChild(0).name == blockToCompare.name)
                {
                    isExisted = true;
                    break;
                }
                else if ((blockToCompare.gameObject.tag == "CatA" && filledSlot.transform.GetChild(0).gameObject.tag == "CatB") ||
         (blockToCompare.gameObject.tag == "CatB" && filledSlot.transform.GetChild(0).gameObject.tag == "CatA") ||
         (blockToCompare.gameObject.tag == "CatC" && filledSlot.transform.GetChild(0).gameObject.tag == "CatD") ||
         (blockToCompare.gameObject.tag == "CatD" && filledSlot.transform.GetChild(0).gameObject.tag == "CatC"))
                {
                    isExisted = true;
                    break;
                }
            }

            if (activeRid > 0)
            {
                Transform blockToCompare = matrixCells[activeCid][activeRid - 1].transform.GetChild(0);
                if (filledSlot.transform.GetChild(0).name == blockToCompare.name)
                {
                    isExisted = true;
                    break;
                }
                else if ((blockToCompare.gameObject.tag == "CatA" && filledSlot.transform.GetChild(0).gameObject.tag == "CatB") ||
         (blockToCompare.gameObject.tag == "CatB" && filledSlot.transform.GetChild(0).gameObject.tag == "CatA") ||
         (blockToCompare.gameObject.tag == "CatC" && filledSlot.transform.GetChild(0).gameObject.tag == "CatD") ||
         (blockToCompare.gameObject.tag == "CatD" && filledSlot.transform.GetChild(0).gameObject.tag == "CatC"))
                {
                    isExisted = true;
                    break;
                }
            }

            if (activeCid > 0)
            {
                Debug.Log("activeCid = " + activeCid + ", activeRid = " + activeRid);
                Transform blockToCompare = matrixCells[activeCid - 1][activeRid].transform.GetChild(0);
                if (filledSlot.transform.GetChild(0).name == blockToCompare.name)
                {
                    isExisted = true;
                    break;
                }
                else if ((blockToCompare.gameObject.tag == "CatA" && filledSlot.transform.GetChild(0).gameObject.tag == "CatB") ||
         (blockToCompare.gameObject.tag == "CatB" && filledSlot.transform.GetChild(0).gameObject.tag == "CatA") ||
         (blockToCompare.gameObject.tag == "CatC" && filledSlot.transform.GetChild(0).gameObject.tag == "CatD") ||
         (blockToCompare.gameObject.tag == "CatD" && filledSlot.transform.GetChild(0).gameObject.tag == "CatC"))
                {
                    isExisted = true;
                    break;
                }
            }
        }

        if(isExisted)
        {
            isExisted = false;
        }
        else
        {
            gameOverConfirmBox.SetActive(true);
            Time.timeScale = 0;
        }
    }
}
