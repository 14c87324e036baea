/*
 * Shows the shop panel recentred and marks the shop as the menu's current scene; each tab method
 * does this first, then activates its own tab and deactivates the other.
 */
using UnityEngine;

/// <summary>
/// Shop screen with a gold tab and a diamond tab.
/// </summary>
public class newShop : MonoBehaviour
{
    public static newShop instance;
    public GameObject ShopPanel;
    public GameObject GoldTab;
    public GameObject DiamondTab;

    protected void Awake()
    {
        instance = this;
    }

    public void Show()
    {
        DataController.Instance().CurrentMenuScene = DataController.MenuScene.shop;
        ShopPanel.transform.localPosition = Vector3.zero;
        ShopPanel.SetActive(true);
    }

    public void ShowGoldTab()
    {
        Show();
        GoldTab.SetActive(true);
        DiamondTab.SetActive(false);
    }

    public void ShowDiamondTab()
    {
        Show();
        DiamondTab.SetActive(true);
        GoldTab.SetActive(false);
    }

    public void Hide()
    {
        // CurrentMenuScene is left at shop here.
        ShopPanel.SetActive(false);
    }
}
