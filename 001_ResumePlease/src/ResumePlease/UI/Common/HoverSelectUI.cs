/*
 * Selects this object in the current EventSystem when the pointer enters it, through a
 * PointerEnter entry added to an EventTrigger that is found or added on the same object.
 */
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.EventSystems;

namespace ResumePlease.UI.Common
{
  public class HoverSelectUI : MonoBehaviour
  {
    void Awake()
    {
      var eventTrigger = gameObject.GetOrAddComponent<EventTrigger>();
      var entry = new EventTrigger.Entry { eventID = EventTriggerType.PointerEnter };
      entry.callback.AddListener((data) =>
      {
        EventSystem.current.SetSelectedGameObject(gameObject);
      });
      eventTrigger.triggers.Add(entry);
    }
  }
}
