/*
 * Locks a drag to one axis from its first delta: zero x gives vertical only, zero y horizontal
 * only; both zero ends horizontal, neither keeps the earlier flags.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIScrollRect : ScrollRect
{
    public override void OnBeginDrag(UnityEngine.EventSystems.PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        var delta = eventData.delta;
        if (delta.x == 0)
        {
            horizontal = false;
            vertical = true;
        }
        if (delta.y == 0)
        {
            horizontal = true;
            vertical = false;
        }
    }

}
