/*
 * Drives the map-selection menu. Show caches the shared DataController, rebuilds the main and
 * bonus map icons, draws the lines between them, positions the draggable map and sets the badges,
 * then may schedule the what's-new popup. Icon clicks arrive through ClickMap, which stores the
 * selected type mode and index; InitDataMap and MapInfoClickButton read these later before handing
 * off to the confirm screen. Planet, background and menu buttons open or close popups and other
 * panels, while ShowButtons and HideButtons keep the button group's transition in step through a
 * shared flag. Endless mode unlocks once any unlocked map reaches four stars.
 */
using System;
using System.Collections.Generic;
using AlienDemons.Data;
using EVROVIA.TD;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MapSelectController : MonoBehaviour
{
    #region Initialize

    /// <summary>
    /// Publishes this component as the static instance that NewLevelData icons call back into. It
    /// also caps the frame rate and turns on every rect mask in RectMasks.
    /// </summary>
    protected void Awake()
    {
        instance = this;
        Application.targetFrameRate = 60;
        for (int i = 0; i < RectMasks.Length; i++)
        {
            RectMasks[i].enabled = true;
        }
    }
    /// <summary>
    /// Closes the three popups before Show, so the menu starts with only the map panel and buttons
    /// visible. The what's-new panel may reopen later through the delayed call that Show schedules.
    /// </summary>
    void Start()
    {
        MapInfo.SetActive(false);
        PlanetInfo.SetActive(false);
        PanelWhatsNew.SetActive(false);
        AchievementManager.InitData();
        Show();
    }

    #endregion

    #region Actions

    /// <summary>
    /// Public so other panels can return here. Each call rebuilds all icons and lines from current
    /// progress, so new results appear without reloading the scene.
    /// </summary>
    public void Show()
    {
        DataController.Instance().CurrentMenuScene = DataController.MenuScene.mapSelect;
        PanelMapSelect.SetActive(true);
        // InitData must come before checkAndShowWhatsNew, because that method reads the
        // _DataController field that InitData sets.
        InitData();
        ShowButtons();
        checkAndShowWhatsNew();
    }

    public void Hide()
    {
        PanelMapSelect.SetActive(false);
    }

    void InitData()
    {
        Debug.Log("Load Data");
        // Cached for the helpers below and for the click handlers, which read this field rather
        // than calling Instance again.
        _DataController = DataController.Instance();
        GoldTabController.instance.UpdateResource();
        // InitDataMaps must run before InitLineConnectMaps, because the line code reads the
        // isComingSoon flags that Init sets on the icons.
        InitDataMaps();
        InitLineConnectMaps();
        InitReadyObject();
        InitFollowCamera();
        CheckUnlockEndless();
    }
    /// <summary>
    /// Slides DragObject to an x position chosen by how many main maps are unlocked: posX is
    /// indexed at count minus one and clamped to its last entry. With 4 unlocked maps it uses
    /// posX[3] = 1600; with 9 it falls back to posX[6] = 800. Expects at least one unlocked map.
    /// </summary>
    void InitFollowCamera()
    {
        Vector3 temp = Vector3.zero;
        if (_DataController._ListMapDataUnlocked.Count <= posX.Length)
        {
            temp = new Vector3(posX[_DataController._ListMapDataUnlocked.Count - 1], 0, 0);
        }
        else
        {
            temp = new Vector3(posX[posX.Length - 1], 0, 0);
        }
        DragObject.transform.localPosition = temp;
    }
    /// <summary>
    /// Returns at the first unlocked main or bonus map with four or more stars, checking main maps
    /// first. An already-set flag skips the scan entirely.
    /// </summary>
    private void CheckUnlockEndless()
    {
        if (DataController.Instance()._UserData.isUnlockEndless)
        {
            return;
        }
        List<MapData> temp_MapDataUnlocked = DataController.Instance()._ListMapDataUnlocked;
        for (int i = 0; i < temp_MapDataUnlocked.Count; i++)
        {
            if (temp_MapDataUnlocked[i].StarPass >= 4 && !DataController.Instance()._UserData.isUnlockEndless)
            {
                UnlockEndless();
                return;
            }
        }
        List<MapData> temp_MapBonusUnlocked = DataController.Instance()._ListMapBonusUnlocked;
        for (int i = 0; i < temp_MapBonusUnlocked.Count; i++)
        {
            if (temp_MapBonusUnlocked[i].StarPass >= 4 && !DataController.Instance()._UserData.isUnlockEndless)
            {
                UnlockEndless();
                return;
            }
        }
    }
    /// <summary>
    /// Guarded by the same flag, so the tutorial flag and the alert happen at most once per saved
    /// user data.
    /// </summary>
    private void UnlockEndless()
    {
        if (DataController.Instance()._UserData.isUnlockEndless)
        {
            return;
        }
        DataController.Instance()._UserData.isUnlockEndless = true;
        TutorialManager.SetUnlockTutMapEndless();
        TutorialManager.instance.ShowUnlockEndlessAlert(false);
    }
    /// <summary>
    /// Icons below the unlocked count show their stars. The icon at exactly that count is the next
    /// locked map, marked coming soon only when the last unlocked map has at least one star. Later
    /// icons are locked without coming soon, which makes Init hide them. Example: with 3 unlocked
    /// maps and map 2 holding 2 stars, icons 0 to 2 are open, icon 3 shows a lock as coming soon,
    /// and icons 4 onward are hidden. Reading index i-1 expects at least one unlocked map.
    /// </summary>
    void InitDataMaps()
    {
        //Init Map
        for (int i = 0; i < levelIcons.Length; i++)
        {
            if (i < _DataController._ListMapDataUnlocked.Count)
            {
                // Map reached
                levelIcons[i].Init(typeMode: 0, levelText: i, _isLock: false, starNum: _DataController._ListMapDataUnlocked[i].StarPass, _isComingSoon: false);
            }
            else if (i == _DataController._ListMapDataUnlocked.Count)
            {
                // Map next locked
                if (_DataController._ListMapDataUnlocked[i - 1].StarPass > 0)
                    levelIcons[i].Init(typeMode: 0, levelText: i, _isLock: true, starNum: 0, _isComingSoon: true);
                else
                    levelIcons[i].Init(typeMode: 0, levelText: i, _isLock: true, starNum: 0, _isComingSoon: false);
            }
            else
            {
                // Map locked  
                levelIcons[i].Init(typeMode: 0, levelText: i, _isLock: true, starNum: 0, _isComingSoon: false);
            }
        }
        //Init Bonus Map
        for (int i = 0; i < levelBonusIcons.Length; i++)
        {
            // Bonus icons use type mode 1. Those past the bonus unlocked count get no coming-soon
            // flag, so Init hides them.
            if (i < _DataController._ListMapBonusUnlocked.Count)
            {
                levelBonusIcons[i].Init(1, i, false, starNum: _DataController._ListMapBonusUnlocked[i].StarPass);
            }
            else
            {
                levelBonusIcons[i].Init(1, i, true, 0);
            }
        }
    }
    /// <summary>
    /// Draws one polyline through the unlocked main icons, then a separate two-point line for each
    /// unlocked bonus map, running from its unlock icon to the bonus icon.
    /// </summary>
    void InitLineConnectMaps()
    {
        //Init Line
        MainLine.SetVertexCount(_DataController._ListMapDataUnlocked.Count);
        for (int i = 0; i < _DataController._ListMapDataUnlocked.Count; i++)
        {
            MainLine.SetPosition(i, levelIcons[i].transform.localPosition);
            // Only the icon at the unlocked count can be coming soon, so this is true at most on
            // the last iteration and the extra vertex goes on the end. With 3 unlocked maps and
            // icon 3 coming soon, the line gets 4 points at icons 0 to 3.
            if (i + 1 < levelIcons.Length && levelIcons[i + 1].isComingSoon)
            {
                MainLine.SetVertexCount(_DataController._ListMapDataUnlocked.Count + 1);
                MainLine.SetPosition(i + 1, levelIcons[i + 1].transform.localPosition);
            }
        }
        
        //Init Bonus Line
        for (int i = 0; i < _DataController._ListMapBonusUnlocked.Count; i++)
        {
            GameObject tempLine = null;
            // Lines are kept in LineList and reused by index across repeated Show calls. A new
            // copy of BonusLine is made only when the pool is shorter than the bonus count.
            if (LineList.Count <= i)
            {
                tempLine = Instantiate(BonusLine.gameObject);
                LineList.Add(tempLine);
            }
            else
            {
                tempLine = LineList[i];
            }
            // Reparenting next to the template and resetting scale and position keeps each clone's
            // vertices in the same local space as the icon positions used below.
            tempLine.transform.SetParent(BonusLine.transform.parent);
            tempLine.transform.localScale = Vector3.one;
            tempLine.transform.localPosition = Vector3.zero;
            LineRenderer tempLR = tempLine.GetComponent<LineRenderer>();
            
            tempLR.SetVertexCount(2);
            tempLR.SetPosition(0, levelIconUnlockBonus[i].transform.localPosition);
            tempLR.SetPosition(1, levelBonusIcons[i].transform.localPosition);
        }
    }
    /// <summary>
    /// Toggles the upgrade and achievement badges from the current availability checks. Public so
    /// other panels can refresh them.
    /// </summary>
    public void InitReadyObject()
    {
        if (newUpgrade.instance.IsAvailableUpgrade())
        {
            SignUprade.SetActive(true);
        }
        else
        {
            SignUprade.SetActive(false);
        }

        if (newAchievementController.instance.IsAvailableClaim())
        {
            SignAchievement.SetActive(true);
        }
        else
        {
            SignAchievement.SetActive(false);
        }
    }
    public void PlanetClickButton(int index)
    {
        PlanetInfo.SetActive(true);
        PlanetInfo.transform.localPosition = Vector3.zero;
        HideButtons();
        ShowInfoCampaign(index);
    }
    /// <summary>
    /// Index 0 fills the planet popup with progress. Any other index closes the popup and shows a
    /// warning instead.
    /// </summary>
    void ShowInfoCampaign(int index)
    {
        if (index == 0)
        {
            PlanetTitleText.text = "Hyperion system";
            // The star total counts only the first 7 main and first 3 bonus maps, so the ceiling
            // is 4 stars across 10 maps, which is 40. Example: 5 main maps at 3 stars and 2 bonus
            // maps at 2 stars give 19/40 stars and 7/10 locations.
            int planetMaxMap = 10;
            int totalMapNumber = _DataController._ListMapDataUnlocked.Count + _DataController._ListMapBonusUnlocked.Count;
            int totalStar = 0;
            int maxStar = 4 * planetMaxMap;
            int listMapDataUnlockedCount = _DataController._ListMapDataUnlocked.Count < 7
                ? _DataController._ListMapDataUnlocked.Count
                : 7;
            int listMapBonusUnlockedCount = _DataController._ListMapBonusUnlocked.Count < 3
                ? _DataController._ListMapBonusUnlocked.Count
                : 3;
            Debug.Log(listMapDataUnlockedCount);
            Debug.Log(listMapBonusUnlockedCount);
            for (int i = 0; i < listMapDataUnlockedCount; i++)
            {
                totalStar += _DataController._ListMapDataUnlocked[i].StarPass;
            }
            for (int i = 0; i < listMapBonusUnlockedCount; i++)
            {
                totalStar += _DataController._ListMapBonusUnlocked[i].StarPass;
            }
            switch (index)
            {
                case 0:
                    // <sprite=0> is a TextMeshPro tag that places the first sprite from the text's
                    // sprite asset after the star count.
                    PlanetInfoText.text = "Stars Collected: " + totalStar + "/" + maxStar + "<sprite=0>" + "\n" +
                                          "Locations Revealed: " + totalMapNumber + "/" + planetMaxMap;
                    break;
                case 1:
                    break;
            }
        }
        else
        {
            // PlanetClickButton opened the popup and hid the buttons, so both are undone before
            // the warning.
            if (PlanetInfo.activeSelf)
            {
                PlanetInfo.SetActive(false);
            }
            ShowButtons();
            int total = 0;
            var dataController = DataController.Instance();
            int listMapDataUnlockedCount = dataController._ListMapDataUnlocked.Count < 7
                ? dataController._ListMapDataUnlocked.Count
                : 7;
            int listMapBonusUnlockedCount = dataController._ListMapBonusUnlocked.Count < 3
                ? dataController._ListMapBonusUnlocked.Count
                : 3;
            for (int i = 0; i < listMapDataUnlockedCount; i++)
            {
                total += dataController._ListMapDataUnlocked[i].StarPass;
            }
            for (int i = 0; i < listMapBonusUnlockedCount; i++)
            {
                total += dataController._ListMapBonusUnlocked[i].StarPass;
            }
            // Uses the same 7-plus-3 star sum as index 0; reaching 40 means each of those maps has
            // 4 stars.
            if (total < 40)
            {
                WarningController.instance.ShowWarning("Notice", "You must pass all maps in hard mode first", false);
            }
            else
            {
                WarningController.instance.ShowWarning("Coming Soon", "Coming Soon", true);
            }
        }
    }
    /// <summary>
    /// pos sets where the info popup appears, and ClickMap passes zero. The selection must already
    /// be stored, since InitDataMap reads currentTypeMode and currentIndex.
    /// </summary>
    public void MapClickButton(Vector3 pos)
    {
        SoundManager.Instance.PlayNormalClick();
        TutorialManager.OnButtonClick();
        MapInfo.SetActive(true);
        MapInfo.transform.localPosition = pos;
        InitDataMap();
        HideButtons();
    }
    void InitDataMap()
    {
        // The hard button stays interactable in both states and only its tint changes. A click on
        // a locked hard mode therefore still reaches MapInfoClickButton, which shows the lock
        // warning.
        if (_DataController._UserData.isUnlockHard)
        {
            HardButton.GetComponent<RawImage>().color = Color.white;
            HardButton.interactable = true;
        }
        else
        {
            HardButton.GetComponent<RawImage>().color = Color.gray;
            HardButton.interactable = true;
        }
        // Type mode 0 reads the main map table and 1 reads the bonus table. Any other mode leaves
        // the previous preview and name in place.
        if (currentTypeMode == 0)
        {
            MapInfoPreviewImage.texture = _DataController.MapsFixedDataBlock.MapsData[currentIndex].MapPreview;
            MapNameText.text = _DataController.MapsFixedDataBlock.MapsData[currentIndex].Name;
        }
        else if (currentTypeMode == 1)
        {
            MapInfoPreviewImage.texture = _DataController.MapsFixedDataBlock.MapsBonusData[currentIndex].MapPreview;
            MapNameText.text = _DataController.MapsFixedDataBlock.MapsBonusData[currentIndex].Name;
        }
    }
    public void BackGroundClick()
    {
        SoundManager.Instance.PlayCancelClick();
        if (MapInfo.activeSelf)
        {
            MapInfo.SetActive(false);
        }
        if (PlanetInfo.activeSelf)
        {
            PlanetInfo.SetActive(false);
        }

        ShowButtons();
    }
    /// <summary>
    /// hardMode 1 requests hard difficulty and is refused with a warning until hard is unlocked.
    /// Otherwise both popups close, the panel hides, and the stored selection passes to the confirm
    /// screen together with the difficulty.
    /// </summary>
    public void MapInfoClickButton(int hardMode)
    {
        SoundManager.Instance.PlayNormalClick();
        TutorialManager.OnButtonClick();
        if (hardMode == 1 && !_DataController._UserData.isUnlockHard)
        {
            // Show toast lock
            WarningController.instance.ShowWarning("LOCKED", "Complete Campaign 1 in Normal difficulty to unlock.", false);
            return;
        }

        if (MapInfo.activeSelf)
        {
            MapInfo.SetActive(false);
        }
        if (PlanetInfo.activeSelf)
        {
            PlanetInfo.SetActive(false);
        }
        Hide();
        newConfirm.instance.Show(currentIndex, currentTypeMode, hardMode);
    }
    public void GiftClickButton()
    {
        SoundManager.Instance.PlayNormalClick();
        dailyGiftController.instance.TakeGift();
    }
    public void SettingClickButton()
    {
        SoundManager.Instance.PlayNormalClick();
        OptionScript.Instance.Show();
    }
    /// <summary>
    /// When endless is unlocked, the confirm screen gets index 0, type mode 2 and difficulty 0;
    /// otherwise the tutorial handles the click. The click sound plays in both cases.
    /// </summary>
    public void RaidBossClickButton()
    {
        if (DataController.Instance()._UserData.isUnlockEndless)
        {
            Hide();
            newConfirm.instance.Show(0, 2, 0);
        }
        else
        {
            TutorialManager.instance.OnClickIconModeEndless();
        }
        SoundManager.Instance.PlayNormalClick();
    }
    public void AchievementsClickButton()
    {
        SoundManager.Instance.PlayNormalClick();
        Hide();
        newAchievementController.instance.Show();
    }
    public void EncyclopediaClickButton()
    {
        SoundManager.Instance.PlayNormalClick();
        WarningController.instance.ShowWarning("Encyclopedia", "Coming Soon", true);
    }
    public void QuestClickButton()
    {
        SoundManager.Instance.PlayNormalClick();
        WarningController.instance.ShowWarning("Daily Quest", "Coming Soon", true);
    }
    public void ShopClickButton()
    {
        Hide();
        SoundManager.Instance.PlayNormalClick();
        newShop.instance.Show();
    }
    public void UpgradeClickButton()
    {
        SoundManager.Instance.PlayNormalClick();
        TutorialManager.OnButtonClick();
        Hide();
        newUpgrade.instance.Show();
    }
    /// <summary>
    /// isButtonsShow starts false, so the first call plays the group transition and repeat calls do
    /// nothing. The tutorial is notified on every call regardless.
    /// </summary>
    public void ShowButtons()
    {
        if (!isButtonsShow)
        {
            isButtonsShow = true;
            transitButtonGroup.TriggerGroupTransition();
        }
        TutorialManager.OnViewMapSelect();
    }
    public void HideButtons()
    {
        if (isButtonsShow)
        {
            isButtonsShow = false;
            transitButtonGroup.TriggerGroupFadeOut();
        }
    }
    /// <summary>
    /// Entry point for NewLevelData icons. The stored type mode and index are read later by
    /// InitDataMap and MapInfoClickButton.
    /// </summary>
    public void ClickMap(int _typeMode, int _index)
    {
        currentTypeMode = _typeMode;
        currentIndex = _index;
        MapClickButton(Vector3.zero);
    }
    #endregion

    #region ShowWhatsNew
    [Header("WhatsNew")]
    public GameObject PanelWhatsNew;
    private TransitionalObject PanelTransit;
    public GameObject Camera3D;
    public CreepMapDataBlock CreepMapDataBlockWhatsNewData;
    public Transform PosModelCreep;
    public TextMeshProUGUI TextVersion;
    public TextMeshProUGUI TextNew;
    GameObject CurrentGameobject;

    /// <summary>
    /// The flag is set before the popup is shown, so the popup appears only once per saved user
    /// data. Invoke finds the method by name after one second, so renaming ShowWhatsNewInfo means
    /// changing this string too.
    /// </summary>
    private void checkAndShowWhatsNew()
    {
        if (!_DataController._UserData.isShowWhatsNew)
        {
            _DataController._UserData.isShowWhatsNew = true;
            Invoke("ShowWhatsNewInfo", 1f);
        }
    }
    public void ShowWhatsNewInfo()
    {
        PanelWhatsNew.SetActive(true);
        PanelTransit = PanelWhatsNew.GetComponent<TransitionalObject>();
        PanelTransit.TriggerTransition();
        initDataNew();
    }
    /// <summary>
    /// Builds one line per tip, each wrapped in a bullet and a TextMeshPro indent tag, then spawns
    /// the preview model.
    /// </summary>
    void initDataNew()
    {
        TextVersion.text = "Version " + Application.version;
        string allContent = string.Empty;
        for (int i = 0; i < _DataController.MapsFixedDataBlock.WhatsNewTip.Count; i++)
        {
            allContent = allContent + bulletStr1 + _DataController.MapsFixedDataBlock.WhatsNewTip[i] + bulletStr2 + "\n";
        }

        TextNew.text = allContent;
        Show3DCreepObject();
    }
    /// <summary>
    /// The spawned model is kept in CurrentGameobject so BackGroundWhatsNewClick can destroy it.
    /// </summary>
    void Show3DCreepObject()
    {
        Camera3D.SetActive(true);
        GameObject creepMapRendererGameobject = Instantiate(CreepMapDataBlockWhatsNewData.CreepMapRendererPrefab);
        creepMapRendererGameobject.transform.SetParent(PosModelCreep);
        creepMapRendererGameobject.transform.localPosition = Vector3.zero;
        creepMapRendererGameobject.transform.localEulerAngles = Vector3.zero;
        // SetParent keeps the world transform by default, so local position and rotation are reset
        // afterwards and the scale is copied from the prefab.
        creepMapRendererGameobject.transform.localScale = CreepMapDataBlockWhatsNewData.CreepMapRendererPrefab.transform.localScale;
        CurrentGameobject = creepMapRendererGameobject;
    }
    public void BackGroundWhatsNewClick()
    {
        SoundManager.Instance.PlayCancelClick();
        if (PanelWhatsNew.activeSelf)
        {
            PanelWhatsNew.SetActive(false);
        }
        // Turns off the 3D camera and destroys the spawned model, so the next popup creates a
        // fresh one.
        Camera3D.SetActive(false);
        if(CurrentGameobject != null)
            Destroy(CurrentGameobject);
    }
    private const string bulletStr1 = "•<indent=5em>";
    private const string bulletStr2 = "</indent>";
    #endregion

    /// <summary>
    /// Follow-camera x positions, indexed by unlocked main-map count minus one. Counts beyond its
    /// length reuse the last value.
    /// </summary>
    private int[] posX = new int[]{2000,2000,2000,1600,1500,1100,800};
    /// <summary>
    /// Pool of bonus line clones built by InitLineConnectMaps. Entries are added but never removed.
    /// </summary>
    private List<GameObject> LineList = new List<GameObject>();
    /// <summary>
    /// Selected map index, -1 until ClickMap runs. It is paired with currentTypeMode.
    /// </summary>
    int currentIndex = -1;
    
    public GameObject PanelMapSelect;
    public GameObject MapInfo;
    public GameObject PlanetInfo;
    
    public GameObject SignUprade;
    public GameObject SignAchievement;

    public TextMeshProUGUI PlanetTitleText;
    public TextMeshProUGUI PlanetInfoText;
    public NewLevelData[] levelIcons;
    public NewLevelData[] levelIconUnlockBonus;
    public NewLevelData[] levelBonusIcons;
    public LineRenderer MainLine;
    public LineRenderer BonusLine;
    public static MapSelectController instance;
    private DataController _DataController;
    public TransitionGroup transitButtonGroup;
    public RectMask2D[] RectMasks;
    private bool isButtonsShow = false;
    /// <summary>
    /// 0 for main maps and 1 for bonus maps, as set by ClickMap.
    /// </summary>
    private int currentTypeMode = 0;
    public RawImage MapInfoPreviewImage;
    public TextMeshProUGUI MapNameText;
    public Button HardButton;
    public GameObject DragObject;
}
