using UnityEngine;

/// <summary>
/// The kinds of achievement; each reports progress through one AchievementManager event.
/// </summary>
public enum AchiType
{
    OpenDailyGift,
    CollectGold,
    UnlockTurret,
    TurretLevel4,
    BuyTurretLevel
}

public enum AchiTier
{
    R1,
    R2,
    R3
}

/// <summary>
/// One tier of an achievement as the rows read it.
/// </summary>
public class AchiInfo
{
    public int cap;
    public int reward;
    public int ranks;
    public int count;
    /// <summary>
    /// Reached (count >= cap) and not yet claimed.
    /// </summary>
    public bool IsUnlock;
    /// <summary>
    /// This tier's reward has been claimed.
    /// </summary>
    public bool IsRewarded;
}

/// <summary>
/// Achievement progress and claimed tiers, kept in PlayerPrefs as "Achi.<type>.count" and
/// "Achi.<type>.claimed" (bit mask of tiers).
/// </summary>
public static class AchievementManager
{
    // Per type, in AchiType order: caps and diamond rewards per tier; one entry means one rank.
    static readonly int[][] Caps = { new[] { 1, 7, 30 }, new[] { 1000, 5000, 20000 }, new[] { 1, 5, 13 }, new[] { 4 }, new[] { 5, 20, 50 } };
    static readonly int[][] Rewards = { new[] { 5, 15, 40 }, new[] { 5, 15, 40 }, new[] { 5, 15, 50 }, new[] { 20 }, new[] { 5, 15, 40 } };

    static int[] counts;
    static int[] claimed;

    /// <summary>
    /// Loads the counts and claimed tiers; the other methods call it on first use.
    /// </summary>
    public static void InitData()
    {
        int n = Caps.Length;
        counts = new int[n];
        claimed = new int[n];
        for (int a = 0; a < n; a++)
        {
            counts[a] = PlayerPrefs.GetInt("Achi." + (AchiType)a + ".count", 0);
            claimed[a] = PlayerPrefs.GetInt("Achi." + (AchiType)a + ".claimed", 0);
        }
    }

    static void Save(AchiType type)
    {
        PlayerPrefs.SetInt("Achi." + type + ".count", counts[(int)type]);
        PlayerPrefs.SetInt("Achi." + type + ".claimed", claimed[(int)type]);
        PlayerPrefs.Save();
    }

    static void Add(AchiType type, int amount)
    {
        if (counts == null) InitData();
        counts[(int)type] += amount;
        Save(type);
    }

    /// <summary>
    /// OpenDailyGift counts the gifts taken.
    /// </summary>
    public static void OpenDailyGift()
    {
        Add(AchiType.OpenDailyGift, 1);
    }

    /// <summary>
    /// CollectGold sums the gold collected.
    /// </summary>
    public static void GoldNewCollect(int amount)
    {
        Add(AchiType.CollectGold, amount);
    }

    /// <summary>
    /// level is the tower's level after the purchase, 1 when just unlocked. UnlockTurret counts
    /// unlocks, TurretLevel4 keeps the highest level any tower reached, BuyTurretLevel counts purchases.
    /// </summary>
    public static void ShopUnlockTurret(int prefabID, int level)
    {
        Add(AchiType.BuyTurretLevel, 1);
        if (level == 1) Add(AchiType.UnlockTurret, 1);
        Add(AchiType.TurretLevel4, Mathf.Max(0, level - counts[(int)AchiType.TurretLevel4]));
    }

    /// <summary>
    /// The first tier; for one-rank types the only one.
    /// </summary>
    public static AchiInfo GetAchiInfo(AchiType type)
    {
        return GetAchiInfo(type, AchiTier.R1);
    }

    public static AchiInfo GetAchiInfo(AchiType type, AchiTier tier)
    {
        if (counts == null) InitData();
        int t = (int)type;
        AchiInfo info = new AchiInfo();
        info.ranks = Caps[t].Length;
        info.cap = Caps[t][(int)tier];
        info.reward = Rewards[t][(int)tier];
        info.count = counts[t];
        info.IsRewarded = (claimed[t] & (1 << (int)tier)) != 0;
        info.IsUnlock = info.count >= info.cap && !info.IsRewarded;
        return info;
    }

    public static void ClaimReward(AchiType type, AchiTier tier)
    {
        if (counts == null) InitData();
        claimed[(int)type] |= 1 << (int)tier;
        Save(type);
    }
}
