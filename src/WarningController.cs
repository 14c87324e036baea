/*
 * Shows one shared warning dialog, reached through the static instance set in Awake, in several
 * variants: plain messages, buy prompts for missing gold, diamonds or content, a reset
 * confirmation and an ad-reward thanks. Each variant goes through showWarning, which hides both
 * buttons, centers and activates the panel and sets the texts. The buy and confirm variants then
 * re-enable one button and rebind its click. A pending ad reward is held in fields and only
 * credited when HideWarning closes the dialog.
 */
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class WarningController : MonoBehaviour
{
    public GameObject WarningPanel;
    public TextMeshProUGUI TitleWarningText;
    public TextMeshProUGUI ContentWarningText;
    public GameObject TrademarkText;
    public Button BuyButton;
    public Button Confirm;
    public static WarningController instance;

    private bool isWatchAds = false;
    private int goldReward;
    public const string Unlock_Content_Key = "unlock_content";
    protected void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        HideWarning();
    }

    private void HideAllButtons()
    {
        BuyButton.gameObject.SetActive(false);
        Confirm.gameObject.SetActive(false);
    }

    /// <summary>
    /// Buttons are hidden again after showWarning, so a plain message never leaves a buy or confirm
    /// button visible from an earlier variant.
    /// </summary>
    public void ShowWarning(string title, string content, bool isTrademark = false)
    {
        showWarning(title, content);
        if (isTrademark)
        {
            TrademarkText.SetActive(true);
        }

        else
        {
            TrademarkText.SetActive(false);
        }

        HideAllButtons();
    }
    public void ShowWarningGold(int missing)
    {
        showWarning("Not Enough Gold", "Buy the missing " + missing + "<sprite=4> ?");
        BuyButton.gameObject.SetActive(true);
        TrademarkText.SetActive(false);
        // Clearing listeners first keeps a click from also firing the handler bound by an earlier
        // gold, diamond or unlock prompt.
        BuyButton.onClick.RemoveAllListeners();
        BuyButton.onClick.AddListener(BuyGoldButtonClick);
    }

    public void ShowWarningDiamond(int missing)
    {
        showWarning("Not Enough Diamond", "Buy the missing " + missing + "<sprite=6> ?");
        BuyButton.gameObject.SetActive(true);
        TrademarkText.SetActive(false);
        BuyButton.onClick.RemoveAllListeners();
        BuyButton.onClick.AddListener(BuyDiamondButtonClick);
    }
    public void ShowWarningUnlockContent()
    {
        showWarning("Unlock Content", "Unlock all game content with $2.99?");
        BuyButton.gameObject.SetActive(true);
        TrademarkText.SetActive(false);
        BuyButton.onClick.RemoveAllListeners();
        BuyButton.onClick.AddListener(BuyGameContenButtonClick);
    }

    public void ShowThankDialog()
    {
        HideAllButtons();
        ShowWarning("Successfully purchased", "Thank you for your purchase!");
    }

    /// <summary>
    /// The gold is not added here; it is stored and added by HideWarning when the player closes
    /// this dialog.
    /// </summary>
    public void ShowThankForWatchAds(int _goldReward)
    {
        HideAllButtons();
        ShowWarning("Video Reward", "Thank you for watching Ads!. Here is " + _goldReward + "<sprite=4> for you.");
        isWatchAds = true;
        goldReward = _goldReward;
    }
    private void showWarning(string title, string content)
    {
        HideAllButtons();
        WarningPanel.SetActive(true);
        WarningPanel.transform.localPosition = Vector3.zero;
        TitleWarningText.text = title;
        ContentWarningText.text = content;
    }
    public void HideWarning()
    {
        WarningPanel.SetActive(false);
        // The flag is cleared before crediting, so a second close of the panel does not pay the
        // same reward twice.
        if (isWatchAds)
        {
            isWatchAds = false;
            DataController.Instance()._UserData.GoldCount += goldReward;
            GoldTabController.instance.UpdateGoldResource();
        }
    }

    public void BackgroundClick()
    {
        EVROVIA.TD.SoundManager.Instance.PlayCancelClick();
        HideWarning();
    }

    /// <summary>
    /// The dialog is closed before handing off to the gold tab's purchase flow.
    /// </summary>
    public void BuyGoldButtonClick()
    {
        HideWarning();
        GoldTabController.instance.GoldButtonClick();
    }

    public void BuyDiamondButtonClick()
    {
        HideWarning();
        GoldTabController.instance.DiamondButtonClick();
    }

    public void BuyGameContenButtonClick()
    {
        // Only a successful purchase unlocks content and replaces the prompt with the thank-you
        // dialog; otherwise the prompt stays open unchanged.
        Singleton<ServicesManager>.Instance.iapService.PurchaseProduct(Unlock_Content_Key, success =>
        {
            if (success)
            {
                DataController.Instance().UnlockAllContent();
                ShowThankDialog();
            }
        });
    }

    public void ConfirmResetGame()
    {
        showWarning("Reset your game?", "All data will be lost. Are you sure?");
        Confirm.gameObject.SetActive(true);
        TrademarkText.SetActive(false);
        Confirm.onClick.RemoveAllListeners();
        Confirm.onClick.AddListener(ResetGame);
    }

    public void ResetGame()
    {
        MenuController.instance.ClearAllData();
    }
}
