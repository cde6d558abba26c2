/*
 * Sets draw order for UI and scene objects, and defines an image whose mesh is a fixed diamond.
 * TileImage gives CustomImage four UV points at edge midpoints and two triangles (0,1,2 and 2,3,0)
 * forming one quad. UIDepth applies its order each time it is enabled, through a Canvas or through
 * renderers.
 */
using UnityEngine;
using UnityEngine.UI;

public class TileImage : CustomImage
{
    private static Vector2[] UV_ARRAY = new Vector2[] {
			new Vector2 (0.5f, 1),
			new Vector2 (0, 0.5f),
			new Vector2 (0.5f, 0),
			new Vector2 (1, 0.5f)
		};

    private static System.Collections.Generic.List<int> INDEX_LIST = new System.Collections.Generic.List<int> (new int[] {
			0, 1, 2,
			2, 3, 0
		});

    protected TileImage ()
	{
        // Both static collections are shared by every instance, so changing one changes all.
        this.uvArray = UV_ARRAY;
        this.indexList = INDEX_LIST;
    }
}

public class UIDepth : MonoBehaviour
{
    public int order = 0;
    public bool isUI = true;

    void OnEnable()
    {
        if (isUI)
        {
            var canvas = GetComponent<Canvas>();
            if (canvas == null)
            {
                canvas = this.gameObject.AddComponent<Canvas>();
            }

            // Without override sorting a nested canvas ignores its own sortingOrder.
            canvas.overrideSorting = true;
            canvas.sortingOrder = order;
        }
        else
        {
            // Covers every active renderer on and below this object; the default search skips
            // inactive ones.
            var mrs = GetComponentsInChildren<Renderer>();
            foreach (var mr in mrs)
            {
                mr.sortingOrder = order;
            }
        }
    }
}
