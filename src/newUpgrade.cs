/*
 * Runs the tower upgrade panel. The panel has a snapping scroll of tower cards grouped into tabs,
 * and a detail view with one row per tower level plus an endless row. Show records where the user
 * came from, then refreshes each tower's lock and ready state. It opens tab 0 and returns to the
 * card scroll. Progress is read from DataController's TowerCanBuy and TowerUnlocked lists. Prices
 * come from each TowerMapData's PriceList, indexed by the next level, where negative means gems.
 * The shared isDefaultShow flag mutes click sounds when the code rather than the user calls the
 * tab and back methods. isGoFromShop sends the user back to the shop on leaving the detail view.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using EVROVIA.TD;

public class newUpgrade : MonoBehaviour
{
    public static newUpgrade instance;
    /// <summary>
    /// The screen BackButtonClick returns to. It is cleared to none whenever the panel is left that
    /// way.
    /// </summary>
    private DataController.MenuScene PreviousScene;
    public GameObject UpgradePanel;
    public HorizontalScrollSnap SnapController;
    public Image[] Tabs;
    public Sprite normalButtonSprite;
    public Sprite ChosenButtonSprite;
    /// <summary>
    /// Index into Tabs of the tab currently drawn with ChosenButtonSprite.
    /// </summary>
    int CurrentID;
    [Header ("Tower Detail 2")]
    public Sprite[] ButtonTypeBGSprites;
    public Sprite[] ReadyTypeSprites;
    public GameObject ScrollViewDetail;
    public Image TowerImage;
    public Image ReadyImage;
    public RawImage TowerIcon;
    public TMPro.TextMeshProUGUI ReadyText;
    public TMPro.TextMeshProUGUI TowerNameText;
    public TMPro.TextMeshProUGUI TowerDetailText;
    public Sprite[] LevelIconSprites;
    public Sprite[] ButtonLevelStatus;
    public GameObject ButtonLevelPrefab;
    public GameObject ButtonEndlessLevelPrefab;
    private string LockText = "Locked";
    private string FreeText = "Free";
    private string CompleteText = "Completed";
    /// <summary>
    /// Rows created by the last InitDataDetail call; they are destroyed at the start of the next
    /// call so rows never pile up.
    /// </summary>
    List<GameObject> objectInstaniate = new List<GameObject>();
    string goldText = "<sprite=4>";
    string gemText = "<sprite=6>";
    DataController _DataController;
    //Init data
    int[] numberPerIndex = { 4, 4, 5 };
    /// <summary>
    /// While true, TabButtonClick and BackToScrollTowers play no click sound.
    /// </summary>
    bool isDefaultShow;
    [Header("Tower Detail 1")]
    public List<NewUpgradeData> TowerDataDetail1 = new List<NewUpgradeData>();
    //Unity function
    protected void Awake()
    {
        instance = this;
    }
    protected void Start()
    {
        UpgradePanel.SetActive(false);
    }
    //Display Tower----------------------------------------
    public void Show()
    {
        // The origin is recorded only when arriving from a different scene. It is also not
        // overwritten while the stored origin is map select or confirm, so that return target
        // survives until BackButtonClick clears it.
        if
        (DataController.Instance().CurrentMenuScene != DataController.MenuScene.upgrade
            && PreviousScene != DataController.MenuScene.mapSelect
            && PreviousScene != DataController.MenuScene.confirm)
        {
            PreviousScene = DataController.Instance().CurrentMenuScene;

        }
        // Marking the current scene as upgrade before anything else lets a repeated Show skip the
        // origin update above.
        DataController.Instance().CurrentMenuScene = DataController.MenuScene.upgrade;

        Debug.Log("DataController.Instance().CurrentMenuScene: " + DataController.Instance().CurrentMenuScene);
        UpgradePanel.transform.localPosition = Vector3.zero;
        UpgradePanel.SetActive(true);

        InitData();
        //View the upgrade (tab 1)
        isDefaultShow = true;
        TabButtonClick(0);
        isDefaultShow = true;
        BackToScrollTowers();
        isDefaultShow = false;
        // turtorial
        TutorialManager.instance.OnViewLaboratory();
    }

    void InitData()
    {
        _DataController = DataController.Instance();
        SnapController.Init(numberPerIndex);
        // Only the current tab is highlighted here; UpdateCurrentIDTab clears the old one when the
        // tab changes.
        Tabs[CurrentID].sprite = ChosenButtonSprite;
        InitReadyObject();
    }

    public void InitReadyObject()
    {
        // The two counts are read once, so every tower below is judged against the same totals.
        int goldCount = _DataController._UserData.GoldCount;
        int diaCount = _DataController._UserData.DiamondCount;
        // First pass: a tower is locked unless its prefabID appears in TowerCanBuy.
        for (int ia = 0; ia < TowerDataDetail1.Count; ia++)
        {
            bool isLock = true;
            for (int ib = 0; ib < _DataController._UserData.TowerCanBuy.Count; ib++)
            {
                if (TowerDataDetail1[ia].TowerData._UnitTower.prefabID == _DataController._UserData.TowerCanBuy[ib])
                {
                    isLock = false;
                    break;
                }
            }
            TowerDataDetail1[ia].SetLock(isLock);
        }
        // Second pass: a tower is ready when the player can afford its next price. For example, a
        // price of -40 with 50 diamonds is ready. The 9999999 result is compared against gold like
        // any other price.
        for (int i = 0; i < TowerDataDetail1.Count; i++)
        {
            if(getGoldUpgradeTowerData(TowerDataDetail1[i].TowerData) < 0)
            {
                if (diaCount >= Mathf.Abs(getGoldUpgradeTowerData(TowerDataDetail1[i].TowerData)))
                {
                    TowerDataDetail1[i].Init(true, getCurrentLevel(TowerDataDetail1[i].TowerData));
                }
                else
                {
                    TowerDataDetail1[i].Init(false, getCurrentLevel(TowerDataDetail1[i].TowerData));
                }
            }
            else if (goldCount >= getGoldUpgradeTowerData(TowerDataDetail1[i].TowerData))
            {
                TowerDataDetail1[i].Init(true, getCurrentLevel(TowerDataDetail1[i].TowerData));
            }
            else
            {
                TowerDataDetail1[i].Init(false, getCurrentLevel(TowerDataDetail1[i].TowerData));
            }
        }
    }
	
	/// <summary>
	/// Uses the same affordability test as InitReadyObject but stops at the first affordable tower.
	/// It fetches DataController itself, so it works before InitData has run.
	/// </summary>
	public bool IsAvailableUpgrade() {
        _DataController = DataController.Instance();
        int goldCount = _DataController._UserData.GoldCount;
        int diaCount = _DataController._UserData.DiamondCount;
        for (int i = 0; i < TowerDataDetail1.Count; i++) {
            if (getGoldUpgradeTowerData(TowerDataDetail1[i].TowerData) < 0) {
                if (diaCount >= Mathf.Abs(getGoldUpgradeTowerData(TowerDataDetail1[i].TowerData))) {
                    return true;
                }
            }
            else if (goldCount >= getGoldUpgradeTowerData(TowerDataDetail1[i].TowerData)) {
                return true;
            }
        }
        return false;
	}

    /// <summary>
    /// Returns the price of the tower's next level. Negative means gems. 9999999 means nothing can
    /// be bought: the tower is not in TowerCanBuy or is at its last listed level.
    /// </summary>
    int getGoldUpgradeTowerData(TowerMapData data)
    {
        // Towers missing from TowerCanBuy return the sentinel before their unlock state is looked
        // at.
        bool canBuy = false;
        for (int ib = 0; ib < _DataController._UserData.TowerCanBuy.Count; ib++)
        {
            if (data._UnitTower.prefabID == _DataController._UserData.TowerCanBuy[ib])
            {
                canBuy = true;
                break;
            }
        }
        if(!canBuy)
        {
            return 9999999;
        }
        // With UnlockLevel 1 and four prices, this returns PriceList[2]. With UnlockLevel 3, 3 + 1
        // < 4 fails and the sentinel is returned. A tower not found in TowerUnlocked falls through
        // to its first price.
        for (int i = 0; i < _DataController._UserData.TowerUnlocked.Count; i++)
        {
            if (_DataController._UserData.TowerUnlocked[i].IDPrefab == data._UnitTower.prefabID)
            {
                if (_DataController._UserData.TowerUnlocked[i].UnlockLevel + 1 < data.PriceList.Count)
                {
                    return data.PriceList[_DataController._UserData.TowerUnlocked[i].UnlockLevel + 1];
                }else{
                    return 9999999;
                }

            }
        }
        return data.PriceList[0];
    }

    /// <summary>
    /// Returns the tower's UnlockLevel, or -1 when it has no TowerUnlocked entry.
    /// </summary>
    int getCurrentLevel(TowerMapData data)
    {
        for (int i = 0; i < _DataController._UserData.TowerUnlocked.Count; i++)
        {
            if (_DataController._UserData.TowerUnlocked[i].IDPrefab == data._UnitTower.prefabID)
            {
                return _DataController._UserData.TowerUnlocked[i].UnlockLevel;

            }
        }
        return -1;
    }

    public void Hide()
    {
        UpgradePanel.SetActive(false);
    }
    public void BackButtonClick()
    {
        SoundManager.Instance.PlayCancelClick();
        //tutorial
        TutorialManager.OnButtonClick();
        // When opened from the shop and the detail view is showing, back closes the detail view
        // and returns to the shop. Otherwise it returns here without doing anything else.
        if (isGoFromShop)
        {
            if(ScrollViewDetail.activeSelf)
            {
                ScrollViewDetail.SetActive(false);
                Debug.Log("BackToScrollTowers");
                if (instance.isGoFromShop)
                {
                    instance.isGoFromShop = false;
                    newShop.instance.Show();
                    instance.Hide();
                }
            }

            return;
        }
        // The card scroll being inactive means the detail view is open, so back only returns to
        // the scroll, silently.
        if (!SnapController.gameObject.activeSelf)
        {
            //Back from Detail Screen
            isDefaultShow = true;
            BackToScrollTowers();
            isDefaultShow = false;
        }
        else
        {
            //back from this screen
            if (PreviousScene == DataController.MenuScene.confirm)
            {
                newConfirm.instance.Show(-1, -1, -1);
            }
            else if (PreviousScene == DataController.MenuScene.mapSelect)
            {
                MapSelectController.instance.Show();
            }
            else if (PreviousScene == DataController.MenuScene.shop)
            {
                newShop.instance.Show();
            }
            PreviousScene = DataController.MenuScene.none;
            Hide();
        }

    }
    //Support-----------------------------------
    public void TabButtonClick(int ID)
    {
        if(!isDefaultShow)
            SoundManager.Instance.PlayNormalClick();
        isDefaultShow = true;
        BackToScrollTowers();
        isDefaultShow = false;
        int pos = 0;
        for (int i = 0; i < ID; i++)
        {
            pos += numberPerIndex[i];
        }
        SnapController.JumpToIndex(pos, ID);
        UpdateCurrentIDTab(ID);
    }
    public void UpdateCurrentIDTab(int ID)
    {
        // The sprites are swapped only on an actual change, so re-selecting the same tab leaves
        // the highlight as it is.
        if (ID != CurrentID)
        {
            Tabs[CurrentID].sprite = normalButtonSprite;
            Tabs[ID].sprite = ChosenButtonSprite;
            CurrentID = ID;
        }
    }
    TowerMapData currentData;
    /// <summary>
    /// The chosen tower is kept in currentData so ReloadData can rebuild the same tower's rows
    /// after a purchase.
    /// </summary>
    public void GotoScrollDetail(TowerMapData data)
    {
        TutorialManager.OnButtonClick();
        
        SnapController.gameObject.SetActive(false);
        ScrollViewDetail.SetActive(true);
        currentData = data;
        ReloadData();
    }
    /// <summary>
    /// Rebuilds the detail rows for currentData, so GotoScrollDetail must have set it first. With
    /// true, it also refreshes the ready markers here, in newConfirm and in MapSelectController.
    /// </summary>
    public void ReloadData(bool isInitReadyObject = false)
    {
        InitDataDetail(currentData);
        if(isInitReadyObject)
        {
            InitReadyObject();
            newConfirm.instance.InitReadyObject();
            MapSelectController.instance.InitReadyObject();
        }    
    }
    /// <summary>
    /// Shows the card scroll and hides the detail view. If the panel was opened from the shop and
    /// the detail view was showing, it goes straight back to the shop instead.
    /// </summary>
    public void BackToScrollTowers()
    {
        if (!isDefaultShow)
            SoundManager.Instance.PlayNormalClick();
        if (!SnapController.gameObject.activeSelf)
        {
            SnapController.gameObject.SetActive(true);
        }
        if (ScrollViewDetail.activeSelf)
        {
            ScrollViewDetail.SetActive(false);
            if(instance.isGoFromShop)
            {
                instance.isGoFromShop = false;
                newShop.instance.Show();
                instance.Hide();
            }    
        }
    }
    public bool isGoFromShop;
    /// <summary>
    /// Styles the detail header by the tower's attribute type, replaces the level rows, and fills
    /// them from the tower's stats and the player's unlock state. Attribute types other than the
    /// three listed keep the previous styling.
    /// </summary>
    void InitDataDetail(TowerMapData Towerdata)
    {
        switch (Towerdata.Type)
        {
            case CreepMapDataBlock.AttributeType.Radiant:
                TowerImage.sprite = ButtonTypeBGSprites[0];
                ReadyImage.sprite = ReadyTypeSprites[0];
                TowerDetailText.fontMaterial = newFontManager.instance.LightsFonts[0];
                ReadyText.fontMaterial = newFontManager.instance.MediumFonts[0];
                TowerNameText.fontMaterial = newFontManager.instance.MediumFonts[0];
                break;
            case CreepMapDataBlock.AttributeType.Magnetic:
                TowerImage.sprite = ButtonTypeBGSprites[1];
                ReadyImage.sprite = ReadyTypeSprites[1];
                TowerDetailText.fontMaterial = newFontManager.instance.LightsFonts[1];
                ReadyText.fontMaterial = newFontManager.instance.MediumFonts[1];
                TowerNameText.fontMaterial = newFontManager.instance.MediumFonts[1];
                break;
            case CreepMapDataBlock.AttributeType.Photon:
                TowerImage.sprite = ButtonTypeBGSprites[2];
                ReadyImage.sprite = ReadyTypeSprites[2];
                TowerDetailText.fontMaterial = newFontManager.instance.LightsFonts[2];
                ReadyText.fontMaterial = newFontManager.instance.MediumFonts[2];
                TowerNameText.fontMaterial = newFontManager.instance.MediumFonts[2];
                break;
            default:
                break;
        }
        TowerIcon.texture = Towerdata.IconShop;
        TowerIcon.SetNativeSize();
        TowerNameText.text = Towerdata.NameInGame;
        TowerDetailText.text = Towerdata.TextInfo;

        Transform content = ScrollViewDetail.GetComponent<ScrollRect>().content.transform;
        // destroy all button in scroll view detail
        for (int i = 0; i < objectInstaniate.Count; i++)
        {
            Destroy(objectInstaniate[i]);
        }
        objectInstaniate.Clear();
        //find data used
        int indexData = -1;
        for (int i = 0; i < _DataController._UserData.TowerUnlocked.Count; i++)
        {
            if (_DataController._UserData.TowerUnlocked[i].IDPrefab == Towerdata._UnitTower.prefabID)
            {
                indexData = i;
                break;
            }
        }

        // One row is made per stats entry. PriceList and LevelIconSprites are indexed by the same
        // j, so they need at least as many entries.
        for (int j = 0; j < Towerdata._UnitTower.stats.Count; j++)
        {
            GameObject btn = Instantiate(ButtonLevelPrefab);
            btn.transform.SetParent(content);
            btn.transform.localPosition = Vector3.zero;
            btn.transform.localScale = Vector3.one;
            //Setting Data
            Sprite ButtonStatus = ButtonLevelStatus[2];
            string statusText = LockText;
            int typeStatus = 0;
            int cost = Towerdata.PriceList[j];
            // Rows up to UnlockLevel are completed, the row right after it is purchasable, and
            // later rows are locked. With UnlockLevel 1, rows 0 and 1 are completed, row 2 can be
            // bought, and row 3 is locked.
            if (indexData != -1)
            {
                //Tower has Unlock
                if(_DataController._UserData.TowerUnlocked[indexData].UnlockLevel >= j)
                {
                    ButtonStatus = ButtonLevelStatus[0];
                    statusText = CompleteText;
                    typeStatus = 1;
                }
                else if(_DataController._UserData.TowerUnlocked[indexData].UnlockLevel < j)
                {
                    if (_DataController._UserData.TowerUnlocked[indexData].UnlockLevel == j-1)
                    {
                        ButtonStatus = ButtonLevelStatus[1];
                        // Price label: 0 shows "Free", a positive price shows the gold sprite, and
                        // a negative price shows its absolute value with the gem sprite.
                        if (cost == 0)
                        {
                            statusText = FreeText;
                        }   
                        else if(cost > 0)
                        {
                            statusText = cost.ToString() + goldText;
                        }
                        else if(cost < 0)
                        {
                            statusText = Mathf.Abs(cost).ToString() + gemText;
                        }
                        typeStatus = 2;
                    }
                    else
                    {
                        ButtonStatus = ButtonLevelStatus[2];
                        statusText = LockText;
                        typeStatus = 0;
                    }
                }
            }
            else
            {
                //Tower not Unlock
                if (j == 0)
                { 
                    ButtonStatus = ButtonLevelStatus[1];
                    if (cost == 0)
                    {
                        statusText = FreeText;
                    }
                    else if (cost > 0)
                    {
                        statusText = cost.ToString() + goldText;
                    }
                    else if (cost < 0)
                    {
                        statusText = Mathf.Abs(cost).ToString() + gemText;
                    }
                    typeStatus = 2;
                }
                else
                {
                    ButtonStatus = ButtonLevelStatus[2];
                    statusText = LockText;
                    typeStatus = 0;
                }
            }
            //2dps
            TDTK.UnitTower unitTower = Towerdata._UnitTower;
            float costBuild = unitTower.GetCostShop(j);
            // Truncates to two decimals: 12.345 becomes 12.34.
            costBuild = (int)(costBuild * 100) / 100f;
            float dps = 0;
            float range = unitTower.GetRange(j);
            // Gun and Gatling rows show maximum damage over cooldown, truncated to two decimals:
            // 30 / 0.4 gives 75. Slow and support rows show their effect as a percent, so 0.25
            // gives 25. Channeling rows show rounded endless damage for level j + 1. Other types
            // get no stats call.
            if(unitTower.type == TDTK._TowerType.Gun || unitTower.type == TDTK._TowerType.GatlingTower)
            {
                dps = unitTower.GetDamageMaxWithLevel(j) / unitTower.GetCooldown(j);
                dps = (int)(dps * 100) / 100f;
                btn.GetComponent<newLevelButtonDetail>().SetData2DPS(dps, range, costBuild, 0);
            }
            else if (Towerdata._UnitTower.type == TDTK._TowerType.SlowTower)
            {
                dps = unitTower.GetSlowEffect(j) * 100;
                btn.GetComponent<newLevelButtonDetail>().SetData2DPS(dps, range, costBuild, 1);
            }
            else if (Towerdata._UnitTower.type == TDTK._TowerType.Support)
            {
                dps = unitTower.GetBuffDamge(j) * 100;
                btn.GetComponent<newLevelButtonDetail>().SetData2DPS(dps, range, costBuild, 2);
            }
            else if (Towerdata._UnitTower.type == TDTK._TowerType.ChannelingTower)
            {
                dps = Mathf.Round(unitTower.GetDmgEndless(j+1));
                btn.GetComponent<newLevelButtonDetail>().SetData2DPS(dps, range, costBuild, 0);
            }
            // SetData runs after SetData2DPS, and it also switches the row back to its first face.
            btn.GetComponent<newLevelButtonDetail>().SetData(Towerdata.NameInGame, Towerdata._UnitTower.prefabID, j, LevelIconSprites[j], ButtonStatus, statusText, cost, typeStatus);

            objectInstaniate.Add(btn);
        }
        // Every tower except prefabID 21 also gets one endless row.
        if(Towerdata._UnitTower.prefabID != 21)
        {
            TDTK.UnitTower unitTower = Towerdata._UnitTower;
            GameObject btn = Instantiate(ButtonEndlessLevelPrefab);
            btn.transform.SetParent(content);
            btn.transform.localPosition = Vector3.zero;
            btn.transform.localScale = Vector3.one;
            Sprite ButtonStatus = ButtonLevelStatus[2];
            Sprite iconEndless = LevelIconSprites[4];
            string statusText = LockText;
            int typeStatus = 0;
            float yOffset = 0;
            switch(unitTower.prefabID)
            {
                case 18: yOffset = -0.3f; break;
                case 1: yOffset = -0.2f; break;
                case 6: yOffset = -0.1f; break;
                case 20: yOffset = 0f; break;
                case 25: yOffset = 0.1f; break;
                default: break;
            }
            //checkStatus 
            int levelEndless = 4;
            int cost = 0;
            if (indexData != -1)
            {
                // Once all four regular levels are owned, the row can be bought and stands for
                // level UnlockLevel + 1, priced for the level after it. UnlockLevel 3 gives
                // levelEndless 4 and a price for 5. Prefabs 18 and 1 use their own MonetizeUtils
                // gold formulas, and the rest scale from PriceList[2].
                if (_DataController._UserData.TowerUnlocked[indexData].UnlockLevel >= 3)
                {
                    typeStatus = 2;
                    ButtonStatus = ButtonLevelStatus[1];
                    levelEndless = (_DataController._UserData.TowerUnlocked[indexData].UnlockLevel+1);
                    //check price endless
                    if (_DataController._UserData.TowerUnlocked[indexData].IDPrefab == 18)
						cost = MonetizeUtils.GetGoldUpgradeTowerEndlessMachineGun(levelEndless + 1);						
                    else if (_DataController._UserData.TowerUnlocked[indexData].IDPrefab == 1)
                        cost = MonetizeUtils.GetGoldUpgradeTowerEndlessCannon(levelEndless + 1);
                    else cost = MonetizeUtils.GetGoldUpgradeTowerEndlessUseLevelThree(Towerdata.PriceList[2], levelEndless + 1);

                    statusText = cost.ToString() + goldText;
                    //diamond
                    if (_DataController._UserData.TowerUnlocked[indexData].IDPrefab == 20)
                    {
                        cost = MonetizeUtils.GetDiamondUpgradeRailGun(levelEndless + 1);
                        statusText = Mathf.Abs(cost).ToString() + gemText;
                    }    
                }
                else
                {
                    typeStatus = 0;
                    ButtonStatus = ButtonLevelStatus[2];
                    statusText = LockText;
                }
            }
            else
            {
                typeStatus = 0;
                ButtonStatus = ButtonLevelStatus[2];
                statusText = LockText;
            }
            btn.GetComponent<newLevelButtonDetail>().SetData(Towerdata.NameInGame, Towerdata._UnitTower.prefabID, levelEndless, iconEndless, ButtonStatus, statusText, cost, typeStatus);
            //2dps endless
            float dps = unitTower.GetDmgEndless(levelEndless + 1) / unitTower.GetCooldown(3);
            if (Towerdata._UnitTower.type == TDTK._TowerType.ChannelingTower)
                dps = unitTower.GetDmgEndless(levelEndless + 1);
            
            dps = (int)(dps * 100) / 100f;
            float range = unitTower.GetRange(3);
            float bCost = unitTower.CostUpgradeEndlessToLevel(levelEndless + 1);
            bCost = (int)(bCost * 100) / 100f;
            btn.GetComponent<newLevelButtonDetail>().SetData2DPS(dps, range, bCost, 0);

            objectInstaniate.Add(btn);
        }
    }
}
