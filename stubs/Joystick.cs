// Stand-in for the Joystick Pack (Joystick, VariableJoystick) as the project's joysticks call it.
// There is no canvas: "screen" points are the world coordinates of the UI.
using UnityEngine;
using UnityEngine.EventSystems;

public class Joystick : MonoBehaviour, IPointerDownHandler, IDragHandler, IPointerUpHandler
{
    public RectTransform background;
    Vector2 input = Vector2.zero;

    public float Horizontal => input.x;
    public float Vertical => input.y;

    protected virtual void Start() { }

    /// <summary>A press starts a drag.</summary>
    public virtual void OnPointerDown(PointerEventData eventData) => OnDrag(eventData);

    /// <summary>The offset from the background's position over its radius (sizeDelta / 2).</summary>
    public void OnDrag(PointerEventData eventData)
    {
        Vector2 radius = background.sizeDelta / 2;
        Vector2 offset = eventData.position - (Vector2)background.position;
        input = new Vector2(offset.x / radius.x, offset.y / radius.y);
        HandleInput(input.magnitude, input.normalized, radius, null);
    }

    /// <summary>Keeps the input within length 1.</summary>
    protected virtual void HandleInput(float magnitude, Vector2 normalised, Vector2 radius, Camera cam)
    {
        if (magnitude > 1) input = normalised;
    }

    public virtual void OnPointerUp(PointerEventData eventData) => input = Vector2.zero;

    /// <summary>The point relative to the joystick, where its background (a child) is placed.</summary>
    protected Vector2 ScreenPointToAnchoredPosition(Vector2 screenPosition) => screenPosition - (Vector2)transform.position;
}

public class VariableJoystick : Joystick { }
