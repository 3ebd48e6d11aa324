/*
 * Tracks which UI object the pointer last entered in currentHover, and clears it one frame after
 * the pointer exits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GetUIRay : MonoBehaviour
	,IPointerEnterHandler,IPointerExitHandler
{
	public GameObject currentHover;
	public Text DebugTxt;

	public bool Dmode = false;
	// IPointer 핸들러는 마우스가 object 위에 있을경우 발생.
	public void OnPointerEnter(PointerEventData eventData)
	{

		if (eventData.pointerCurrentRaycast.gameObject != null)
		{
			currentHover = eventData.pointerCurrentRaycast.gameObject;
		}

	}

	public void OnPointerExit(PointerEventData eventData)
	{
		StartCoroutine(CurrentOff());
	}

	IEnumerator CurrentOff()
	{
        // Waiting one frame keeps currentHover readable for the rest of the frame in which the
        // exit happened.
        yield return 0;
		currentHover = null;
	}




}
