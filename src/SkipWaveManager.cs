using UnityEngine;

/// <summary>
/// Skip-wave panel, shown with the confirm screen.
/// </summary>
public class SkipWaveManager : MonoBehaviour
{
    public static SkipWaveManager instance;
    public GameObject SkipWavePanel;

    protected void Awake()
    {
        instance = this;
    }

    public void ShowSkipWave()
    {
        SkipWavePanel.SetActive(true);
    }

    public void HideSkipWave()
    {
        SkipWavePanel.SetActive(false);
    }
}
