using System;

/// <summary>
/// One achievement row's text and grouping; "<x>" in Content is replaced by the tier's cap.
/// </summary>
[Serializable]
public class AchievementData
{
    public string Name;
    public string Content;
    public AchiType AchievementType;
    public int AchievementTab;
}
