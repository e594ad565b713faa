using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// On-screen movement stick. The direction is the touch offset from the stick's centre divided by
/// radius, so it reaches length 1 at the rim and is clamped there.
/// </summary>
public class LeftJoystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public bool touched;

    // Screen pixels from the centre to the rim.
    public float radius = 100f;

    private Vector3 inputDirection;

    /// <summary>
    /// Unless the options pin the stick, its centre jumps to where the touch begins.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!GlobalControl.control.joystickStaysInFixedPosition)
        {
            transform.position = new Vector3(eventData.position.x, eventData.position.y, transform.position.z);
        }

        touched = true;
        OnDrag(eventData);
    }

    public void OnDrag(PointerEventData eventData)
    {
        Vector2 offset = eventData.position - (Vector2)transform.position;
        inputDirection = Vector2.ClampMagnitude(offset / radius, 1f);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        touched = false;
        inputDirection = Vector3.zero;
    }

    /// <summary>
    /// x and y run from -1 to 1; zero while the stick is not held.
    /// </summary>
    public Vector3 GetInputDirection()
    {
        return inputDirection;
    }
}
