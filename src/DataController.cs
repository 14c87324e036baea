using System.Collections.Generic;
using AlienDemons.Data;
using UnityEngine;

/// <summary>
/// The player's data for the whole run: loaded from PlayerPrefs on first use (or a new game),
/// saved when the app pauses or quits.
/// </summary>
public class DataController : MonoBehaviour
{
    public enum MenuScene { none, mapSelect, confirm, shop, upgrade, achievement }

    /// <summary>
    /// PlayerPrefs key of the saved game (UserData as JSON).
    /// </summary>
    public const string PPKeyUserData = "UserData";
    private static DataController instance;

    public UserData _UserData;
    public MapsFixedDataBlock MapsFixedDataBlock;
    public MenuScene CurrentMenuScene;
    public string CurrentMapName;

    public List<MapData> _ListMapDataUnlocked { get { return _UserData.ListMapDataUnlocked; } }
    public List<MapData> _ListMapBonusUnlocked { get { return _UserData.ListMapBonusUnlocked; } }

    /// <summary>
    /// The live instance; after it is destroyed the next call makes a new one from the saved data.
    /// </summary>
    public static DataController Instance()
    {
        if (instance == null)
        {
            instance = new GameObject("DataController").AddComponent<DataController>();
            DontDestroyOnLoad(instance.gameObject);
            instance.Load();
        }
        return instance;
    }

    void Load()
    {
        MapsFixedDataBlock = Resources.Load<MapsFixedDataBlock>("MapsFixedDataBlock");
        string json = PlayerPrefs.GetString(PPKeyUserData, string.Empty);
        _UserData = json == string.Empty ? new UserData() : JsonUtility.FromJson<UserData>(json);
    }

    void Save()
    {
        PlayerPrefs.SetString(PPKeyUserData, JsonUtility.ToJson(_UserData));
        PlayerPrefs.Save();
    }

    public void UnlockNewTower(int prefabID)
    {
        _UserData.TowerUnlocked.Add(new TowerUnlockData { IDPrefab = prefabID, UnlockLevel = 0 });
    }

    /// <summary>
    /// Reaches every campaign and bonus map and unlocks hard and endless.
    /// </summary>
    public void UnlockAllContent()
    {
        for (int i = _ListMapDataUnlocked.Count; i < MapsFixedDataBlock.MapsData.Count; i++)
        {
            _ListMapDataUnlocked.Add(new MapData());
        }
        for (int i = _ListMapBonusUnlocked.Count; i < MapsFixedDataBlock.MapsBonusData.Count; i++)
        {
            _ListMapBonusUnlocked.Add(new MapData());
        }
        _UserData.isUnlockHard = true;
        _UserData.isUnlockEndless = true;
    }

    void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            Save();
        }
    }

    void OnApplicationQuit()
    {
        Save();
    }
}
