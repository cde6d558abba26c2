// Stand-in for the Unity engine: Camera, kept for its settings and a plain world-to-screen mapping (nothing is rendered).
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// Stand-in mapping: a world unit is a screen pixel, and the camera's position is the screen's centre.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            return position - transform.position + new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        }
    }
}
