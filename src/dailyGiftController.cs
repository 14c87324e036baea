/*
 * Runs a daily gift on a four-hour cooldown whose start time is stored as a string in the user
 * data, with an empty string meaning the gift is available. Claiming through TakeGift or Show
 * stamps a new start time and starts the countdown coroutine. It also plays a chest animation that
 * credits the gold gift and reveals the follow-up buttons. The countdown updates the timer text
 * once a second and, on expiry, clears the stored time and shows the sign object again. A finished
 * rewarded ad credits the gift amount a second time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class dailyGiftController : MonoBehaviour
{
    public GameObject GiftPanel;
    public GameObject GoldTabPanel;
    public GameObject SignObject;
    public Transform[] PosDiamondAndGold;
    public static dailyGiftController instance;
    public DOTweenPath[] DiamondTweenPaths;
    public DOTweenPath[] GoldTweenPaths;
    public TransitionalObject BlackBG;
    public GameObject CloseChest;
    public GameObject OpenChest;
    public GameObject LightEffects;
    public DOTweenAnimation[] Effects;
    public TextMeshProUGUI GoldText;
    public GameObject DiamondPrefab;
    public Transform DiamondBarPos;
    public GameObject[] Buttons;

    DateTime targetTime;
    TimeSpan timespan;
    float fixTimeLeft = 3600; // 60 * 60
    StringBuilder sbTimer = new StringBuilder(512);
    string _timeSplit = ":";
    readonly WaitForSeconds wait = new WaitForSeconds(1);
    public TextMeshProUGUI textPro;
    Vector3 DiamondOriginPos = new Vector3(41.2f, -277.8f, 0f);
    int goldGift = 250;
    float timeMove = 0.5f;
    protected void Awake()
    {
        instance = this;
    }

    // Start is called before the first frame update
    void Start()
    {
        Hide();
        LoadData();
    }

    /// <summary>
    /// A stored start time means a cooldown was already running, so the countdown resumes from that
    /// saved time rather than restarting.
    /// </summary>
    void LoadData()
    {
        if (DataController.Instance()._UserData.TimeStartGift != string.Empty)
        {
            textPro.gameObject.SetActive(true);
            SignObject.SetActive(false);
            StartCoroutine(_countdown());
        }
        else
        {
            AvailableGift();
        }
    }

    public void Show()
    {
        GiftPanel.transform.localPosition = Vector3.zero;
        GiftPanel.SetActive(true);
        NewCountDown();
        StartCoroutine(giftDiamondRoutine());
    }

    /// <summary>
    /// Timing: the background transition starts, and after 0.3 s the closed chest plays its
    /// animation. After 2 s more it swaps to the open chest, with light effects and the gift text
    /// fading to white over 1 s. After a further 2 s the gold is credited and the buttons fade in.
    /// </summary>
    IEnumerator giftDiamondRoutine()
    {
        if (DataController.Instance()._UserData.isDoubleGold)
        {
            // Double gold pays twice the 250 gift, on every gift of the run.
            goldGift = 500;
        }
        BlackBG.TriggerTransition();

        yield return new WaitForSeconds(0.3f);
        CloseChest.SetActive(true);
        OpenChest.SetActive(false);
        CloseChest.GetComponent<DOTweenAnimation>().DOPlay();

        yield return new WaitForSeconds(2f);
        CloseChest.GetComponent<DOTweenAnimation>().DOKill();
        CloseChest.SetActive(false);
        OpenChest.SetActive(true);
        LightEffects.SetActive(true);
        for (int a = 0; a < Effects.Length; a++)
        {
            Effects[a].DOPlay();
        }
        GoldText.SetText(goldGift.ToString() + "<sprite=4>");
        GoldText.gameObject.SetActive(true);

        DOTween.To(() => GoldText.color,
            x => GoldText.color = x,
            Color.white, 1
        );
        yield return MathUtils.GetWaitForSeconds(2f);
        takeGift();
        for (int a = 0; a < Buttons.Length; a++)
        {
            Buttons[a].SetActive(true);
            Image buttonImage = Buttons[a].GetComponent<Image>();
            DOTween.To(() => buttonImage.color,
            x => buttonImage.color = x,
            Color.white, 1
        );
        }
        // Buttons[0] was just activated with the others, so it is turned back off when no rewarded
        // video is ready to back the double-gold option.
        if(checkIfAvailableVideo())
        {
            Buttons[0].SetActive(true);
        }
        else
        {
            Buttons[0].SetActive(false);
        }
    }

    public void Hide()
    {
        GiftPanel.SetActive(false);
        LightEffects.SetActive(false);
        for (int a = 0; a < Effects.Length; a++)
        {
            Effects[a].DOKill();
        }
    }

    public bool isCountDown()
    {
        return DataController.Instance()._UserData.TimeStartGift != string.Empty;
    }
    /// <summary>
    /// The timer text is shown while a cooldown runs, so its visibility serves as the check that
    /// the gift is still on cooldown.
    /// </summary>
    public void TakeGift()
    {
        if(!this.textPro.gameObject.activeSelf) Show();
    }

    public void NewCountDown()
    {
        textPro.gameObject.SetActive(true);
        SignObject.SetActive(false);
        DataController.Instance()._UserData.TimeStartGift = DateTime.Now.ToString();
        StartCoroutine(_countdown());
    }

    IEnumerator _countdown()
    {
        // Example: a gift taken at 10:00 gives a target of 14:00; at 12:30 the remaining 5400
        // seconds go to the notification and the text reads 01:30:00.
        var startTime = Convert.ToDateTime(DataController.Instance()._UserData.TimeStartGift);
        targetTime = startTime + TimeSpan.FromHours(4);
        timespan = targetTime - System.DateTime.Now;
        NotificationManager.Instance().ShowNotiAvailableDailyGift((int)timespan.TotalSeconds);
        while (timespan.TotalSeconds > 0)
        {
            // The remaining time is recomputed from the clock on each pass, so a delayed frame
            // does not make the display drift.
            timespan = targetTime - System.DateTime.Now;
            string answer = string.Format("{0:D2}:{1:D2}:{2:D2}", timespan.Hours, timespan.Minutes, timespan.Seconds);
            textPro.text = answer;
            yield return wait;
        }

        AvailableGift();
        yield return null;
    }

    void AvailableGift()
    {
        DataController.Instance()._UserData.TimeStartGift = string.Empty;
        textPro.gameObject.SetActive(false);
        SignObject.SetActive(true);
    }

    public void DoubleGoldButtonClick()
    {
        ShowRewardedAd();
    }

    /// <summary>
    /// Credits goldGift, refreshes the gold display and reports both the opened gift and the gold
    /// amount to the achievement tracker.
    /// </summary>
    void takeGift()
    {
        DataController.Instance()._UserData.GoldCount += goldGift;
        GoldTabController.instance.UpdateResource();
        AchievementManager.OpenDailyGift();
        AchievementManager.GoldNewCollect(goldGift);
    }

    public void OkayButtonClick()
    {
        Hide();
    }

    bool checkIfAvailableVideo()
    {
        if (Advertisement.IsReady("rewardedVideo"))
        {
            return true;
        }
        return false;
    }

    public void ShowRewardedAd()
    {
        if (checkIfAvailableVideo())
        {
            var options = new ShowOptions { resultCallback = HandleShowResult };
            Advertisement.Show("rewardedVideo", options);
        }
    }

    /// <summary>
    /// Only a finished ad pays; skipped or failed ads leave the panel open with nothing credited.
    /// </summary>
    private void HandleShowResult(ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Debug.Log("The ad was successfully shown.");
                takeGift();
                Hide();
                break;
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
}
