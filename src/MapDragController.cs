/*
 * Records whether the latest mouse press or touch landed over a UI element, and forwards a
 * background drag to MapSelectController only when it did not.
 */
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Advertisements;

public class MapDragController : MonoBehaviour
{
	public static MapDragController instance; 
	
	public bool isClickUI = false;
	
	protected void Awake()
	{
		instance = this; 
	}

	void Start () {
		
	}

	public void StartDrag()
	{
		if (!isClickUI)
		{
			MapSelectController.instance.BackGroundClick();
		}
	
	}

	void Update ()
	{
		
		if (Input.GetMouseButtonDown(0))
		{
			if (EventSystem.current.IsPointerOverGameObject())
				isClickUI = true;
			else if (isClickUI)
				isClickUI = false;
		}

		// Touches are checked every frame, so with several fingers the last touch in Input.touches
		// decides the flag.
		foreach (Touch touch in Input.touches)
		{
			int id = touch.fingerId;
			if (EventSystem.current.IsPointerOverGameObject(id))
				isClickUI = true;
			else if (isClickUI)
				isClickUI = false;
		}
		
   
	}
}
