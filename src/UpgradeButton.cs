/*
 * Shows and hides an upgrade overlay: a pause screen image, a close button, two chooser buttons, a
 * buy button, an image and text. Start looks up each element by scene object name, caches it in a
 * static field and hides it. The toggle methods work only through these shared fields, so Start
 * must run before any of them is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeButton : MonoBehaviour {
    /// <summary>
    /// Static, so every caller, including XButtonScript, reaches the same cached elements.
    /// </summary>
    public static Image pauseScreen;
    public static Button xButton;
    public static Image upgradeImage;
    public static Button LeftUpButton;
    public static Button RightUpButton;
    public static Button BuyButton;
    public static Text UpgradeText;
    // Start is called before the first frame update
    void Start() {
        // Each name must match an active scene object when Start runs, because GameObject.Find
        // skips inactive ones.
        pauseScreen = GameObject.Find("imageScreen").GetComponent<Image>();
        pauseScreen.enabled = false;
        xButton = GameObject.Find("XButton").GetComponent<Button>();
        xButton.gameObject.SetActive(false);
        LeftUpButton = GameObject.Find("leftPowerChooser").GetComponent<Button>();
        RightUpButton = GameObject.Find("rightPowerChooser").GetComponent<Button>();
        BuyButton = GameObject.Find("BuyButton").GetComponent<Button>();
        LeftUpButton.gameObject.SetActive(false);
        RightUpButton.gameObject.SetActive(false);
        BuyButton.gameObject.SetActive(false);
        upgradeImage = GameObject.Find("upgradeImage").GetComponent<Image>();
        upgradeImage.enabled = false;
        UpgradeText = GameObject.Find("UpgradeText").GetComponent<Text>();
        UpgradeText.enabled = false;
    }

    // Update is called once per frame
    void Update() {
        
    }

    /// <summary>
    /// Shows the screen and close button, then hands the remaining controls to
    /// TurnOnUpgradeButtons.
    /// </summary>
    public void TurnUpgradeOn() {
        pauseScreen.enabled = true;
        xButton.gameObject.SetActive(true);
        TurnOnUpgradeButtons();
    }
    /// <summary>
    /// Images are hidden through enabled and buttons through SetActive, matching how Start hid
    /// them.
    /// </summary>
    public static void TurnUpgradeOff() {
        pauseScreen.enabled = false;
        xButton.gameObject.SetActive(false);
        LeftUpButton.gameObject.SetActive(false);
        RightUpButton.gameObject.SetActive(false);
        upgradeImage.enabled = false;
        BuyButton.gameObject.SetActive(false);
        UpgradeText.enabled = false;
    }
    /// <summary>
    /// Leaves the pause screen and close button unchanged.
    /// </summary>
    public static void TurnOnUpgradeButtons() {
        LeftUpButton.gameObject.SetActive(true);
        RightUpButton.gameObject.SetActive(true);
        upgradeImage.enabled = true;
        BuyButton.gameObject.SetActive(true);
        UpgradeText.enabled = true;
    }
}
