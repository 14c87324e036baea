using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The achievement list, grouped by AchievementTab.
/// </summary>
public class AchievementDataBlock : ScriptableObject
{
    public List<AchievementData> ListAchievements = new List<AchievementData>();
}
