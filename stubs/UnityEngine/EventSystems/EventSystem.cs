// Stand-in for the Unity engine: EventSystem (only passed to event data here; no input is read).
namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
    }
}
