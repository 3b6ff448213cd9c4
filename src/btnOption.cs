/*
 * Toggles the option panel from a single button. Each call flips optionIsOn, fires the matching
 * animator trigger, shows or hides the field mask and swaps the button sprite between cross and
 * gear.
 */
using UnityEngine;
using UnityEngine.UI;

public class btnOption : MonoBehaviour
{
    public Animator optionPanelAnim;
    public GameObject fieldMask;
    public Sprite optionOpenGear;
    public Sprite optionCloseCross;
    private bool optionIsOn;

    public void ToggleOptionPanel()
    {
        if (!optionIsOn)
        {
            optionIsOn = true;
            optionPanelAnim.SetTrigger("moveUp");
            fieldMask.SetActive(true);
            GetComponent<Image>().sprite = optionCloseCross;
        }
        else
        {
            optionIsOn = false;
            optionPanelAnim.SetTrigger("moveDown");
            fieldMask.SetActive(false);
            GetComponent<Image>().sprite = optionOpenGear;
            // GameObject.Find returns only active objects, so this hides the language panel only
            // when it was left open. Closing then writes PlayerPrefs to disk.
            GameObject langP = GameObject.Find("LangPanel");
            if (langP)
            {
                langP.SetActive(false);
            }
            PlayerPrefs.Save();
        }
    }
}
