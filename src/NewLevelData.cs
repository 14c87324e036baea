/*
 * Configures one map icon and handles its click. Init, called from MapSelectController, sets the
 * index, lock, coming-soon state, visibility and stars. OnClick then either shows a warning or
 * passes the stored type mode and index back through MapSelectController.ClickMap.
 */
using TMPro;
using UnityEngine;

public class NewLevelData : MonoBehaviour
{
    public int indexMap = -1;
    public int _typeMode;
    bool isLock = false;
    public bool isComingSoon = false;
    public TextMeshProUGUI LevelText;
    public GameObject LockObject;
    public GameObject[] EmptyStars;
    public GameObject[] Stars;
    
    public void OnClick()
    {
        // Coming soon is checked before lock, because the next map is both. Its warning depends on
        // the same 40-star sum over the first 7 main and 3 bonus maps that MapSelectController
        // uses.
        if (isComingSoon)
        {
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
            if (total < 40)
            {
                WarningController.instance.ShowWarning("Notice", "You must pass all maps in hard mode first", false);
            }
            else
            {
                WarningController.instance.ShowWarning("Coming Soon", "Coming Soon", true);
            }
            return;
        }
        if (isLock)
        {
            WarningController.instance.ShowWarning("Lock", "This map is Locked.", false);
            return;
        }
        MapSelectController.instance.ClickMap(_typeMode, indexMap);
    }
    /// <summary>
    /// levelText is the zero-based index and is shown one-based, so index 2 reads "3". A locked
    /// icon stays visible only when it is coming soon.
    /// </summary>
    public void Init(int typeMode, int levelText, bool _isLock, int starNum, bool _isComingSoon = false)
    {
        _typeMode = typeMode;
        indexMap = levelText;
        LevelText.text = (levelText + 1).ToString();
        isComingSoon = _isComingSoon;
        isLock = _isLock;
        if (_isLock)
        {
            LockObject.SetActive(true);
            if (isComingSoon)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            LockObject.SetActive(false);
        }
        // With stars, all empty frames show and the first starNum filled stars are turned on over
        // them; starNum must not exceed Stars.Length. With zero stars, the empty frames hide and
        // the filled stars are left as they were.
        if (starNum > 0)
        {
            for (int i = 0; i < EmptyStars.Length; i++)
            {
                EmptyStars[i].SetActive(true);
            }
            for (int i = 0; i < Stars.Length; i++)
            {
                Stars[i].SetActive(false);
            }
            for (int i = 0; i < starNum; i++)
            {
                Stars[i].SetActive(true);
            }
        }
        else
        {
            for (int i = 0; i < EmptyStars.Length; i++)
            {
                EmptyStars[i].SetActive(false);
            }
        }
    }
}
