/*
 * Adds a pointer-click entry to the object's EventTrigger, creating one if absent, so each click
 * plays the shared button sound.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonSoundRegister : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        var button = GetComponent<RectTransform>();
        // Without a RectTransform only this component is removed; the GameObject stays.
        if (button == null)
        {
            Destroy(this);
            return;
        }
        var eventTrigger = GetComponent<EventTrigger>();
        if (eventTrigger == null)
        {
            eventTrigger = gameObject.AddComponent<EventTrigger>();
        }

        var entry = new EventTrigger.Entry();
        entry.eventID = EventTriggerType.PointerClick;
        entry.callback.AddListener(data => { buttonClicked(); });
        
        eventTrigger.triggers.Add(entry);
    }

    public void buttonClicked()
    {
        ButtonSoundController.i.playSound();
    }
}
