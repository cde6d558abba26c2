// Stand-in for the Unity engine: BaseMeshEffect, a component that changes the mesh of the Graphic beside it (Graphic calls ModifyMesh).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
