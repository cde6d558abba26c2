using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 竖直列表: Start 时渲染前 startItemCount 行, 按行高从上(Down)或从下(Up)排列
/// </summary>
public class ScrollTableVerView : MonoBehaviour
{
    public enum Direction
    {
        Down,
        Up,
    }

    public delegate RectTransform RenderFunc(int index, RectTransform content);

    public Direction direction;
    public int startItemCount;
    public Camera curCamera;
    public RenderFunc onItemRender;

    void Start()
    {
        RectTransform content = GetComponent<ScrollRect>().content;
        float edge = direction == Direction.Down ? 1 : 0;
        float sign = direction == Direction.Down ? -1 : 1;
        float offset = 0;
        for (int i = 0; i < startItemCount; i++)
        {
            RectTransform row = onItemRender(i, content);
            float height = row.rect.height;
            row.anchorMin = new Vector2(row.anchorMin.x, edge);
            row.anchorMax = new Vector2(row.anchorMax.x, edge);
            row.pivot = new Vector2(row.pivot.x, edge);
            row.sizeDelta = new Vector2(row.sizeDelta.x, height);
            row.anchoredPosition = new Vector2(row.anchoredPosition.x, sign * offset);
            offset += height;
        }
    }
}
