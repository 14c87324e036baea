/*
 * Runs the menu scene's start-up: the first load triggers the loading fade-out, and later loads
 * skip straight to hiding the loading screen. The two static flags survive scene reloads within a
 * run, so the update dialog appears once and later visits go directly to map selection.
 */
using System.Collections;
using EVROVIA.TD;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuController : MonoBehaviour
{
    public static MenuController instance = null;
    public GameObject LoadingScreen;

    public TransitionalObject transitLoading;

    public Text LoadingText;
    public MapSelectController Maps;

    public UpdatedDialogController UpdatedDialog;
    public OptionScript Options;
    private static bool isLoading = false;
    private static bool isShowUpdate = false;

    protected void Awake()
    {
        instance = this;
    }

    protected void Start()
    {
        // Time scale is global and persists across scene loads, so it is set back to normal speed
        // here.
        Time.timeScale = 1f;
        if (isLoading == false)
        {
            isLoading = true;
            transitLoading.TriggerFadeOut();
        }
        else
        {
            HideLoadingScreen();
        }
    }

    private IEnumerator LoadingRoutine()
    {
        LoadingScreen.SetActive(true);
        var time = 2f;
        var currentTime = time;
        while (currentTime > 0f)
        {
            currentTime -= Time.deltaTime;
            yield return null;
        }

        LoadingScreen.SetActive(false);

        UpdatedDialog.Show();
    }

    public void HideLoadingScreen()
    {
        LoadingScreen.SetActive(false);
        if (isShowUpdate == false)
        {
            isShowUpdate = true;
            UpdatedDialog.Show();
        }
        else
        {
            ShowMaps();
        }
    }

    public void PlayCampaign(string name)
    {
        SceneManager.LoadScene(name);
    }

    public void ShowMaps()
    {
        Maps.Show();
    }

    public void ShowOptions()
    {
        SoundManager.Instance.PlayNormalClick();
        Maps.Hide();
        Options.Show();
    }

    public void PlayClickButtonSound()
    {
        SoundManager.Instance.PlayNormalClick();
    }

    /// <summary>
    /// Wipes all PlayerPrefs, destroys the DataController object and reloads the active scene; the
    /// static flags stay set, so the reload goes straight to map selection.
    /// </summary>
    public void ClearAllData()
    {
        PlayerPrefs.DeleteAll();
        Destroy(DataController.Instance().gameObject);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
