using UnityEngine;
using UnityEngine.UI;

public class UpgradeChooser : MonoBehaviour {
    // Start is called before the first frame update
    void Start() {
        
    }

    // Update is called once per frame
    void Update() {
        
    }
    /// <summary>
    /// Public instance methods for button OnClick. The selection itself is handled by
    /// BuyButtonScript.
    /// </summary>
    public void changeUpgradeLeft() {
        BuyButtonScript.ChangeLeft();
    }
    public void changeUpgradeRight() {
        BuyButtonScript.ChangeRight();
    }
}
