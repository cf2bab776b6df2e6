/*
 * Forwards pointer enter and exit to inspector events, fires the exit event on disable so hover
 * state is cleared, and on a double click fires exit and scales the nearest ScalableDeskObject on
 * this object or its parents.
 */
using DeskObjects;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class ResourceTextEventHandler : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{

     [SerializeField] private UnityEvent onPointerEntered;
     [SerializeField] private UnityEvent onPointerExit;
     public void OnPointerEnter(PointerEventData eventData)
     {
          onPointerEntered.Invoke();
     }
     public void OnPointerExit(PointerEventData eventData)
     {
          onPointerExit.Invoke();
     }
     private void OnDisable()
     {
          onPointerExit.Invoke();
     }
     public void OnPointerClick(PointerEventData eventData)
     {
          if(eventData.clickCount == 2) {
               onPointerExit.Invoke();
               GetComponentInParent<ScalableDeskObject>().Scale();
          }
     }
}
