// Stand-in for the TDTK tower-defence toolkit's UnitTower (the toolkit can't be had here): a tower's type and
// one stat per level, as plain data the tower data files hold; the getters read the stats.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace TDTK
{
    public enum _TowerType { Gun, GatlingTower, SlowTower, Support, ChannelingTower }

    /// <summary>
    /// The stats of one tower level.
    /// </summary>
    [Serializable]
    public class UnitStat
    {
        public float damage;
        public float cooldown;
        public float range;
        public float cost;
        public float slow;
        public float buff;
    }

    [Serializable]
    public class UnitTower
    {
        /// <summary>
        /// Growth per endless level past the last stat.
        /// </summary>
        const float EndlessGrowth = 1.2f;
        public int prefabID;
        public _TowerType type;
        public List<UnitStat> stats = new List<UnitStat>();

        // By 0-based level.
        public float GetCostShop(int level) { return stats[level].cost; }
        public float GetRange(int level) { return stats[level].range; }
        public float GetDamageMaxWithLevel(int level) { return stats[level].damage; }
        public float GetCooldown(int level) { return stats[level].cooldown; }
        public float GetSlowEffect(int level) { return stats[level].slow; }
        public float GetBuffDamge(int level) { return stats[level].buff; }

        // By 1-based level; past the last stat the last value grows by EndlessGrowth per level.
        public float GetDmgEndless(int level) { return Endless(level, stats[Mathf.Min(level, stats.Count) - 1].damage); }
        public float CostUpgradeEndlessToLevel(int level) { return Endless(level, stats[Mathf.Min(level, stats.Count) - 1].cost); }

        float Endless(int level, float value)
        {
            return value * Mathf.Pow(EndlessGrowth, Mathf.Max(0, level - stats.Count));
        }
    }
}
