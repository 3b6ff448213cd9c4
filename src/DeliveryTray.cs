/*
 * Carries a served dish to a guest. GetTarget sets the destination and enables movement, and
 * Update then moves the tray toward it at speed units per second. On arrival the particles stop,
 * the first child's sprite is hidden and the tray is destroyed half a second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DeliveryTray : MonoBehaviour
{
    private GameObject myDestination;
    private bool canMove;

    [SerializeField]
    float speed;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (canMove)
        {
            transform.position = Vector3.MoveTowards(transform.position, myDestination.transform.position, speed * Time.deltaTime);

            // MoveTowards lands exactly on the target once it is within one step, so this equality
            // test is reached.
            if (transform.position == myDestination.transform.position)
            {
                gameObject.GetComponent<ParticleSystem>().Stop();
                transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                StartCoroutine(SelfEliminate());
            }
        }
    }

    public void GetTarget(GameObject targetGuestSeat)
    {
        myDestination = targetGuestSeat;
        canMove = true;
    }

    IEnumerator SelfEliminate()
    {
        yield return new WaitForSeconds(0.5f);

        Destroy(gameObject);
    }
}
