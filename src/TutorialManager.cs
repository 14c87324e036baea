using UnityEngine;

/// <summary>
/// Tutorial pointer: over the raid-boss button once endless is due, over the first tower the first
/// time the laboratory opens; any tutorial button click hides it. Progress is kept in PlayerPrefs.
/// </summary>
public class TutorialManager : MonoBehaviour
{
    public static TutorialManager instance;
    public GameObject Pointer;
    public Transform RaidBossButton;
    public Transform FirstTower;
    public const string PPKeyTutEndlessDue = "Tutorial.EndlessDue";
    public const string PPKeyTutLaboratoryDone = "Tutorial.LaboratoryDone";

    protected void Awake()
    {
        instance = this;
        Pointer.SetActive(false);
    }

    public static void SetUnlockTutMapEndless()
    {
        PlayerPrefs.SetInt(PPKeyTutEndlessDue, 1);
    }

    public static void OnViewMapSelect()
    {
        if (PlayerPrefs.GetInt(PPKeyTutEndlessDue, 0) == 1)
        {
            instance.ShowEndlessPointer();
        }
    }

    public static void OnButtonClick()
    {
        instance.Pointer.SetActive(false);
    }

    public void ShowUnlockEndlessAlert(bool showPointerNow)
    {
        WarningController.instance.ShowWarning("Endless Mode", "Endless mode is unlocked! Play it from the Raid Boss button.");
        if (showPointerNow)
        {
            ShowEndlessPointer();
        }
    }

    public void OnClickIconModeEndless()
    {
        WarningController.instance.ShowWarning("LOCKED", "Collect 4 stars on any map to unlock Endless mode.");
    }

    public void OnViewLaboratory()
    {
        if (PlayerPrefs.GetInt(PPKeyTutLaboratoryDone, 0) == 0)
        {
            PlayerPrefs.SetInt(PPKeyTutLaboratoryDone, 1);
            ShowPointer(FirstTower);
        }
    }

    /// <summary>
    /// Shown once: the endless tutorial is no longer due.
    /// </summary>
    void ShowEndlessPointer()
    {
        PlayerPrefs.SetInt(PPKeyTutEndlessDue, 0);
        ShowPointer(RaidBossButton);
    }

    void ShowPointer(Transform target)
    {
        Pointer.transform.position = target.position;
        Pointer.SetActive(true);
    }
}
