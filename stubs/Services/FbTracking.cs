// Stand-in for the analytics service's event tracker (the service can't be had here): records each event
// in a list and logs it.
using System.Collections.Generic;
using UnityEngine;

public class FbTracking
{
    /// <summary>
    /// One logged tower unlock.
    /// </summary>
    public class UnlockTowerEvent
    {
        public string towerName;
        public int level;
        public string mapName;
        public int gold;
    }

    static FbTracking instance;
    public List<UnlockTowerEvent> UnlockTowerEvents = new List<UnlockTowerEvent>();

    public static FbTracking Instance()
    {
        if (instance == null)
        {
            instance = new FbTracking();
        }
        return instance;
    }

    public void LogUnlockTowerEvent(string towerName, int level, string mapName, int gold)
    {
        UnlockTowerEvents.Add(new UnlockTowerEvent { towerName = towerName, level = level, mapName = mapName, gold = gold });
        Debug.Log("FbTracking unlock_tower: " + towerName + " level " + level + " map " + mapName + " gold " + gold);
    }
}
