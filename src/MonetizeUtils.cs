/// <summary>
/// Prices of the endless tower levels. The level is the one being bought, 5 for the first endless
/// level. Gold prices are positive, gem prices negative.
/// </summary>
public static class MonetizeUtils
{
    public static int GetGoldUpgradeTowerEndlessMachineGun(int level)
    {
        return 500 * (level - 3);
    }

    public static int GetGoldUpgradeTowerEndlessCannon(int level)
    {
        return 600 * (level - 3);
    }

    public static int GetGoldUpgradeTowerEndlessUseLevelThree(int priceLevelThree, int level)
    {
        return priceLevelThree * (level - 3);
    }

    public static int GetDiamondUpgradeRailGun(int level)
    {
        return -10 * (level - 3);
    }
}
