/*
 * Builds and shows the achievement list inside a horizontal snap scroller, with one row per
 * data-block entry and a tab object after each group. It keeps the tab buttons in step with the
 * scroll position. Show creates the rows on first use and only re-initializes them afterward.
 * numberPerIndexList records how many children each tab's section holds; InitScrollView hands
 * these counts to the snap controller, and TabButtonClick sums them to find a section's first
 * index. IsAvailableClaim walks the same progress data to report whether any claim is pending.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class newAchievementController : MonoBehaviour
{
    public GameObject AchievementPanel;
    public AchievementDataBlock AchivementDatas;
    public GameObject ScrollViewPort;
    public GameObject AchievementPrefab;
    public GameObject TabPrefab;
    public List<int> numberPerIndexList = new List<int>();
    private int[] numberPerIndex;
    public HorizontalScrollSnap SnapController;
    public Image[] Tabs;
    public Sprite normalButtonSprite;
    public Sprite ChosenButtonSprite;
    private int CurrentID = 0;
    public static newAchievementController instance;
    private List<GameObject> ListAchievementObject = new List<GameObject>();
    private DataController _DataController;
    protected void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        Hide();
    }

    public void Show()
    {
        _DataController = DataController.Instance();
        _DataController.CurrentMenuScene = DataController.MenuScene.achievement;
        AchievementPanel.transform.localPosition = Vector3.zero;
        AchievementPanel.SetActive(true);
        InitData();
        InitScrollView();
    }

    public void Hide()
    {
        AchievementPanel.SetActive(false);
    }

    void InitData()
    {
        // Rows already exist, so each is reset and refilled in place; this relies on
        // ListAchievementObject holding one row per data entry in the same order.
        if (ListAchievementObject.Count > 0)
        {
            for (int a = 0; a < AchivementDatas.ListAchievements.Count; a++)
            {
                ListAchievementObject[a].transform.localPosition = Vector3.zero;
                ListAchievementObject[a].transform.localScale = Vector3.one;
                ListAchievementObject[a].GetComponent<newAchievement>().Init(AchivementDatas.ListAchievements[a]);
            }
        }
        else
        {
            numberPerIndexList.Add(0);
            for (int a = 0; a < AchivementDatas.ListAchievements.Count; a++)
            {
                GameObject go = Instantiate(AchievementPrefab);
                go.transform.parent = ScrollViewPort.transform;
                go.transform.localPosition = Vector3.zero;
                go.transform.localScale = Vector3.one;
                go.GetComponent<newAchievement>().Init(AchivementDatas.ListAchievements[a]);
                numberPerIndexList[numberPerIndexList.Count - 1]++;
                // When the next entry belongs to another tab, a tab object is added after this row
                // and counted in the current section before a new count starts. Example: tabs A,
                // A, B give counts [3, 1]: two rows plus the tab object, then one row.
                if (a < AchivementDatas.ListAchievements.Count - 1 && AchivementDatas.ListAchievements[a].AchievementTab != AchivementDatas.ListAchievements[a + 1].AchievementTab)
                {
                    GameObject go1 = Instantiate(TabPrefab);
                    go1.transform.parent = ScrollViewPort.transform;
                    go1.transform.localPosition = Vector3.zero;
                    go1.transform.localScale = Vector3.one;
                    numberPerIndexList[numberPerIndexList.Count - 1]++;
                    numberPerIndexList.Add(0);
                }
                ListAchievementObject.Add(go);
            }
        }
    }

    void InitScrollView()
    {
        // The counts are copied to an array because TabButtonClick sums them later.
        numberPerIndex = numberPerIndexList.ToArray();
        SnapController.Init(numberPerIndex);
        Tabs[CurrentID].sprite = ChosenButtonSprite;
    }

    /// <summary>
    /// ID 1 with counts [3, 1] sums to start index 3, the first child after the first section.
    /// </summary>
    public void TabButtonClick(int ID)
    {
        EVROVIA.TD.SoundManager.Instance.PlayNormalClick();
        int startIndex = 0;
        for (int a = 0; a < ID; a++)
        {
            startIndex += numberPerIndex[a];
        }
        SnapController.JumpToIndex(startIndex, ID);
        UpdateCurrentIDTab(ID);
    }
    /// <summary>
    /// Selecting the tab already chosen does nothing; otherwise the old tab reverts to the normal
    /// sprite.
    /// </summary>
    public void UpdateCurrentIDTab(int ID)
    {
        if (ID != CurrentID)
        {
            Tabs[CurrentID].sprite = normalButtonSprite;
            Tabs[ID].sprite = ChosenButtonSprite;
            CurrentID = ID;
        }
    }

    public void BackButton()
    {
        Hide();
        EVROVIA.TD.SoundManager.Instance.PlayCancelClick();
        MapSelectController.instance.Show();
    }

    /// <summary>
    /// For three-rank achievements only the lowest unclaimed tier is checked, matching the tier the
    /// row offers for claiming; the first pending claim found returns true.
    /// </summary>
    public bool IsAvailableClaim()
    {
        for (int a = 0; a < AchivementDatas.ListAchievements.Count; a++)
        {
            AchiType type = AchivementDatas.ListAchievements[a].AchievementType;
            AchiInfo info = AchievementManager.GetAchiInfo(type);
            if (info.ranks == 1)
            {
                if (!info.IsRewarded && info.IsUnlock) return true;
            }
            else if (info.ranks == 3)
            {
                AchiInfo infoR1 = AchievementManager.GetAchiInfo(type, AchiTier.R1);
                if (!infoR1.IsRewarded)
                {
                    if (infoR1.IsUnlock) return true;
                }
                else
                {
                    AchiInfo infoR2 = AchievementManager.GetAchiInfo(type, AchiTier.R2);
                    if (!infoR2.IsRewarded)
                    {
                        if (infoR2.IsUnlock) return true;
                    }
                    else
                    {
                        AchiInfo infoR3 = AchievementManager.GetAchiInfo(type, AchiTier.R3);
                        if (!infoR3.IsRewarded && infoR3.IsUnlock) return true;
                    }
                }
            }
        }
        return false;
    }
}
