/*
 * Toggles the recipe panel. Opening it freezes game time, locks the ForceClose and OptionButton
 * buttons and stops dR sliding, and closing it undoes all three.
 */
using UnityEngine;
using UnityEngine.UI;

public class RecipeSwitch : MonoBehaviour {

    public GameObject panel;
    public Sprite receipeOpenIcon;
    public Sprite receipeCloseIcon;

    drawReader dR;
    void Start() {
        dR = FindObjectOfType<drawReader>();
    }
    public void RecipeToggle() {
        if (panel.activeSelf) {
            panel.SetActive(false);
            // GameObject.Find only returns active objects, so both buttons must be active in the
            // scene.
            GameObject.Find("ForceClose").GetComponent<Button>().interactable = true;
            GameObject.Find("OptionButton").GetComponent<Button>().interactable = true;
            GetComponent<Image>().sprite = receipeOpenIcon;
            dR.canSlide = true;
            Time.timeScale = 1;
        } else {
            panel.SetActive(true);
            GameObject.Find("ForceClose").GetComponent<Button>().interactable = false;
            GameObject.Find("OptionButton").GetComponent<Button>().interactable = false;
            GetComponent<Image>().sprite = receipeCloseIcon;
            dR.canSlide = false;
            // A timeScale of 0 halts time-scaled updates until the panel is closed.
            Time.timeScale = 0;
        }
    }
}
