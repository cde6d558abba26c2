/*
 * Moves its members into a layer of the stepfather as a group, each at its array index, and
 * DetachParent puts them back in reverse array order through NodeManager.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 一组图形成员, 一起挂到继父节点的层里
/// </summary>
public class NodeMembers : MonoBehaviour
{
    public Transform stepfather;
    public MaskableGraphic[] members;

    public void SetParent(int layer)
    {
        for (int i = 0; i < members.Length; i++)
        {
            // Index i keeps array order within the layer; for example, members[2] is placed at
            // sibling index 2.
            NodeManager.SetParent(members[i], stepfather, layer, i);
        }
    }

    public void DetachParent(bool worldPositionStays = true)
    {
        for (int i = members.Length - 1; i >= 0; i--)
        {
            NodeManager.DetachParent(members[i], worldPositionStays);
        }
    }

    public void SetActive(bool active)
    {
        foreach (MaskableGraphic member in members)
        {
            member.gameObject.SetActive(active);
        }
    }
}
