/*
 * Turns drag positions into a unit direction from the stick's own position and clears it on
 * pointer up; a drag at the centre gives zero.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IDragHandler, IPointerUpHandler {
   public bool isDragged;
   public Vector2 direction;

   public void OnDrag(PointerEventData eventData) {
      isDragged = true;
      direction = (eventData.position - (Vector2)transform.position).normalized;
   }

   public void OnPointerUp(PointerEventData eventData) {
      isDragged = false;
      direction = Vector2.zero;
   }
}
