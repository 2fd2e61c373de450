/*
 * Shows buttonObject while this object is hovered or selected, and hides it on exit or deselect,
 * so mouse and keyboard or controller navigation highlight it the same way. Awake adds four
 * EventTrigger entries; it creates the EventTrigger component if it is missing and appends to any
 * triggers it already has.
 */
using Unity.VisualScripting;
using UnityEngine;
using UnityEngine.EventSystems;

public class StartUIButton : MonoBehaviour
{
    public GameObject buttonObject;
    void Awake()
    {
        EventTrigger eventTrigger = gameObject.GetOrAddComponent<EventTrigger>();

        EventTrigger.Entry entry1 = new EventTrigger.Entry();
        entry1.eventID = EventTriggerType.PointerEnter;
        entry1.callback.AddListener((data) => { OnPointerEnter(); });
        eventTrigger.triggers.Add(entry1);

        EventTrigger.Entry entry2 = new EventTrigger.Entry();
        entry2.eventID = EventTriggerType.PointerExit;
        entry2.callback.AddListener((data) => { OnPointerExit(); });
        eventTrigger.triggers.Add(entry2);

        EventTrigger.Entry entry3 = new EventTrigger.Entry();
        entry3.eventID = EventTriggerType.Select;
        entry3.callback.AddListener((data) => { OnPointerEnter(); });
        eventTrigger.triggers.Add(entry3);

        EventTrigger.Entry entry4 = new EventTrigger.Entry();
        entry4.eventID = EventTriggerType.Deselect;
        entry4.callback.AddListener((data) => { OnPointerExit(); });
        eventTrigger.triggers.Add(entry4);
    }

    private void OnPointerEnter()
    {
        buttonObject.SetActive(true);
    }

    private void OnPointerExit()
    {
        buttonObject.SetActive(false);
    }
}
