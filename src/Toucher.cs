/*
 * Reacts only to a single finger, records where each touch begins, and stops reading touches for
 * good once a touch reaches a tap count of three. It logs the last recorded position every frame.
 */
using UnityEngine;

public class Toucher : MonoBehaviour
{
    private bool canTouch;
    private Vector3 touchPos;

    void Start()
    {
        canTouch = true;
    }

    void Update()
    {
        if (canTouch)
        {
            // Detect the amount of fingers
            if (Input.touchCount == 1)
            {
                Touch touch = Input.GetTouch(0);
                if (touch.phase == TouchPhase.Began)
                {
                    touchPos = touch.position;
                }

                if (touch.tapCount == 3)
                {
                    canTouch = false;
                    Debug.Log("Double tapped");
                }
            }
        }

        Debug.Log(touchPos);
    }
}
