/*
 * Shows the player's money and total reputation on the map and runs the popup for unlocking a
 * shop. PopUnlockWindow must run first: it stores the chosen shop and price, marks each
 * requirement with a tick or a cross, and enables the unlock button only when both are met.
 * UnlockingNewShop then deducts only the cash price, sets that shop's shopLock entry to true,
 * saves, and asks the map button to recheck its lock.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopRegister : MonoBehaviour
{
    [SerializeField]
    private Text mapCashText;
    [SerializeField]
    private Text mapFameText;
    public LoadSceneManager sm;

    // Unlock Pop-Up option
    [SerializeField]
    private GameObject UnlockShowWindow;
    [SerializeField]
    private Button UnlockShopBtn;
    [SerializeField]
    private Text cashThresholdText;
    [SerializeField]
    private Text fameThresholdText;
    public Image cashOk;
    public Image fameOk;
    public Sprite tick;
    public Sprite cross;
    private int thisShopID;
    private int thisCashReq;

    // Start is called before the first frame update
    void Start()
    {
        mapCashText.text = GameManager.activeGameData.money.ToString();
        mapFameText.text = GameManager.activeGameData.totalReputation.ToString();
    }

    public void PopUnlockWindow(int cashReq, int fameReq, int shopID)
    {
        thisShopID = shopID;
        thisCashReq = cashReq;

        UnlockShowWindow.SetActive(true);
        cashThresholdText.text = GameManager.activeGameData.money.ToString() + " / " + cashReq.ToString();
        if (GameManager.activeGameData.money >= cashReq)
        {
            cashOk.sprite = tick;
        } else
        {
            cashOk.sprite = cross;
        }
        fameThresholdText.text = GameManager.activeGameData.totalReputation.ToString() + " / " + fameReq.ToString();
        if (GameManager.activeGameData.totalReputation >= fameReq)
        {
            fameOk.sprite = tick;
        }
        else
        {
            fameOk.sprite = cross;
        }

        // Compares the sprites just assigned, so the button is enabled only when money and total
        // reputation both reach their thresholds.
        if (cashOk.sprite == tick && fameOk.sprite == tick)
        {
            UnlockShopBtn.interactable = true;
        }
        else
        {
            UnlockShopBtn.interactable = false;
        }

    }

    public void UnlockingNewShop()
    {
        GameManager.activeGameData.money -= thisCashReq;
        mapCashText.text = GameManager.activeGameData.money.ToString();
        GameManager.activeGameData.shopLock[thisShopID] = true;
        GameManager.Save();
        UnlockShowWindow.SetActive(false);
        // Button names count from 1 while shop ids count from 0, so shop id 2 refreshes
        // "shopBtn3".
        string btnName = "shopBtn" + (thisShopID+1).ToString();
        GameObject.Find(btnName).GetComponent<shopButton>().VerifyShopLock();
    }
}
