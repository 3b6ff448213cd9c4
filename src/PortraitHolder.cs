/*
 * Collects eight character sprite arrays into one jagged array indexed 0 to 7, and records which
 * guest sits in each of three seats so that callers can check for duplicates.
 */
using UnityEngine;

public class PortraitHolder : MonoBehaviour {
    public Sprite[][] allGuests;
    public Sprite[] charC;
    public Sprite[] charF;
    public Sprite[] charJ;
    public Sprite[] charK;
    public Sprite[] charM;
    public Sprite[] charT;
    public Sprite[] charS;
    public Sprite[] charP;
    int[] guestID;
    // Start is called before the first frame update
    void Start() {
        allGuests = new Sprite[8][];
        allGuests[0] = charC;
        allGuests[1] = charF;
        allGuests[2] = charJ;
        allGuests[3] = charK;
        allGuests[4] = charM;
        allGuests[5] = charT;
        allGuests[6] = charS;
        allGuests[7] = charP;
        // Seat slots 0 to 2; every seat starts at 9.
        guestID = new int[] { 9, 9, 9 };
    }

    // Update is called once per frame
    void Update() {

    }

    /// <summary>
    /// Linear scan that returns true if any seat already holds this guest value.
    /// </summary>
    public bool CheckDuplicateID(int guest) {
        for (int i = 0; i < guestID.Length; i++) {
            if (guest == guestID[i]) {
                return true;
            }
        }
        return false;
    }

    public void UpdateGuestID(int seat, int guest) {
        guestID[seat] = guest;
    }

}
