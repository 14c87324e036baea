using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One tower of the upgrade laboratory: labels, attribute, a price per level and the toolkit unit.
/// </summary>
public class TowerMapData : ScriptableObject
{
    public string MenuLabel;
    public string NameInGame;
    public string TextInfo;
    public CreepMapDataBlock.AttributeType Type;
    /// <summary>
    /// One price per level: above 0 gold, 0 free, below 0 gems.
    /// </summary>
    public List<int> PriceList = new List<int>();
    public Texture IconShop;
    public TDTK.UnitTower _UnitTower;
}
