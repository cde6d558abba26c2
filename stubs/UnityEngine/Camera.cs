// Stand-in for the Unity engine: Camera, kept for its settings (nothing is rendered).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;
    }
}
