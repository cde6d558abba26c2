/*
 * Keeps a UI rectangle inside another. CalculateOffset compares the world corners of both
 * rectangles on each axis. AdaptPos zeroes the ignored axes and shifts the rectangle by what
 * remains. The component does this once in Start against its parent field, and Reflash repeats it
 * on demand.
 */
using UnityEngine;

/// <summary>
/// 把自身的矩形移回父矩形之内
/// </summary>
public class AdaptSelfWithParent : MonoBehaviour
{
    public RectTransform parent;
    public bool ignoreX;
    public bool ignoreY;

    void Start()
    {
        Reflash();
    }

    public void Reflash()
    {
        AdaptPos((RectTransform)transform, parent, ignoreX, ignoreY);
    }

    public static void AdaptPos(RectTransform self, RectTransform parent, bool ignoreX = false, bool ignoreY = false)
    {
        Vector3 offset = CalculateOffset(self, parent);
        if (ignoreX)
        {
            offset.x = 0;
        }
        if (ignoreY)
        {
            offset.y = 0;
        }
        self.position += offset;
    }

    // 世界坐标下把 self 移进 parent 所需的偏移, 已在内的轴为0
    public static Vector3 CalculateOffset(RectTransform self, RectTransform parent)
    {
        Vector3[] selfCorners = new Vector3[4];
        Vector3[] parentCorners = new Vector3[4];
        self.GetWorldCorners(selfCorners);
        parent.GetWorldCorners(parentCorners);
        Vector3 offset = Vector3.zero;
        // GetWorldCorners puts bottom-left at index 0 and top-right at index 2, so these are each
        // rectangle's min and max on the axis.
        offset.x = Offset(selfCorners[0].x, selfCorners[2].x, parentCorners[0].x, parentCorners[2].x);
        offset.y = Offset(selfCorners[0].y, selfCorners[2].y, parentCorners[0].y, parentCorners[2].y);
        return offset;
    }

    static float Offset(float min, float max, float parentMin, float parentMax)
    {
        // The low edge is checked first, so a rectangle wider than its parent gets aligned to the
        // parent's min side. For example, self 0..50 inside parent 10..40 returns +10.
        if (min < parentMin)
        {
            return parentMin - min;
        }
        if (max > parentMax)
        {
            return parentMax - max;
        }
        return 0;
    }
}
