/*
 * Runs a scripted tutorial on a 4x4 grid of slot objects. Swipes or arrow keys slide the gems
 * toward one edge, and a gem merges into the first occupied cell when the two combine. A stage
 * index decides what the player is shown and which dish is wanted next. Slide results come back
 * through SlidingEndCheck and TransformNewTier, and both re-run StageFlow for the current stage,
 * which checks the newest dish in newTier and either advances the index or arms a one-tap prompt.
 * Slot tags and slot child counts both record occupancy, and the routines that move, spawn or
 * remove gems keep them in step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class tutorialFlow : MonoBehaviour
{
    //====== Swipe ======
    float distanceX, distanceY;
    /// <summary>
    /// Length of the screen diagonal in pixels; swipe lengths are divided by it so the threshold in
    /// Update scales with resolution.
    /// </summary>
    float screenDiagonal;
    /// <summary>
    /// Only the positions at TouchPhase.Began and TouchPhase.Ended are compared, so the direction
    /// comes from the net displacement, not the path taken.
    /// </summary>
    Vector2 touchStartPos, touchMovePos;
    /// <summary>
    /// Gate for new slides: cleared at the start of MakeDirection and set again either there, when
    /// nothing moved, or 0.1 s after the in-flight count reaches zero in SlidingEndCheck.
    /// </summary>
    bool canSlide;
    /// <summary>
    /// Armed by ReadyOneTouch after a delay; the next mouse-button release then advances the stage
    /// once and disarms it.
    /// </summary>
    bool canOneTouch;

    //====== Gems(Items in the grid) ======
    GameObject[][] matrixCells;

    //====== Shared assets ======
    GameObject newTier;
    GameObject[] spawnObjectHandler;

    //var for FSM
    int tutorialStageIndex;
    /// <summary>
    /// Source of the gem prefab lists and of the food images used for chef orders.
    /// </summary>
    TutorialManager tutorM;
    /// <summary>
    /// Prefab arrays by tier: tier-zero gems are spawned on the field, and tiers one and two are
    /// made by TransformNewTier. tierZero[3] is used directly, so tierZero must hold at least four
    /// entries.
    /// </summary>
    GameObject[] tierZero, tierOne, tierTwo;
    /// <summary>
    /// Dish IDs still wanted in the current order section, matched to chefOrders by index; a
    /// delivered dish zeroes its entry.
    /// </summary>
    float[] sectionTestFoodID;

    public Text tm;

    //===== Public var for polishing =====
    public GameObject transParticle, deliveryTray;
    public SpriteRenderer[] chefOrders;
    public Image chefDialogueBubble, nextIndicator;
    public Text chefDialogueText;
    public GameObject coveringMask, downArrow, btnRecipe, slidingFinger;
    public Text finishButtonText;

    // Start is called before the first frame update
    void Start()
    {
        // Pythagoras on the pixel size; for example, 1920x1080 gives about 2203.
        screenDiagonal = Mathf.Sqrt(Mathf.Pow(Screen.width, 2f) + Mathf.Pow(Screen.height, 2f));
        tutorM = FindObjectOfType<TutorialManager>();
        tierZero = tutorM.tierOfZero.ToArray();
        tierOne = tutorM.tierOfOne.ToArray();
        tierTwo = tutorM.tierOfTwo.ToArray();
        InitializeMatrix();
        // Stage 0 lays out the opening gems and moves the index to 1 itself.
        StageFlow(tutorialStageIndex);
        canSlide = true;
    }

    // Update is called once per frame
    void Update()
    {
        //====== Slide version 2.0 ======
        if (this.canSlide && !coveringMask.activeSelf)
        {
            //====== Mobile input ======
            if (Input.touchCount == 1)
            {
                // Only single-finger gestures count; a lift that happens while a second finger is
                // down is not seen, and the Began position is kept until an Ended arrives.
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    touchStartPos = touch.position;
                }
                if (touch.phase == TouchPhase.Ended)
                {
                    touchMovePos = touch.position;

                    // A swipe must cover more than 3% of the diagonal, about 66 pixels on
                    // 1920x1080; a shorter lift does nothing here.
                    if (Vector2.Distance(touchStartPos, touchMovePos) / screenDiagonal > 0.03f)
                    {
                        distanceX = touchMovePos.x - touchStartPos.x;
                        distanceY = touchMovePos.y - touchStartPos.y;
                        MakeDirection();
                    }
                }
            }

            //====== Keyboard input ======
            if (Input.GetKeyUp(KeyCode.UpArrow)) //Forwards
            {
                // Arrow keys feed fixed displacements; MakeDirection uses only the dominant axis
                // and its sign, so any nonzero size would work.
                distanceX = 0;
                distanceY = 5;
                MakeDirection();
            }
            else if (Input.GetKeyUp(KeyCode.RightArrow)) //Right
            {
                distanceX = 5;
                distanceY = 0;
                MakeDirection();
            }
            else if (Input.GetKeyUp(KeyCode.DownArrow)) //Backwards
            {
                distanceX = 0;
                distanceY = -5;
                MakeDirection();
            }
            else if (Input.GetKeyUp(KeyCode.LeftArrow)) //Left
            {
                distanceX = -5;
                distanceY = 0;
                MakeDirection();
            }
        }

        // This check runs even while the mask is up. A release advances the stage while a tap
        // prompt is armed, and the mask lifts 2 s later, so swipes stay blocked until then.
        if (canOneTouch && Input.GetMouseButtonUp(0))
        {
            canOneTouch = false;
            // The pre-increment stores the new index before the call, so a stage that raises the
            // index itself builds on the new value.
            StageFlow(++tutorialStageIndex);
            Invoke("OpenMask", 2f);
        }
    }
    /// <summary>
    /// Picks the dominant axis of the displacement and slides the gems that way, starting with the
    /// cells nearest the target edge. For example, distanceX 3 and distanceY -5 select slide down,
    /// while equal magnitudes such as 4 and 4 match no branch and nothing moves.
    /// </summary>
    private void MakeDirection()
    {
        // Blocked until the slide finishes; the check at the end of this method or SlidingEndCheck
        // releases it.
        canSlide = false;
        //Slide up
        if (distanceY > 0 && distanceY > Mathf.Abs(distanceX))
        {
            //--This is simply sort the filled gems.
            filledSlots = GameObject.FindGameObjectsWithTag("haveGem");
            // Rows are handled from 2 down to 0, so a gem ahead has already moved and been
            // reparented before the one behind scans past it. Row 3 has nowhere to go.
            for (int rowIndex = 2; rowIndex >= 0; rowIndex--)
            {
                // filledSlots comes from before the swipe, so a gem that moved into a new slot
                // during this pass is not picked up and moved a second time.
                foreach (GameObject filledSlot in filledSlots)
                {
                    if (filledSlot.GetComponent<slots>().rid == rowIndex)
                    {
                        destinationSlot = null;
                        combinedID = 0f;
                        // The column stays fixed while the row index walks upward; matrixCells is
                        // indexed [column][row].
                        currentFixIndex = filledSlot.GetComponent<slots>().cid;
                        //--This part is the search one by one above the current pos.
                        for (int index = rowIndex + 1; index < 4; index++)
                        {
                            thisMatrixCell = matrixCells[currentFixIndex][index];
                            activeSlotHandler = filledSlot;
                            // Emptiness is read from the child count, which GoingDestination
                            // updates at once by reparenting. Each empty cell replaces the landing
                            // spot, so the furthest reachable cell wins.
                            if (thisMatrixCell.transform.childCount == 0)
                            {
                                destinationSlot = thisMatrixCell;
                            }
                            else
                            { //--This part is the first slot that has gem.
                                //--Also includes the auto combine.
                                FindingDestination();
                                // The scan ends at the first occupied cell. If it did not combine,
                                // the gem stops in the last empty cell before it, or stays put
                                // when that cell was adjacent.
                                break;
                            }
                        }

                        //--I don't want below object move back to the original place.
                        if (destinationSlot)
                        {
                            // Example: a gem at row 0, with rows 1 and 2 empty and a non-combining
                            // gem at row 3, lands at row 2.
                            GoingDestination();
                        }
                    }
                }
            }
        }
        //Slide right
        else if (distanceX > 0 && distanceX > Mathf.Abs(distanceY))
        {
            filledSlots = GameObject.FindGameObjectsWithTag("haveGem");
            // Columns go from 2 down to 0 so the rightmost gems settle first; here the row is
            // fixed and the column index advances.
            for (int columnIndex = 2; columnIndex >= 0; columnIndex--)
            {
                foreach (GameObject filledSlot in filledSlots)
                {
                    if (filledSlot.GetComponent<slots>().cid == columnIndex)
                    {
                        destinationSlot = null;
                        combinedID = 0f;
                        currentFixIndex = filledSlot.GetComponent<slots>().rid;
                        for (int index = columnIndex + 1; index < 4; index++)
                        {
                            thisMatrixCell = matrixCells[index][currentFixIndex];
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
                        }

                        if (destinationSlot)
                        {
                            // Example: a gem at column 1 next to a combinable gem at column 2
                            // targets column 2 with combinedID set, so it merges instead of
                            // staying in column 1.
                            GoingDestination();
                        }
                    }
                }
            }
        }
        //Slide down
        else if (distanceY < 0 && Mathf.Abs(distanceY) > Mathf.Abs(distanceX))
        {
            filledSlots = GameObject.FindGameObjectsWithTag("haveGem");
            // Mirror of the upward slide: rows 1 to 3 ascending, so the bottom rows settle first
            // and row 0, already at the edge, is skipped.
            for (int rowIndex = 1; rowIndex < 4; rowIndex++)
            {
                foreach (GameObject filledSlot in filledSlots)
                {
                    if (filledSlot.GetComponent<slots>().rid == rowIndex)
                    {
                        destinationSlot = null;
                        combinedID = 0f;
                        currentFixIndex = filledSlot.GetComponent<slots>().cid;
                        for (int index = rowIndex - 1; index >= 0; index--)
                        {
                            thisMatrixCell = matrixCells[currentFixIndex][index];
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
                        }

                        if (destinationSlot)
                        {
                            GoingDestination();
                        }
                    }
                }
            }
        }
        //Slide Left
        else if (distanceX < 0 && Mathf.Abs(distanceX) > Mathf.Abs(distanceY))
        {
            filledSlots = GameObject.FindGameObjectsWithTag("haveGem");
            // Columns 1 to 3 ascending; column 0 is already at the left edge.
            for (int columnIndex = 1; columnIndex < 4; columnIndex++)
            {
                foreach (GameObject filledSlot in filledSlots)
                {
                    if (filledSlot.GetComponent<slots>().cid == columnIndex)
                    {
                        destinationSlot = null;
                        combinedID = 0;
                        currentFixIndex = filledSlot.GetComponent<slots>().rid;
                        for (int index = columnIndex - 1; index >= 0; index--)
                        {
                            thisMatrixCell = matrixCells[index][currentFixIndex];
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
                        }

                        if (destinationSlot)
                        {
                            GoingDestination();
                        }
                    }
                }
            }
        }

        // slidingGemNum counts the gems sent by GoingDestination and is lowered only in
        // SlidingEndCheck; when none were sent, input is released here instead.
        if (slidingGemNum == 0)
        {
            canSlide = true;
        }
    }

    /// <summary>
    /// Merge value for the current mover: 0 for a plain move, otherwise the value set by
    /// FindingDestination. It is reset before each gem's scan and passed to StartMove.
    /// </summary>
    private float combinedID;

    /// <summary>
    /// Row or column shared by the mover and every cell it scans, depending on the slide axis.
    /// </summary>
    private int currentFixIndex;

    //for swipe hander
    private GameObject[] filledSlots;
    /// <summary>
    /// Scratch state for one gem's scan: the cell being examined, the landing cell found so far
    /// (null when there is none), and the slot the gem leaves.
    /// </summary>
    private GameObject thisMatrixCell, destinationSlot, activeSlotHandler;

    //A part of make sliding function.
    private void FindingDestination()
    {
        // Only a cell holding exactly one gem can take a merge. A cell that already received a
        // merging gem in this swipe has two children and acts as a blocker, so each cell merges at
        // most once per swipe.
        if (thisMatrixCell.transform.childCount == 1)
        {
            // Gems instantiated from the same prefab share a name, so this matches identical gems;
            // combinedID then takes the mover's ItemID alone.
            if (thisMatrixCell.transform.GetChild(0).gameObject.name == activeSlotHandler.transform.GetChild(0).gameObject.name)
            {
                combinedID = activeSlotHandler.transform.GetChild(0).GetComponent<tutorialGems>().ItemID;
                destinationSlot = thisMatrixCell;
            }
            else if (thisMatrixCell.transform.GetChild(0).gameObject.tag == "CatA" && activeSlotHandler.transform.GetChild(0).gameObject.tag == "CatB" ||
                thisMatrixCell.transform.GetChild(0).gameObject.tag == "CatB" && activeSlotHandler.transform.GetChild(0).gameObject.tag == "CatA" ||
                thisMatrixCell.transform.GetChild(0).gameObject.tag == "CatC" && activeSlotHandler.transform.GetChild(0).gameObject.tag == "CatD" ||
                thisMatrixCell.transform.GetChild(0).gameObject.tag == "CatD" && activeSlotHandler.transform.GetChild(0).gameObject.tag == "CatC")
            {
                // CatA with CatB, or CatC with CatD, in either order, combine by summing both
                // ItemIDs. Any other pair leaves combinedID at 0 and the landing spot at the last
                // empty cell.
                combinedID = thisMatrixCell.transform.GetChild(0).GetComponent<tutorialGems>().ItemID +
                    activeSlotHandler.transform.GetChild(0).GetComponent<tutorialGems>().ItemID;
                destinationSlot = thisMatrixCell;
            }
        }
    }

    //A part of make sliding function.
    private void GoingDestination()
    {
        // Raised here and lowered in SlidingEndCheck; together the two decide when the whole slide
        // is over.
        slidingGemNum++;
        // Tags are swapped before the move, so tag-based lookups already see where the gem will
        // end up.
        activeSlotHandler.tag = "haveNoGem";
        destinationSlot.tag = "haveGem";
        activeSlotHandler.transform.GetChild(0).GetComponent<tutorialGems>().StartMove(destinationSlot, combinedID);
        // Reparenting at once makes the destination's child count include this gem for gems
        // scanned later in the same swipe; after a merge the cell holds two children.
        activeSlotHandler.transform.GetChild(0).transform.parent = destinationSlot.transform;
    }

    /// <summary>
    /// Number of gems still in flight from the current slide.
    /// </summary>
    int slidingGemNum;
    /// <summary>
    /// Each call lowers the in-flight count. At zero or below, the count is clamped so extra calls
    /// cannot drive it negative, stage-specific spawns refill the field, the current stage re-runs
    /// so it can react to a new dish, and swipes reopen 0.1 s later.
    /// </summary>
    public void SlidingEndCheck()
    {
        slidingGemNum--;
        if (slidingGemNum <= 0)
        {
            slidingGemNum = 0;

            // In stage 5, each finished slide adds one tier-zero gem, never the prefab at index 2.
            if (tutorialStageIndex == 5)
            {
                SpawnNewGemExcept(2);
            }
            //handle spawn crossing in section 12
            if (tutorialStageIndex == 12)
            {
                // In stage 12, each finished slide adds one tier-zero gem of any kind.
                SpawnNewGem(1);
            }
            // The stages that wait for a dish act only when newTier is set, so a slide that
            // produced no dish changes nothing there.
            StageFlow(tutorialStageIndex);
            StartCoroutine(NextStep());
        }
    }

    /// <summary>
    /// Short delay before swipes reopen, after StageFlow has run.
    /// </summary>
    IEnumerator NextStep()
    {
        yield return new WaitForSeconds(0.1f);
        canSlide = true;
    }

    /// <summary>
    /// Maps scene slots to matrixCells[column][row]: Slot-n sits at column (n-1) % 4 and row (n-1)
    /// / 4, so Slot-7 is [2][1]. A slot that GameObject.Find cannot locate leaves a null cell.
    /// </summary>
    void InitializeMatrix()
    {
        matrixCells = new GameObject[4][];
        matrixCells[0] = new GameObject[4];
        matrixCells[1] = new GameObject[4];
        matrixCells[2] = new GameObject[4];
        matrixCells[3] = new GameObject[4];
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

    /// <summary>
    /// Builds the dish for a merge result. requestID picks a prefab by exact float equality, so it
    /// must arrive as exactly 1.1f, 2.1f, 1.11f or 2.11f; any other value logs a message and
    /// creates nothing.
    /// </summary>
    public void TransformNewTier(float requestID, int stackSize, GameObject destination)
    {
        if (requestID == 1.1f)
        {
            newTier = Instantiate(tierOne[0], destination.transform.position, Quaternion.identity);
        }
        else if (requestID == 2.1f)
        {
            newTier = Instantiate(tierOne[1], destination.transform.position, Quaternion.identity);
        }
        else if (requestID == 1.11f)
        {
            newTier = Instantiate(tierTwo[0], destination.transform.position, Quaternion.identity);
        }
        else if (requestID == 2.11f)
        {
            newTier = Instantiate(tierTwo[1], destination.transform.position, Quaternion.identity);
        }
        else
        {
            print("Something wrong with the dish. The request ID is " + requestID);
            newTier = null;
        }

        // The dish is parented under the destination slot and given the stack size, then the
        // current stage runs with newTier set so it can check or deliver the dish.
        if (newTier)
        {
            Instantiate(transParticle, destination.transform.position, Quaternion.identity);
            newTier.transform.parent = destination.transform;
            newTier.GetComponent<tutorialGems>().StackNumber = stackSize;

            //Reset sections here
            StageFlow(tutorialStageIndex);
        }
    }

    /// <summary>
    /// Empty slots are looked up again on each pass, because the tag change below removes the slot
    /// just filled. When no slot is empty, that pass places nothing.
    /// </summary>
    void SpawnNewGem(int amount)
    {
        for (int index = 0; index < amount; index++)
        {
            GameObject[] eachNoGemSlot = GameObject.FindGameObjectsWithTag("haveNoGem");
            if (eachNoGemSlot.Length > 0)
            {
                // Random.Range with ints excludes the upper bound, so every empty slot and every
                // tierZero prefab can be picked.
                int indexRandomPlace = Random.Range(0, eachNoGemSlot.Length);
                GameObject newGem = Instantiate(tierZero[Random.Range(0, tierZero.Length)], eachNoGemSlot[indexRandomPlace].transform.position, Quaternion.identity);
                newGem.transform.parent = eachNoGemSlot[indexRandomPlace].transform;
                eachNoGemSlot[indexRandomPlace].tag = "haveGem";
            }
        }
    }

    /// <summary>
    /// Places one gem in a random empty slot, rerolling the prefab index in 0..3 until it differs
    /// from exception. For example, exception 2 leaves indexes 0, 1 and 3. An exception outside
    /// 0..3 excludes nothing.
    /// </summary>
    void SpawnNewGemExcept(int exception)
    {
        GameObject[] eachNoGemSlot = GameObject.FindGameObjectsWithTag("haveNoGem");
        if (eachNoGemSlot.Length > 0)
        {
            int indexRandomPlace = Random.Range(0, eachNoGemSlot.Length);
            int indexRandomGem;
            do
            {
                indexRandomGem = Random.Range(0, 4);
            }
            while (indexRandomGem == exception);
            GameObject newGem = Instantiate(tierZero[indexRandomGem], eachNoGemSlot[indexRandomPlace].transform.position, Quaternion.identity);
            newGem.transform.parent = eachNoGemSlot[indexRandomPlace].transform;
            eachNoGemSlot[indexRandomPlace].tag = "haveGem";
        }
    }

    /// <summary>
    /// Raises the stage index without running the stage.
    /// </summary>
    void StageController()
    {
        tutorialStageIndex++;
    }

    //====NEW STAGE FLOW==========================================================
    void StageFlow(int stageIndex)
    {
        // Setup stages 0, 2, 4, 7, 9 and 11 place gems and raise tutorialStageIndex themselves.
        // Waiting stages 1, 3, 5, 8, 10 and 12 react to newTier and then clear it. Stages 1, 3, 6,
        // 8 and 10 arm ReadyOneTouch so a tap in Update moves on, while 5 and 12 move on through
        // StartNextPartTutorial once all orders are met.
        switch (stageIndex)
        {
            case 0:
                //======SECTION INTRO>>>>>======
                //--Spawn fixed grid.
                //====Opening mask - tap to start====
                coveringMask.SetActive(false);

                //--Index 1 - grind flour with sugar
                nextIndicator.enabled = false;
                chefDialogueBubble.sprite = Resources.Load<Sprite>("TutorialImages/instruction01");
                // Two fixed tier-zero gems side by side in row 2, at columns 2 and 3, so one
                // horizontal swipe brings them together.
                GameObject flourGem = Instantiate(tierZero[0], matrixCells[2][2].transform.position, Quaternion.identity);
                flourGem.transform.parent = matrixCells[2][2].transform;
                matrixCells[2][2].tag = "haveGem";

                GameObject sugarGem = Instantiate(tierZero[1], matrixCells[3][2].transform.position, Quaternion.identity);
                sugarGem.transform.parent = matrixCells[3][2].transform;
                matrixCells[3][2].tag = "haveGem";

                // The finger hint stays until stage 1 runs after a slide or a new dish.
                slidingFinger.SetActive(true);

                // The index is raised directly rather than through StageFlow, so stage 1 runs only
                // when a slide or a new dish calls it.
                tutorialStageIndex++;
                break;

            case 1:
                //--Stage 1
                if (slidingFinger.activeSelf)
                {
                    slidingFinger.SetActive(false);
                }
                

                //--Simply check if newTier exist.
                if (newTier)
                {
                    // Only the expected dish opens the prompt; any other tier stays on the field,
                    // and newTier is still cleared below.
                    if (newTier.GetComponent<tutorialGems>().ItemID == 1.1f)
                    {
                        //--Show a plate covering with a tap indicator on it.
                        coveringMask.SetActive(true);
                        //--Index 2 - heat up desert and add bananas.
                        chefDialogueBubble.sprite = Resources.Load<Sprite>("TutorialImages/instruction02");

                        // Taps are accepted 1 s after the prompt appears.
                        Invoke("ReadyOneTouch", 1f);
                    }
                    newTier = null;
                }
                break;
            case 2:
                //-- Show new gem response.
                nextIndicator.enabled = false;
                chefDialogueBubble.sprite = Resources.Load<Sprite>("TutorialImages/instruction03");

                // Adds tierZero[3] in a random empty slot. The index moves on to 3 only if a slot
                // was free; otherwise the next finished slide re-runs this stage.
                GameObject[] eachNoGemSlot = GameObject.FindGameObjectsWithTag("haveNoGem");
                if (eachNoGemSlot.Length > 0)
                {
                    int indexRandomPlace = Random.Range(0, eachNoGemSlot.Length);
                    GameObject newGem = Instantiate(tierZero[3], eachNoGemSlot[indexRandomPlace].transform.position, Quaternion.identity);
                    newGem.transform.parent = eachNoGemSlot[indexRandomPlace].transform;
                    eachNoGemSlot[indexRandomPlace].tag = "haveGem";

                    tutorialStageIndex++;
                }

                break;
            case 3:
                //--Simply check if newTier exist.
                if (newTier)
                {
                    if (newTier.GetComponent<tutorialGems>().ItemID == 1.11f)
                    {
                        //--Show a plate covering with a tap indicator on it.
                        coveringMask.SetActive(true);
                        chefDialogueBubble.sprite = Resources.Load<Sprite>("TutorialImages/instruction00");
                        // GetLanguageText takes an index into the game's texts; text 14 is shown
                        // again in stage 10.
                        chefDialogueText.text = FindObjectOfType<GameManager>().GetLanguageText(14);

                        
                        Invoke("ReadyOneTouch", 1f);
                    }
                    newTier = null;
                }

                break;
            case 4:
                //====== Update order sprite ======
                nextIndicator.enabled = false;
                chefDialogueBubble.sprite = Resources.Load<Sprite>("TutorialImages/instruction00"); //--Don't forget to empty this chefDialogue (a must).
                chefDialogueText.text = string.Empty;
                chefOrders[0].sprite = tutorM.foodOfImages[0];
                chefOrders[1].sprite = tutorM.foodOfImages[2];
                chefOrders[2].sprite = tutorM.foodOfImages[2];
                // Clears the field so only the two new gems are in play for the order section.
                ResetField();
                SpawnNewGemExcept(2);
                SpawnNewGemExcept(2);

                // Wanted dishes line up with chefOrders by index: order 0 wants 1.1f, and orders 1
                // and 2 want 1.11f.
                sectionTestFoodID = new float[3] { 1.1f, 1.11f, 1.11f };
                tutorialStageIndex++;
                break;

            case 5:
                //--Simply check if newTier exist.
                if (newTier)
                {
                    // The first open order whose ID equals the dish takes it. Zeroing that entry
                    // means a second 1.11f dish goes to the next 1.11f order.
                    for (int index = 0; index < sectionTestFoodID.Length; index++)
                    {
                        if (newTier.GetComponent<tutorialGems>().ItemID == sectionTestFoodID[index])
                        {
                            sectionTestFoodID[index] = 0;
                            // Clearing the tag and reparenting the dish to the tray both mark the
                            // slot as empty.
                            newTier.transform.parent.tag = "haveNoGem";

                            GameObject newTray = Instantiate(deliveryTray, newTier.transform.position, Quaternion.identity);
                            newTier.transform.parent = newTray.transform;
                            newTray.GetComponent<DeliveryTray>().GetTarget(chefOrders[index].transform.gameObject);
                            // Child 0 of each order sprite is shown as that order is met; stage 6
                            // hides it again.
                            chefOrders[index].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;

                            // Met orders hold 0 and open ones hold positive IDs, so a zero sum
                            // means all three are met; for example, 1.1, 0 and 1.11 sum to 2.21
                            // and the section continues.
                            if (sectionTestFoodID[0] + sectionTestFoodID[1] + sectionTestFoodID[2] == 0f)
                            {
                                coveringMask.SetActive(true);
                                // The mask blocks swipes, and StartNextPartTutorial runs stage 6
                                // half a second later.
                                Invoke("StartNextPartTutorial", 0.5f);
                            }

                            break;
                        }
                    }
                    // A dish that matches no order stays in its slot.
                    newTier = null;
                }
                break;
            case 6:
                // Hides the order markers and clears the order sprites. The mask raised in stage 5
                // stays up until the tap armed below advances to stage 7 and OpenMask runs.
                for (int index = 0; index < sectionTestFoodID.Length; index++)
                {
                    chefOrders[index].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    chefOrders[index].sprite = null;
                }

                ResetField();

                chefDialogueBubble.sprite = Resources.Load<Sprite>("TutorialImages/instruction00");
                chefDialogueText.text = FindObjectOfType<GameManager>().GetLanguageText(15);

                Invoke("ReadyOneTouch", 1f);

                break;
            case 7:
                //--Second section.
                nextIndicator.enabled = false;
                chefDialogueBubble.sprite = Resources.Load<Sprite>("TutorialImages/instruction06");
                chefDialogueText.text = string.Empty;
                //--Simulating first step.
                GameObject flourBlend = Instantiate(tierZero[0], matrixCells[1][1].transform.position, Quaternion.identity);
                flourBlend.transform.parent = matrixCells[1][1].transform;
                matrixCells[1][1].tag = "haveGem";

                GameObject bananaBlend = Instantiate(tierZero[2], matrixCells[2][2].transform.position, Quaternion.identity);
                bananaBlend.transform.parent = matrixCells[2][2].transform;
                matrixCells[2][2].tag = "haveGem";

                tutorialStageIndex++; //--Don't use stage controller while using scene that is not initialy spawn grid.
                break;

            case 8:
                //--Simply check if newTier exist.
                if (newTier)
                {
                    if (newTier.GetComponent<tutorialGems>().ItemID == 2.1f)
                    {
                        //--Show a plate covering with a tap indicator on it.
                        coveringMask.SetActive(true);
                        chefDialogueBubble.sprite = Resources.Load<Sprite>("TutorialImages/instruction02");

                        Invoke("ReadyOneTouch", 1f);
                    }
                    newTier = null;
                }
                break;

            case 9:
                //-- Show new gem response.
                nextIndicator.enabled = false;
                chefDialogueBubble.sprite = Resources.Load<Sprite>("TutorialImages/instruction07");

                // Reuses the variable declared in case 2, since all cases of a C# switch share one
                // scope.
                eachNoGemSlot = GameObject.FindGameObjectsWithTag("haveNoGem");
                if (eachNoGemSlot.Length > 0)
                {
                    int indexRandomPlace = Random.Range(0, eachNoGemSlot.Length);
                    GameObject newGem = Instantiate(tierZero[3], eachNoGemSlot[indexRandomPlace].transform.position, Quaternion.identity);
                    newGem.transform.parent = eachNoGemSlot[indexRandomPlace].transform;
                    eachNoGemSlot[indexRandomPlace].tag = "haveGem";

                    tutorialStageIndex++;
                }
                break;

            case 10:
                //--Simply check if newTier exist.
                if (newTier)
                {
                    // Waits for 2.11f, then shows the same text as stage 3.
                    if (newTier.GetComponent<tutorialGems>().ItemID == 2.11f)
                    {
                        //--Show a plate covering with a tap indicator on it.
                        coveringMask.SetActive(true);
                        chefDialogueBubble.sprite = Resources.Load<Sprite>("TutorialImages/instruction00");
                        chefDialogueText.text = FindObjectOfType<GameManager>().GetLanguageText(14);

                        Invoke("ReadyOneTouch", 1f);
                    }
                    newTier = null;
                }
                break;
            //--Next stage is third.
            case 11:
                //====== Update order sprite ======
                nextIndicator.enabled = false;
                chefDialogueBubble.sprite = Resources.Load<Sprite>("TutorialImages/instruction00"); //--Don't forget to empty this chefDialogue (a must).
                chefDialogueText.text = string.Empty;
                // Orders for the third section use food images 1, 2 and 3, matched to
                // sectionTestFoodID below by index.
                chefOrders[0].sprite = tutorM.foodOfImages[1];
                chefOrders[1].sprite = tutorM.foodOfImages[2];
                chefOrders[2].sprite = tutorM.foodOfImages[3];
                ResetField();
                //--For this section, only need to spawn two gems.
                SpawnNewGem(2);
                // A dish with any other ID stays on the field.
                sectionTestFoodID = new float[3] { 2.1f, 1.11f, 2.11f };
                tutorialStageIndex++;
                break;

            case 12:
                //--Simply check if newTier exist.
                if (newTier)
                {
                    // Same delivery logic as stage 5 with this section's list; when all three
                    // orders are met, stage 13 runs.
                    for (int index = 0; index < sectionTestFoodID.Length; index++)
                    {
                        if (newTier.GetComponent<tutorialGems>().ItemID == sectionTestFoodID[index])
                        {
                            sectionTestFoodID[index] = 0;
                            newTier.transform.parent.tag = "haveNoGem";

                            GameObject newTray = Instantiate(deliveryTray, newTier.transform.position, Quaternion.identity);
                            newTier.transform.parent = newTray.transform;
                            newTray.GetComponent<DeliveryTray>().GetTarget(chefOrders[index].transform.gameObject);
                            chefOrders[index].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;

                            if (sectionTestFoodID[0] + sectionTestFoodID[1] + sectionTestFoodID[2] == 0f)
                            {
                                coveringMask.SetActive(true);
                                Invoke("StartNextPartTutorial", 0.5f);
                            }

                            break;
                        }
                    }
                    newTier = null;
                }
                break;
            case 13:
                for (int index = 0; index < sectionTestFoodID.Length; index++)
                {
                    chefOrders[index].transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                    chefOrders[index].sprite = null;
                }

                ResetField();

                chefDialogueBubble.sprite = Resources.Load<Sprite>("TutorialImages/instruction00");
                chefDialogueText.text = FindObjectOfType<GameManager>().GetLanguageText(16) + '\n' + FindObjectOfType<GameManager>().GetLanguageText(17);

                // Stage 13 arms no ReadyOneTouch, so the tap path in Update stays off, and the
                // mask raised at the end of stage 12 keeps swipes blocked.
                downArrow.SetActive(true);
                btnRecipe.SetActive(true);

                break;

            case 14:
                Debug.Log("welcome to stage 14");
                break;
        }
    }

    #region openMask
    /// <summary>
    /// Arms the tap in Update and shows the next indicator; the following setup stage hides the
    /// indicator again.
    /// </summary>
    void ReadyOneTouch()
    {
        //--Activate next indicator highlight.
        canOneTouch = true;
        nextIndicator.enabled = true;
    }

    /// <summary>
    /// Runs 2 s after a tap; lifting the mask lets Update accept swipes again.
    /// </summary>
    void OpenMask()
    {
        coveringMask.SetActive(false);
    }

    /// <summary>
    /// Empties every tagged slot. Unity destroys objects at the end of the frame, so the gem is
    /// detached first and the slot's child count drops to zero at once. Each haveGem slot must hold
    /// a child, and only its first child is removed.
    /// </summary>
    void ResetField()
    {
        GameObject[] allGems = GameObject.FindGameObjectsWithTag("haveGem");
        foreach (GameObject filledSlot in allGems)
        {
            filledSlot.tag = "haveNoGem";
            GameObject removeGem = filledSlot.transform.GetChild(0).gameObject;
            removeGem.transform.parent = null;
            Destroy(removeGem);
        }
    }

    /// <summary>
    /// Runs the next stage half a second after the last order of a section is met.
    /// </summary>
    void StartNextPartTutorial()
    {
        StageFlow(++tutorialStageIndex);
    }
    #endregion openMask
}
