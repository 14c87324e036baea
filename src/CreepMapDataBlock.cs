using UnityEngine;

/// <summary>
/// A creep's data for the menu: the model shown in the what's-new panel.
/// </summary>
public class CreepMapDataBlock : ScriptableObject
{
    public enum AttributeType { Radiant, Magnetic, Photon }

    public GameObject CreepMapRendererPrefab;
}
