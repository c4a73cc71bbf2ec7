using UnityEngine;

/// <summary>
/// MyGraphicRaycaster drops a hit on an object whose ICanDrag says no for that point.
/// </summary>
public interface ICanDrag
{
    bool CanDrag(Vector2 screenPosition, Camera eventCamera);
}
