/*
 * Shows one row in a tower's level list and handles buying that level. SetData stores the row's
 * tower, level, cost and status, builds the level label, and styles the status button. SetData2DPS
 * fills the second face with combat stats, and ButtonInfoClick flips between the two faces.
 * ButtonBuyClick pays in gold when cost is zero or more and in gems of its absolute value when it
 * is negative. It then unlocks or raises the tower's level and asks newUpgrade to rebuild the
 * list. typeStatus 0 marks a locked row and 1 a completed one.
 */
using UnityEngine;
using UnityEngine.UI;

using EVROVIA.TD;
public class newLevelButtonDetail : MonoBehaviour
{
    public GameObject Decorate;
    //Detail 1
    public GameObject Detail1;    
    public TMPro.TextMeshProUGUI LevelText;
    public Image icon;    
    public TMPro.TextMeshProUGUI levelnumberText;
    public Image ImageButtonStatus;
    public TMPro.TextMeshProUGUI ButtonStatusText;
    //Detail 2
    public string NameInGame;
    public GameObject Detail2;
    public TMPro.TextMeshProUGUI firstTextIcons;
    public TMPro.TextMeshProUGUI[] infoTexts;
    //hide (auto ctrl)
    public int prefabID = -1;
    public int level = -1;
    public int cost = -1;
    public int typeStatus = -1;
    //type  for tower levels(icon and level
    public void SetData(string nameIngame, int _prefabID, int _level, Sprite _icon, Sprite ButtonStatus, string StatusText, int _cost, int _typeStatus)
    {
        // All values are stored before any display work, because the label, the decoration and
        // ButtonBuyClick read these fields rather than the arguments.
        NameInGame = nameIngame;
        prefabID = _prefabID;
        level = _level;
        cost = _cost;
        typeStatus = _typeStatus;
        //Text
        if (level < 4)
            LevelText.text = "LV" + (level+1).ToString();
        else
            LevelText.text = "ENDLESS";

        if (level > 3)
        {
            levelnumberText.gameObject.SetActive(true);
            levelnumberText.text = (level+1).ToString();
        }
        else
        {
            levelnumberText.gameObject.SetActive(false);
        }
        //Image detail 1
        icon.sprite = _icon;
        // The status font is picked by typeStatus: 0 uses MediumFonts[4], 1 uses MediumFonts[3],
        // and any other value uses MediumFonts[1].
        ImageButtonStatus.sprite = ButtonStatus;
        //Text-Status
        if (typeStatus == 0)
            ButtonStatusText.fontMaterial = newFontManager.instance.MediumFonts[4];
        else if(typeStatus == 1)
            ButtonStatusText.fontMaterial = newFontManager.instance.MediumFonts[3];
        else
            ButtonStatusText.fontMaterial = newFontManager.instance.MediumFonts[1];
        ButtonStatusText.text = StatusText;
        //(lock + complete)
        if (typeStatus == 1)
        {
            // A completed row's status button stops taking clicks. Nothing here turns it back on;
            // newUpgrade destroys and recreates the rows on each reload.
            ImageButtonStatus.GetComponent<Button>().interactable = false;
        }
        // Every SetData call resets the row to its first face.
        ShowDetail1();
    }
    //type for dps, range and cost
    public void SetData2DPS(float DPS, float Range,float Cost, int type = 0)
    {
        // Range and Cost always fill slots 1 and 2. The type only picks the first label and
        // whether its value gets a percent sign: 0 is DPS, 1 is slow and 2 is boost. Any other
        // type leaves slot 0 and the label unchanged.
        infoTexts[1].text = Range.ToString();
        infoTexts[2].text = Cost.ToString();
        switch (type)
        {
            case 0: firstTextIcons.text = "<sprite=2>DPS"; infoTexts[0].text = DPS.ToString(); break;
            case 1: firstTextIcons.text = "<sprite=3>Slow"; infoTexts[0].text = DPS.ToString()+"%"; break;
            case 2: firstTextIcons.text = "<sprite=7>Boost "; infoTexts[0].text = DPS.ToString()+"%"; break;
            default: break;
        }
        

    }
    //---------Detail 1-2
    void ShowDetail1()
    {
        // Decorate is switched only for endless rows (level above 3), so it shows on the first
        // face and hides on the second.
        Detail1.SetActive(true);
        Detail2.SetActive(false);
        if (level > 3)
        {
            Decorate.SetActive(true);
        }
    }
    void ShowDetail2()
    {
        Detail1.SetActive(false);
        Detail2.SetActive(true);
        if (level > 3)
        {
            Decorate.SetActive(false);
        }
    }
    //---------Buy Tower
    public void ButtonBuyClick()
    {
        // The click sound and the tutorial notification happen before any check, so they fire even
        // when the purchase is refused.
        SoundManager.Instance.PlayNormalClick();
        //tutorial
        TutorialManager.OnButtonClick();
        // Locked rows are refused with a warning; any other status goes on to payment.
        if (typeStatus == 0)
        {
            WarningController.instance.ShowWarning("Tower Locked", "Unlock the previous Tower first", false);
        }
        else
        {
            // The sign of cost picks the currency. For example, 120 costs 120 gold, while -50
            // costs 50 gems.
            if (cost >= 0)
            {
                //Gold
                if (DataController.Instance()._UserData.GoldCount >= cost)
                {
                    // Currency is taken and the resource bar refreshed before the level change is
                    // recorded.
                    DataController.Instance()._UserData.GoldCount -= cost;
                    GoldTabController.instance.UpdateResource();
                    // Level 0 is a first purchase, so the tower is added as new. Higher levels
                    // find the tower's entry in TowerUnlocked, add one to its UnlockLevel, and
                    // copy the new value into level.
                    if (level == 0)
                    {
                        DataController.Instance().UnlockNewTower(prefabID);
                        //Fb
                        FbTracking.Instance().LogUnlockTowerEvent(NameInGame, level, DataController.Instance().CurrentMapName, DataController.Instance()._UserData.GoldCount);
                    }
                    else
                    {
                        for (int i = 0; i < DataController.Instance()._UserData.TowerUnlocked.Count; i++)
                        {
                            if (DataController.Instance()._UserData.TowerUnlocked[i].IDPrefab == prefabID)
                            {
                                DataController.Instance()._UserData.TowerUnlocked[i].UnlockLevel += 1;
                                level = DataController.Instance()._UserData.TowerUnlocked[i].UnlockLevel;
                                FbTracking.Instance().LogUnlockTowerEvent(NameInGame, level, DataController.Instance().CurrentMapName, DataController.Instance()._UserData.GoldCount);
                                break;
                            }
                        }
                    }
                    // The achievement gets level + 1. Buying row 2 from UnlockLevel 1 sets level
                    // to 2 and reports 3; a first purchase keeps level 0 and reports 1.
                    AchievementManager.ShopUnlockTurret(prefabID, level + 1);
                    // Passing true rebuilds the detail rows and also refreshes the ready markers
                    // in the upgrade, confirm and map-select screens.
                    newUpgrade.instance.ReloadData(true);
                }
                else
                {
                    //not enough Gold
                    Debug.Log("Not Enough Gold");

                    // The warning shows only the shortfall: a cost of 300 with 120 gold gives 180.
                    int GoldRequire = cost - DataController.Instance()._UserData.GoldCount;
                    WarningController.instance.ShowWarningGold(GoldRequire);
                }
            }
            else
            {
                // Gem branch: it follows the gold branch step for step but compares and deducts
                // against DiamondCount using the absolute cost.
                int gemCost = Mathf.Abs(cost);
                //Gem
                if (DataController.Instance()._UserData.DiamondCount >= gemCost)
                {
                    DataController.Instance()._UserData.DiamondCount -= gemCost;
                    GoldTabController.instance.UpdateResource();
                    if (level == 0)
                    {
                        DataController.Instance().UnlockNewTower(prefabID);
                        //Fb
                        FbTracking.Instance().LogUnlockTowerEvent(NameInGame, level, DataController.Instance().CurrentMapName, DataController.Instance()._UserData.GoldCount);
                    }
                    else
                    {
                        for (int i = 0; i < DataController.Instance()._UserData.TowerUnlocked.Count; i++)
                        {
                            if (DataController.Instance()._UserData.TowerUnlocked[i].IDPrefab == prefabID)
                            {
                                DataController.Instance()._UserData.TowerUnlocked[i].UnlockLevel += 1;
                                level = DataController.Instance()._UserData.TowerUnlocked[i].UnlockLevel;
                                FbTracking.Instance().LogUnlockTowerEvent(NameInGame, level, DataController.Instance().CurrentMapName, DataController.Instance()._UserData.GoldCount);
                                break;
                            }
                        }
                    }
                    AchievementManager.ShopUnlockTurret(prefabID, level + 1);
                    newUpgrade.instance.ReloadData(true);
                }
                else
                {
                    //not enough Diamond
                    Debug.Log("Not Enough Diamond");

                    // Shortfall in gems: a cost of -50 with 20 diamonds gives 30.
                    int DiamondRequire =gemCost- DataController.Instance()._UserData.DiamondCount;
                    WarningController.instance.ShowWarningDiamond(DiamondRequire);
                }
            }
            
        }
    }
    //--------Change.Detail 1-2
    public void ButtonInfoClick()
    {
        // The toggle sound gets the state from before the switch: true when leaving the first
        // face.
        SoundManager.Instance.PlayToggle(Detail1.activeSelf);
        if (Detail1.activeSelf)
        {
            ShowDetail2();
        }
        else
        {
            ShowDetail1();
        }
    }
}
