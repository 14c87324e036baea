using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The map info's model, turned about its vertical axis by drags passed on from DragModel.
/// </summary>
public class newMapInfo : MonoBehaviour
{
    public static newMapInfo instance;
    public Transform Model;

    protected void Awake()
    {
        instance = this;
    }

    public void OnDrag(PointerEventData data)
    {
        var angles = Model.localEulerAngles;
        angles.y += data.delta.x;
        Model.localEulerAngles = angles;
    }
}
