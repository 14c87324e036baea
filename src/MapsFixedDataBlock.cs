using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fixed map data: campaign and bonus maps in order, and the what's-new tips.
/// </summary>
public class MapsFixedDataBlock : ScriptableObject
{
    [Serializable]
    public class MapFixedData
    {
        public string Name;
        public Texture MapPreview;
    }

    public List<MapFixedData> MapsData;
    public List<MapFixedData> MapsBonusData;
    public List<string> WhatsNewTip;
}
