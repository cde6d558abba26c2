/*
 * Builds a vertical list lazily. onItemRender supplies one row per index, and rows are stacked by
 * height from content's top edge (Down) or bottom edge (Up). content is resized to the rows' total
 * height. Start places rows until startItemCount exist. After that, every scroll event asks for
 * more rows while the far edge of the last row lies inside the viewport on screen. A null row ends
 * the list permanently. curCamera and onItemRender must be set before Start runs.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 竖直列表: Start 时渲染前 startItemCount 行, 按行高从上(Down)或从下(Up)排列;
/// 滚动时最后一行的远边进入 curCamera 所见的 viewport 就接着要下一行, 直到 onItemRender 返回 nil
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

    ScrollRect scroll;
    RectTransform content;
    float edge, sign, offset;
    int next; // 下一个要的行号, -1 表示列表已完

    void Start()
    {
        scroll = GetComponent<ScrollRect>();
        content = scroll.content;
        // edge becomes the anchor and pivot y of each row: 1 pins rows to content's top, 0 to its
        // bottom. sign makes the offset run downward or upward.
        edge = direction == Direction.Down ? 1 : 0;
        sign = direction == Direction.Down ? -1 : 1;
        Stack(() => next < startItemCount);
        scroll.onValueChanged.AddListener(value => Stack(FarEdgeInViewport));
    }

    // 最后一行的远边(Down 为底, Up 为顶)在屏幕上是否落在 viewport 的上下边之间
    bool FarEdgeInViewport()
    {
        RectTransform viewport = scroll.viewport ? scroll.viewport : (RectTransform)scroll.transform;
        Vector3[] corners = new Vector3[4];
        viewport.GetWorldCorners(corners);
        Rect r = content.rect;
        // For Down, this is content's top minus offset, the bottom of the last row. Example: rect
        // yMin -300, height 300, offset 120 gives y = -300 + 300 - 120 = -120 in content space.
        float y = curCamera.WorldToScreenPoint(content.TransformPoint(new Vector3(0, r.yMin + edge * r.height + sign * offset, 0))).y;
        return curCamera.WorldToScreenPoint(corners[0]).y <= y && y <= curCamera.WorldToScreenPoint(corners[1]).y;
    }

    // more 为真时向 onItemRender 要下一行并接在已排各行之后; 得 nil 表示列表已完
    void Stack(System.Func<bool> more)
    {
        // more is checked again before each row. In Start it is next < startItemCount; on scroll
        // it is FarEdgeInViewport, which sees the newly placed row, so one scroll event can add
        // several rows.
        while (next >= 0 && more())
        {
            RectTransform row = onItemRender(next, content);
            if (row == null)
            {
                next = -1;
                break;
            }
            float height = row.rect.height;
            row.anchorMin = new Vector2(row.anchorMin.x, edge);
            row.anchorMax = new Vector2(row.anchorMax.x, edge);
            row.pivot = new Vector2(row.pivot.x, edge);
            row.sizeDelta = new Vector2(row.sizeDelta.x, height);
            row.anchoredPosition = new Vector2(row.anchoredPosition.x, sign * offset);
            // offset becomes the total height of the placed rows. Example: content is 100 high
            // with sizeDelta.y 100 and offset reaches 150, so sizeDelta.y becomes 150 - 100 + 100
            // = 150.
            offset += height;
            next++;
            // rect 高 = 父高 * 锚距 + sizeDelta.y, 令其为已排各行的总高
            content.sizeDelta = new Vector2(content.sizeDelta.x, offset - content.rect.height + content.sizeDelta.y);
        }
    }
}
