namespace UnityEngine.UI {
    /// <summary>
    /// Empty graphic to receive UI events(drag-n-drop etc) without painting anything
    /// </summary>
    public class Empty4Raycast : MaskableGraphic {
        protected Empty4Raycast() {
            useLegacyMeshGeneration = false;
        }

        /// <summary>
        /// Clearing the mesh draws nothing while the graphic still takes raycasts.
        /// </summary>
        protected override void OnPopulateMesh(VertexHelper toFill) {
            toFill.Clear();
        }
    }
}
