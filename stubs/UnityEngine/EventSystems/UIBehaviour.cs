// Stand-in for the Unity engine: UIBehaviour, the base of the UI components (IsActive).
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }
}
