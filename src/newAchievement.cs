/*
 * Fills one achievement row and handles its claim button. The data-taking Init asks the
 * achievement manager for progress and picks which tier to display and what state the button is
 * in. It then passes those values to the display Init, which sets texts, stars and the button
 * sprite. Claiming adds the tier's diamond reward, marks the tier claimed with the manager and
 * re-runs the data Init, so the row moves on to its next tier or to completed.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class newAchievement : MonoBehaviour
{
    public TextMeshProUGUI NameText;
    public TextMeshProUGUI ContentText;
    public TextMeshProUGUI RewardText;
    public TextMeshProUGUI ButtonText;
    public GameObject[] Stars;
    public GameObject[] StarsAchieved;
    public Image ClaimButton;
    public Sprite[] ClaimButtonSprites;
    /// <summary>
    /// type selects the star layout, 0 for one star and 1 for three. statusButton is 0 for in
    /// progress, 1 for claimable and 2 for completed, and ButtonClick acts on it.
    /// </summary>
    public int type;
    public int statusButton;

    private int rewardCount;

    private AchievementData thisAchiData;
    private AchiType thisAchiType;
    private AchiTier thisAchiTier;

    private AchiInfo infoR1;
    private AchiInfo infoR2;
    private AchiInfo infoR3;

    public newAchievement()
    {

    }

    public void Init(AchievementData _AchiData)
    {
        thisAchiData = _AchiData;
        string aName = _AchiData.Name;
        string content = _AchiData.Content;
        thisAchiType = _AchiData.AchievementType;
        AchiInfo info = AchievementManager.GetAchiInfo(thisAchiType);


        int cap = info.cap;
        // The summary cap fills the <x> placeholder; three-rank achievements replace this with the
        // displayed tier's cap below.
        string aContent = content.Replace("<x>", cap.ToString());
        string aButtonStatus = string.Empty;
        int starType = 0;
        int rank = 0;
        int buttonStatus = 0;
        int reward = info.reward;
        // Achievements with a rank count other than 1 or 3 keep the defaults: empty button text,
        // status 0, no lit stars, the summary text and reward, and the tier left as set by any
        // earlier call.
        if (info.ranks == 1)
        {
            starType = 0;
            if (info.IsRewarded)
            {
                aButtonStatus = "COMPLETED";
                buttonStatus = 2;
                rank = 1;
            }
            else if (info.IsUnlock)
            {
                aButtonStatus = "CLAIM";
                buttonStatus = 1;
                rank = 0;
            }
            else
            {
                // A negative count shows as 0/1 instead of the raw numbers.
                if(info.count < 0)
                {
                    aButtonStatus = "0/1";
                }
                else aButtonStatus = info.count + "/" + info.cap;
                rank = 0;
            }
            thisAchiTier = AchiTier.R1;
        }
        else if (info.ranks == 3)
        {
            starType = 1;
            infoR1 = AchievementManager.GetAchiInfo(thisAchiType, AchiTier.R1);
            infoR2 = AchievementManager.GetAchiInfo(thisAchiType, AchiTier.R2);
            infoR3 = AchievementManager.GetAchiInfo(thisAchiType, AchiTier.R3);

            // Unclaimed but unlocked tiers are checked first, lowest tier first, so any pending
            // claim is offered before the row reports progress or completion.
            if (infoR1.IsUnlock)
            {
                aButtonStatus = "CLAIM";
                buttonStatus = 1;
                rank = 0;
                thisAchiTier = AchiTier.R1;
                aContent = content.Replace("<x>", infoR1.cap.ToString());
                reward = infoR1.reward;
            }
            else if (infoR2.IsUnlock)
            {
                aButtonStatus = "CLAIM";
                buttonStatus = 1;
                rank = 1;
                thisAchiTier = AchiTier.R2;
                aContent = content.Replace("<x>", infoR2.cap.ToString());
                reward = infoR2.reward;
            }
            else if (infoR3.IsUnlock)
            {
                aButtonStatus = "CLAIM";
                buttonStatus = 1;
                rank = 2;
                thisAchiTier = AchiTier.R3;
                aContent = content.Replace("<x>", infoR3.cap.ToString());
                reward = infoR3.reward;
            }
            else if (infoR3.IsRewarded)
            {
                aButtonStatus = "COMPLETED";
                buttonStatus = 2;
                rank = 3;
                thisAchiTier = AchiTier.R3;
                aContent = content.Replace("<x>", infoR3.cap.ToString());
                reward = infoR3.reward;
            }
            else if (infoR2.IsRewarded)
            {
                buttonStatus = 0;
                rank = 2;
                thisAchiTier = AchiTier.R3;
                aButtonStatus = GetButtonTextByInfo(infoR3);
                aContent = content.Replace("<x>", infoR3.cap.ToString());
                reward = infoR3.reward;
            }
            else if (infoR1.IsRewarded)
            {
                buttonStatus = 0;
                rank = 1;
                thisAchiTier = AchiTier.R2;
                aButtonStatus = GetButtonTextByInfo(infoR2);
                aContent = content.Replace("<x>", infoR2.cap.ToString());
                reward = infoR2.reward;
            }
            else
            {
                buttonStatus = 0;
                rank = 0;
                thisAchiTier = AchiTier.R1;
                aButtonStatus = GetButtonTextByInfo(infoR1);
                aContent = content.Replace("<x>", infoR1.cap.ToString());
                reward = infoR1.reward;
            }
        }

        Init(aName, aContent, aButtonStatus, rank, starType, buttonStatus, reward);
    }

    /// <summary>
    /// This uses the same formatting as the single-rank branch, applied to whichever tier is being
    /// worked toward.
    /// </summary>
    private string GetButtonTextByInfo(AchiInfo info)
    {
        if (info.count < 0)
        {
            return "0/1";
        }
        return info.count + "/" + info.cap;
    }
    /// <summary>
    /// starAchievedCount is how many star slots are lit; with the three-star layout, 2 lights the
    /// first two and clears the third.
    /// </summary>
    public void Init(string _name, string _content, string _buttonText, int starAchievedCount, int _type, int _status, int reward)
    {
        NameText.text = _name;
        ContentText.text = _content;
        ButtonText.text = _buttonText;
        RewardText.text = "Reward: " + reward + "<sprite=6>";
        rewardCount = reward;
        type = _type;
        statusButton = _status;

        if(type == 0)
        {
            Stars[0].SetActive(false);
            Stars[1].SetActive(true);
            Stars[2].SetActive(false);
            if(starAchievedCount > 0)
            {
                StarsAchieved[1].SetActive(true);
            }
        }
        else if(type == 1)
        {
            Stars[0].SetActive(true);
            Stars[1].SetActive(true);
            Stars[2].SetActive(true);
            StarsAchieved[0].SetActive(false);
            StarsAchieved[1].SetActive(false);
            StarsAchieved[2].SetActive(false);
            if(starAchievedCount > 0)
            {
                StarsAchieved[0].SetActive(true);
            }
            if(starAchievedCount > 1)
            {
                StarsAchieved[1].SetActive(true);
            }
            if(starAchievedCount > 2)
            {
                StarsAchieved[2].SetActive(true);
            }
        }

        // Status 2 disables the button; status values outside 0 to 2 leave the sprite untouched.
        if(statusButton == 0)
        {
            ClaimButton.sprite = ClaimButtonSprites[0];
        }
        else if(statusButton == 1)
        {
            ClaimButton.sprite = ClaimButtonSprites[1];
        }
        else if(statusButton == 2)
        {
            ClaimButton.sprite = ClaimButtonSprites[2];
            ClaimButton.GetComponent<Button>().interactable = false;
        }
    }

    public void ButtonClick()
    {
        EVROVIA.TD.SoundManager.Instance.PlayNormalClick();
        switch (statusButton)
        {
            case 0:
                break;
            case 1:
                // The diamonds are added before Init runs again, because Init overwrites
                // rewardCount with the next tier's reward.
                DataController.Instance()._UserData.DiamondCount += rewardCount;
                GoldTabController.instance.UpdateDiamondResource();
                AchievementManager.ClaimReward(thisAchiType, thisAchiTier);
                Init(thisAchiData);
                break;
            case 2:
                break;
            default:
                break;
        }
    }
}
