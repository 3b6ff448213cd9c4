using UnityEngine;

/// <summary>
/// A board item. It slides to the cell drawReader gives it; on arrival it lands, joins an identical
/// ingredient as one stack, or merges with the item there into a dish.
/// </summary>
public class gem : MonoBehaviour
{
    [SerializeField]
    private float itemID;
    [SerializeField]
    private int incomeMultiplier = 1;
    [SerializeField]
    private int likeMultiplier = 1;
    [SerializeField]
    private float speed = 15;
    private int stackNumber = 1;

    private GameObject destination;
    private float combinedID;
    private bool isMoving;

    void Update()
    {
        if (isMoving)
        {
            transform.position = Vector3.MoveTowards(transform.position, destination.transform.position, speed * Time.deltaTime);
            if (transform.position == destination.transform.position)
            {
                isMoving = false;
                Arrive();
            }
        }
    }

    /// <summary>
    /// combinedID 0 is a plain move; any other value is the ID the two items make in the cell.
    /// </summary>
    public void StartMove(GameObject cell, float combinedID)
    {
        destination = cell;
        this.combinedID = combinedID;
        isMoving = true;
    }

    void Arrive()
    {
        if (combinedID != 0f)
        {
            // This item was reparented when it set off, so the item it meets is child 0.
            gem other = destination.transform.GetChild(0).GetComponent<gem>();
            if (combinedID == itemID && (tag == "CatA" || tag == "CatB" || tag == "CatD"))
            {
                other.StackNumber += stackNumber;
            }
            else
            {
                Destroy(other.gameObject);
                MakeDish(combinedID, other.StackNumber + stackNumber, destination);
            }
            Destroy(gameObject);
        }
        EndMove();
    }

    protected virtual void MakeDish(float dishID, int stackSize, GameObject cell)
    {
        FindObjectOfType<drawReader>().TransformNewTier(dishID, stackSize, cell);
    }

    protected virtual void EndMove()
    {
        FindObjectOfType<drawReader>().SlidingEndCheck();
    }

    /// <summary>
    /// Shows the mark (child 0) that FinishingFoodOrder hides again.
    /// </summary>
    public void SetSellable()
    {
        transform.GetChild(0).gameObject.SetActive(true);
    }

    public float ItemID
    {
        get { return itemID; }
    }

    public int StackNumber
    {
        get { return stackNumber; }
        set { stackNumber = value; }
    }

    public int IncomeMultiplier
    {
        get { return incomeMultiplier; }
    }

    public int LikeMultiplier
    {
        get { return likeMultiplier; }
    }
}
