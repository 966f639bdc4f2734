using UnityEngine;
using UnityEngine.UI;

public class XButtonScript : MonoBehaviour {
    private Image pauseScreen;
    public static Image upgradeImage;
    public static Button LeftUpButton;
    public static Button RightUpButton;
    public static Button BuyButton;
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }
    /// <summary>
    /// Passes the call to UpgradeButton so the hide steps live in one place. UpgradeButton.Start
    /// must have run first, or its fields are still null.
    /// </summary>
    public void TurnUpgradeOff() {
        UpgradeButton.TurnUpgradeOff();
    }
    public static void TurnOnUpgradeButtons() {
        UpgradeButton.TurnOnUpgradeButtons();
    }
}
