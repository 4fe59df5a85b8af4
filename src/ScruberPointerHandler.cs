/*
 * Implements four pointer interfaces with empty bodies, so pointer events here are accepted but
 * change nothing, and videoScruberSCRRef is never read.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ScruberPointerHandler : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler
{

	public VideoScruberHandler videoScruberSCRRef;


	void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
	{
	}

	void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
	{
       
    }

	void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
	{
        
    }
	public void OnPointerDown(PointerEventData eventData)
	{
        
    }
}
