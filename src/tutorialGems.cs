using UnityEngine;

/// <summary>
/// A tutorial board item: moves, stacks and merges as gem does, reporting to tutorialFlow.
/// </summary>
public class tutorialGems : gem
{
    protected override void MakeDish(float dishID, int stackSize, GameObject cell)
    {
        FindObjectOfType<tutorialFlow>().TransformNewTier(dishID, stackSize, cell);
    }

    protected override void EndMove()
    {
        FindObjectOfType<tutorialFlow>().SlidingEndCheck();
    }
}
