/*
 * Empty pointer-down handler: presses stop at this object and do nothing.
 */
using UnityEngine.EventSystems;

namespace ResumePlease.Interview.Document.Bhv
{
    public class CustomDocumentBhv : GameUIComponentBhv, IPointerDownHandler
    {
        public void OnPointerDown(PointerEventData eventData)
        {
        }
    }
}
