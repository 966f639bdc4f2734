using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The upgrades are the engines of playercontroller.GetEngineType. The choosers move the selection
/// and the BuyButton's OnClick buys it with the saved "mon".
/// </summary>
public class BuyButtonScript : MonoBehaviour {
    public static int selected = 0;
    static int[] prices = { 0, 500, 1000 };

    public static void ChangeLeft() {
        selected = (selected + prices.Length - 1) % prices.Length;
        ShowSelected();
    }
    public static void ChangeRight() {
        selected = (selected + 1) % prices.Length;
        ShowSelected();
    }
    static void ShowSelected() {
        UpgradeButton.UpgradeText.text = "Engine " + selected + ": " + prices[selected];
    }

    public void Buy() {
        string key = "mon";
        int mon = 0;
        if (PlayerPrefs.HasKey(key))
        {
            mon = PlayerPrefs.GetInt(key);
        }

        if (mon < prices[selected])
        {
            UpgradeButton.UpgradeText.text = "Not enough money";
            return;
        }
        PlayerPrefs.SetInt(key, mon - prices[selected]);
        PlayerPrefs.SetInt("engineType", selected);
        PlayerPrefs.Save();
        UpgradeButton.UpgradeText.text = "Engine " + selected + " bought";
    }
}
