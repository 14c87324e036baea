using System;
using System.Collections.Generic;
using AlienDemons.Data;

/// <summary>
/// The player's saved game; a new UserData is a new game.
/// </summary>
[Serializable]
public class UserData
{
    public int GoldCount;
    public int DiamondCount;
    public bool isUnlockEndless;
    public bool isUnlockHard;
    public bool isShowWhatsNew;
    public bool isDoubleGold;
    /// <summary>
    /// Start time of the running gift timer; empty when the gift is ready.
    /// </summary>
    public string TimeStartGift = string.Empty;
    public List<TowerUnlockData> TowerUnlocked = new List<TowerUnlockData>();
    /// <summary>
    /// Prefab ids the laboratory sells; the others show their lock hint.
    /// </summary>
    public List<int> TowerCanBuy = new List<int> { 18, 1, 20, 21, 2, 3, 4, 5 };
    /// <summary>
    /// Campaign maps reached, in order, with their stars; a new game has reached the first.
    /// </summary>
    public List<MapData> ListMapDataUnlocked = new List<MapData> { new MapData() };
    public List<MapData> ListMapBonusUnlocked = new List<MapData>();
}

/// <summary>
/// A bought tower and its level (0 = first level).
/// </summary>
[Serializable]
public class TowerUnlockData
{
    public int IDPrefab;
    public int UnlockLevel;
}
