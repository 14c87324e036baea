/*
 * Drives one tower entry in an upgrade list. Init fills its labels from the assigned TowerData,
 * and SetLock stores the lock flag and swaps the button look. ButtonClick reads that flag to
 * either show a lock warning or open the tower's detail view. isLock starts false, so an entry
 * never given a lock state opens the detail view when clicked.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class NewUpgradeData : MonoBehaviour
{
    public TowerMapData TowerData;
    public GameObject ReadyObject;
    public TextMeshProUGUI InfoText;
    public TextMeshProUGUI LevelDetailText;
    private bool isLock = false;
    public Sprite[] Sprites;
    public Button ButtonView;
    public TextMeshProUGUI ButtonText;
    /// <summary>
    /// A currentLevel of -1 shows the tower's menu label; any other value is shown one-based, so 0
    /// becomes "Level 1".
    /// </summary>
    public void Init(bool isReady, int currentLevel)
    {
        if(isReady)
        {
            ReadyObject.SetActive(true);
        }
        else
        {
            ReadyObject.SetActive(false);
        }

        if(currentLevel == -1)
        {
            InfoText.text = TowerData.MenuLabel;
        }
        else
        {
            InfoText.text = "Level " + (currentLevel + 1);
        }

        LevelDetailText.text = TowerData.NameInGame;
    }

    public void SetLock(bool _isLock)
    {
        isLock = _isLock;
        // Sprites needs at least two entries: index 0 for the unlocked look and index 1 for the
        // locked look.
        if (!isLock)
        {
            ButtonView.image.sprite = Sprites[0];
            ButtonText.text = "View";
        }
        else
        {
            ButtonView.image.sprite = Sprites[1];
            ButtonText.text = "Locked";
        }
    }

    public void ButtonClick()
    {
        EVROVIA.TD.SoundManager.Instance.PlayNormalClick();
        if (isLock)
        {
            //ShowWarning
            if (TowerData._UnitTower.prefabID == 23 || TowerData._UnitTower.prefabID == 22 
                || TowerData._UnitTower.prefabID == 0)
            {
                WarningController.instance.ShowWarning("Locked", "Unlock at campaign 2.");
            }
            else if(TowerData._UnitTower.prefabID == 6)
            {
                WarningController.instance.ShowWarning("Locked", "Unlock at mission 2.");
            }
            else if (TowerData._UnitTower.prefabID == 25)
            {
                WarningController.instance.ShowWarning("Locked", "Unlock at mission 5.");
            }
            else
            {
                WarningController.instance.ShowWarning("Locked", "This tower is temporarily locked.");
            }
        }
        else
        {
            //View tower
            newUpgrade.instance.GotoScrollDetail(TowerData);
        }
    }
}
