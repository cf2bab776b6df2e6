/*
 * Routes pointer clicks on this UI object to one of two inspector-assigned UnityEvents by button:
 * left goes to onLeftClick, right to onRightClick, and any other button does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class MouseClickController : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private UnityEvent onLeftClick;
    
    [SerializeField]
    private UnityEvent onRightClick;

    public void OnPointerClick(PointerEventData eventData)
    {
        if(eventData.button == PointerEventData.InputButton.Left)
        {
            onLeftClick.Invoke();
        } else if(eventData.button == PointerEventData.InputButton.Right)
        {
            onRightClick.Invoke();
        }
    }
}
