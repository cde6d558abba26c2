// Stand-in for the Unity engine: Canvas, CanvasGroup and Renderer with the drawing settings the game sets (nothing is drawn).
namespace UnityEngine
{
    public class Canvas : Behaviour
    {
        public bool overrideSorting { get; set; }
        public int sortingOrder { get; set; }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Renderer : Component
    {
        public int sortingOrder { get; set; }
    }
}
