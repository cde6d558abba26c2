/*
 * Holds a 2D line segment as its two endpoints, with a ToString for logging.
 */
using UnityEngine;

/// <summary>
/// 线段
/// </summary>
public class Segment
{
    public Vector2 startPoint;
    public Vector2 endPoint;

    public Segment(Vector2 startPoint, Vector2 endPoint)
    {
        this.startPoint = startPoint;
        this.endPoint = endPoint;
    }

    public override string ToString()
    {
        return "Segment(" + startPoint + ", " + endPoint + ")";
    }
}
