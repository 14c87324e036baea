// Stand-in for the UI scroll-snap widget (the package can't be had here): drags move its content sideways; release snaps it to the nearest page, one page per child of the content.
using UnityEngine;
using UnityEngine.EventSystems;

public class ScrollSnap : MonoBehaviour
{
    public RectTransform content;
    public float pageWidth;

    public int CurrentPage { get; private set; }

    public void OnDrag(PointerEventData data)
    {
        content.localPosition += new Vector3(data.delta.x, 0, 0);
    }

    public void OnEndDrag(PointerEventData data)
    {
        CurrentPage = Mathf.Clamp(Mathf.RoundToInt(-content.localPosition.x / pageWidth), 0, content.childCount - 1);
        content.localPosition = new Vector3(-CurrentPage * pageWidth, content.localPosition.y, content.localPosition.z);
    }
}
