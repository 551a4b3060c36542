/*
 * Turns a press on a UI element into a value from 0 to 1. Pointer down and up set a flag, and
 * Update ramps input up or down while that flag holds.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class RCCUIController : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    public float input;
    bool pressing;
    public float sensitivity = 3f;

    public void OnPointerDown(PointerEventData eventData)
    {
        pressing = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        pressing = false;
    }

    void Update()
    {
        // At sensitivity 3, going from 0 to 1 takes about a third of a second.
        if (pressing)
            input += Time.deltaTime * sensitivity;
        else
            input -= Time.deltaTime * sensitivity;

        if (input < 0)
            input = 0;

        if (input > 1)
            input = 1;
    }
}
