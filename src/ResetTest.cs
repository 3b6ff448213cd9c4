/*
 * Debug helpers that overwrite stored progress, reset shop 0's values, or mark the player as not
 * logged in.
 */
using UnityEngine;

public class ResetTest : MonoBehaviour {

    public void ResetSaveData() {
        GameManager.activeGameData = new InitialGameData();
        GameManager.Save();
        // Removes all PlayerPrefs keys, including PlayerHasLogin.
        PlayerPrefs.DeleteAll();
    }

    public void ResetSpecial() {
        GameManager.activeGameData.shopReputation[0] = 19999;
        GameManager.activeGameData.shopStarNumber[0] = 0;
        GameManager.Save();
    }

    public void ResetAuth() {
        PlayerPrefs.SetString("PlayerHasLogin", "No");
        PlayerPrefs.Save();
    }
}
