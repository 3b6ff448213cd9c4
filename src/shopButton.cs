/*
 * Map button for one shop. Its index is the last character of the object's name minus one, so
 * "Shop3" gives 2 and a non-digit makes int.Parse throw. When shopLock is true at that index, the
 * button loads its scene; otherwise ShopRegister opens the unlock window with this button's
 * requirements.
 */
using UnityEngine;
using UnityEngine.UI;

public class shopButton : MonoBehaviour {

    [SerializeField] Sprite shopUnlocked;
    [SerializeField] Sprite shopGlow;

    [SerializeField] string loadSceneName;
    [SerializeField] int unlockCashRequirement;
    [SerializeField] int unlockReputationRequirement;


    ShopRegister sr;
    int shopNum;
    // Start is called before the first frame update
    void Start() {
        sr = FindObjectOfType<ShopRegister>();
        shopNum = int.Parse(transform.name.Substring(transform.name.Length - 1)) - 1;
        VerifyShopLock();
    }

    public void PressedSwap() {
        if (GameManager.activeGameData.shopLock[shopNum]) {
            gameObject.GetComponent<Image>().sprite = shopGlow;
            GameObject.Find("textLoadingAlert").GetComponent<Text>().enabled = true;
            sr.sm.LoadMapScene(loadSceneName);

        } else {
            sr.PopUnlockWindow(unlockCashRequirement, unlockReputationRequirement, shopNum);
        }
    }

    /// <summary>
    /// Only when shopLock is true, this swaps the sprite, shows the star container and activates
    /// its first shopStarNumber children. Otherwise the editor-set sprite stays.
    /// </summary>
    public void VerifyShopLock() {
        if (GameManager.activeGameData.shopLock[shopNum]) {
            gameObject.GetComponent<Image>().sprite = shopUnlocked;
            transform.GetChild(0).gameObject.SetActive(true);
            for (int i = 0; i < GameManager.activeGameData.shopStarNumber[shopNum]; i++) {
                transform.GetChild(0).GetChild(i).gameObject.SetActive(true);
            }
        }
    }
}
