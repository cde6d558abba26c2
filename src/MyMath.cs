/*
 * 2D geometry helpers: a segment intersection test from signed triangle areas, with overloads for
 * Segment values or without the point, a full-turn angle between directions, and a point on a
 * circle.
 */
using UnityEngine;

/// <summary>
/// 数学计算
/// </summary>
public class MyMath
{
    /// <summary>
    /// 线段相交测试
    /// </summary>
    /// <param name="a">线段a起点</param>
    /// <param name="b">线段a终点</param>
    /// <param name="c">线段b起点</param>
    /// <param name="d">线段b终点</param>
    /// <param name="point">交点</param>
    /// <returns>两条线段是否相交</returns>
    public static bool SegmentIntersectionTest(Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 point)
    {
        point = Vector2.zero;

        // 三角形abc、abd的面积
        float abcArea = (a.x - c.x) * (b.y - c.y) - (a.y - c.y) * (b.x - c.x);
        // Areas abc and abd have opposite signs exactly when c and d lie on opposite sides of line
        // ab; same sign means no crossing, and both zero (collinear) is reported as no
        // intersection, while a single zero (touching) passes.
        float abdArea = (a.x - d.x) * (b.y - d.y) - (a.y - d.y) * (b.x - d.x);
        if (abcArea * abdArea > 0 || (abcArea == 0 && abdArea == 0))
        {
            return false;
        }

        // 三角形cda、cdb的面积
        float cdaArea = (c.x - a.x) * (d.y - a.y) - (c.y - a.y) * (d.x - a.x);
        float cdbArea = cdaArea + abcArea - abdArea; // S△cdb = S△cda + S△abc - S△abd
        if (cdaArea * cdbArea > 0 || (cdaArea == 0 && cdbArea == 0))
        {
            return false;
        }

        // 线段相交, 获取交点, 根据三角形相似得到
        float t = cdaArea / (abdArea - abcArea);
        // With a=(0,0), b=(2,0), c=(1,-1), d=(1,1): abc=-2, abd=2, cda=2, cdb=-2, so t=2/(2+2)=0.5
        // and the point is (1,0).
        float x = a.x + t * (b.x - a.x);
        float y = a.y + t * (b.y - a.y);
        point.x = x;
        point.y = y;

        return true;
    }

    /// <summary>
    /// 线段相交测试
    /// </summary>
    public static bool SegmentIntersectionTest(Vector2 a, Vector2 b, Vector2 c, Vector2 d)
    {
        Vector2 point;
        return SegmentIntersectionTest(a, b, c, d, out point);
    }

    /// <summary>
    /// 线段相交测试
    /// </summary>
    public static bool SegmentIntersectionTest(Segment a, Segment b, out Vector2 point)
    {
        return SegmentIntersectionTest(a.startPoint, a.endPoint, b.startPoint, b.endPoint, out point);
    }

    /// <summary>
    /// 线段相交测试
    /// </summary>
    public static bool SegmentIntersectionTest(Segment a, Segment b)
    {
        return SegmentIntersectionTest(a.startPoint, a.endPoint, b.startPoint, b.endPoint);
    }

    /// <summary>
    /// 计算开始方向到结束方向的角度
    /// </summary>
    public static float Angle(Vector3 from, Vector3 to)
    {
        // Vector3.Angle is unsigned in 0..180; a negative z of the cross product means a clockwise
        // turn in the XY plane, so from (1,0,0) to (0,-1,0) gives 360-90=270.
        float angle = Vector3.Angle(from, to);
        if (Vector3.Cross(from, to).z < 0)
        {
            angle = 360 - angle;
        }

        return angle;
    }

    /// <summary>
    /// 获取圆周上的点
    /// </summary>
    public static Vector3 GetCirclePoint(Vector3 center, float radius, float angle)
    {
        // Angle is in degrees counterclockwise from +x; center (0,0), radius 2, angle 90 gives
        // about (0,2), and center.z is dropped, giving z=0.
        float x = center.x + radius * Mathf.Cos(angle * Mathf.PI / 180);
        float y = center.y + radius * Mathf.Sin(angle * Mathf.PI / 180);
        return new Vector3(x, y);
    }
}
