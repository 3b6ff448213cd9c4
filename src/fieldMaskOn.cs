/*
 * Replays the Animator's fadeIn state from its halfway point on every enable.
 */
using UnityEngine;

public class fieldMaskOn : MonoBehaviour
{
    private Animator anim;

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    private void OnEnable()
    {
        anim.Play("fadeIn", -1, 0.5f);
    }
}
