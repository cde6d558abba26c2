/*
 * On Start the part registers with the nearest DetachUIGroup on itself or above, then calls that
 * group's SetChildParent. GetNode describes the child tree once. Detach walks it top-down, moving
 * each entry that has a parent set. Combine walks it bottom-up, putting each moved entry back
 * under its described transform.
 */
using UnityEngine;
///可拆分的美术部件（如shoes，cloth）：Start时加入上层的DetachUIGroup，
///Detach把各子节点放到组里同名同层的节点下，Combine再放回原处
public class DetachUI : MonoBehaviour
{
    DetachNode node;

    void Start()
    {
        // Throws NullReferenceException if no DetachUIGroup exists on this object or any ancestor.
        DetachUIGroup group = GetComponentInParent<DetachUIGroup>();
        group.AddChild(this);
        group.SetChildParent(this);
    }

    ///按名字和层级描述子节点；只描述一次，拆分后仍是原来的结构
    public DetachNode GetNode()
    {
        if (node == null)
        {
            // The description is cached because after Detach the children no longer sit under this
            // transform, so describing them again would lose them.
            node = Describe(transform);
        }
        return node;
    }

    static DetachNode Describe(Transform tran)
    {
        DetachNode result = new DetachNode();
        result.tran = tran;
        for (int i = 0; i < tran.childCount; i++)
        {
            Transform child = tran.GetChild(i);
            DetachNode.DetachStruct item = new DetachNode.DetachStruct(child);
            if (child.childCount > 0)
            {
                item.detach = Describe(child);
            }
            result.Add(item);
        }
        return result;
    }

    public void Detach()
    {
        Detach(GetNode());
    }

    static void Detach(DetachNode node)
    {
        for (int i = 0; i < node.detach.Count; i++)
        {
            DetachNode.DetachStruct item = node.detach[i];
            if (item.parent != null)
            {
                item.tran.SetParent(item.parent);
            }
            if (item.detach != null)
            {
                Detach(item.detach);
            }
        }
    }

    public void Combine()
    {
        Combine(GetNode());
    }

    static void Combine(DetachNode node)
    {
        for (int i = 0; i < node.detach.Count; i++)
        {
            DetachNode.DetachStruct item = node.detach[i];
            if (item.detach != null)
            {
                // Children are restored before their parent moves back. SetSiblingIndex(i) returns
                // each entry to its index from Describe, so the third child goes back to index 2.
                // Entries without a parent are never moved.
                Combine(item.detach);
            }
            if (item.parent != null)
            {
                item.tran.SetParent(node.tran);
                item.tran.SetSiblingIndex(i);
            }
        }
    }
}
