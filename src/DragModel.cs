/*
 * Passes each drag event this object receives on to newMapInfo.instance.OnDrag.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DragModel : MonoBehaviour, IDragHandler
{
	public void OnDrag(PointerEventData data)
	{
		newMapInfo.instance.OnDrag(data);
	}
}
