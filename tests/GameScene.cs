using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Starts the menu as the program does, on a saved game the test makes, and drives it with the host's
/// own commands.</summary>
static class GameScene
{
    /// <summary>Wipes the saved data, saves <paramref name="userData"/> (UserData as JSON, fields left out keep the
    /// new-game values) and loads the menu scene fresh, then runs its first frames.</summary>
    public static void Start(string userData = null, float seconds = 2f)
    {
        PlayerPrefs.DeleteAll();
        Engine.Exceptions.Clear();
        if (userData != null) PlayerPrefs.SetString(DataController.PPKeyUserData, userData);
        Restart(seconds);
    }

    /// <summary>Starts again on what is saved, as a new run of the program would.</summary>
    public static void Restart(float seconds = 2f)
    {
        Object.Destroy(DataController.Instance().gameObject);
        MenuScene.Register();
        SceneManager.LoadScene(MenuScene.Name);
        Engine.Run(seconds);
    }

    /// <summary>A typed command, as the host takes it; returns the screen that follows.</summary>
    public static string Run(string command) => Program.Run(command);

    public static GameObject Find(string name, int k = 1) => MenuScene.Find(name, k);
    public static bool Shown(string name) => Find(name) != null;
    public static T Get<T>(string name) => Find(name).GetComponent<T>();
    public static string Text(string name, int k = 1) => Find(name, k).GetComponent<TMP_Text>().text;
    public static UserData User => DataController.Instance()._UserData;
}
