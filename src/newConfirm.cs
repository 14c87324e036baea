using TMPro;
using UnityEngine;

/// <summary>
/// Confirm screen before a battle: the chosen map, its difficulty, and the laboratory's upgrade sign.
/// </summary>
public class newConfirm : MonoBehaviour
{
    public static newConfirm instance;
    public GameObject ConfirmPanel;
    public TextMeshProUGUI MapNameText;
    public TextMeshProUGUI ModeText;
    public GameObject SignUpgrade;
    int index;
    int typeMode;
    int hardMode;

    protected void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// typeMode 0 is campaign, 1 bonus, 2 endless; hardMode 1 is hard. Index -1 shows the last
    /// choice again.
    /// </summary>
    public void Show(int _index, int _typeMode, int _hardMode)
    {
        if (_index != -1)
        {
            index = _index;
            typeMode = _typeMode;
            hardMode = _hardMode;
        }
        DataController dc = DataController.Instance();
        dc.CurrentMenuScene = DataController.MenuScene.confirm;
        if (typeMode == 0)
        {
            dc.CurrentMapName = dc.MapsFixedDataBlock.MapsData[index].Name;
        }
        else if (typeMode == 1)
        {
            dc.CurrentMapName = dc.MapsFixedDataBlock.MapsBonusData[index].Name;
        }
        else
        {
            dc.CurrentMapName = "Endless";
        }
        MapNameText.text = dc.CurrentMapName;
        ModeText.text = hardMode == 1 ? "Hard" : "Normal";
        ConfirmPanel.transform.localPosition = Vector3.zero;
        ConfirmPanel.SetActive(true);
        SkipWaveManager.instance.ShowSkipWave();
        InitReadyObject();
    }

    public void Hide()
    {
        ConfirmPanel.SetActive(false);
    }

    public void InitReadyObject()
    {
        SignUpgrade.SetActive(newUpgrade.instance.IsAvailableUpgrade());
    }
}
