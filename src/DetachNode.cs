/*
 * Describes a transform tree by child name and level so that two trees can be matched level by
 * level. Add keeps detach and detachName at the same indexes. Dilatation grows one description
 * until it holds every name path of another, creating missing transforms through a callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
///拆分节点的描述：tran下的子节点按名字和层级列出，detach和detachName一一对应
[Serializable]
public class DetachNode
{
    [Serializable]
    public class DetachStruct
    {
        public Transform tran;
        //拆分时要去的父节点
        public Transform parent;
        //子节点的描述，没有子节点时为null
        public DetachNode detach;

        public DetachStruct(Transform tran)
        {
            this.tran = tran;
        }
    }

    public Transform tran;
    public List<DetachStruct> detach = new List<DetachStruct>();
    public List<string> detachName = new List<string>();

    public void Add(DetachStruct item)
    {
        detach.Add(item);
        detachName.Add(item.tran.name);
    }

    ///让self按名字和层级拥有node的每个节点，缺少的用create在self.tran下新建，并插在node中前一个节点之后；新建过节点时返回true
    public static bool Dilatation(DetachNode self, DetachNode node, Func<string, Transform, Transform> create)
    {
        bool created = false;
        int last = -1;
        for (int i = 0; i < node.detach.Count; i++)
        {
            string name = node.detachName[i];
            // IndexOf finds the first entry with a name, so duplicate sibling names map onto one
            // entry.
            int index = self.detachName.IndexOf(name);
            if (index < 0)
            {
                // A missing name goes right after the previous matched or inserted entry, which
                // keeps node's order. For example, node A,B,C against self A,C inserts B at index
                // 1.
                index = last + 1;
                self.detach.Insert(index, new DetachStruct(create(name, self.tran)));
                self.detachName.Insert(index, name);
                created = true;
            }
            last = index;
            if (node.detach[i].detach != null)
            {
                DetachStruct own = self.detach[index];
                if (own.detach == null)
                {
                    // A child description is created here when self had no deeper level at this
                    // name but node does.
                    own.detach = new DetachNode();
                    own.detach.tran = own.tran;
                }
                if (Dilatation(own.detach, node.detach[i].detach, create))
                {
                    created = true;
                }
            }
        }
        return created;
    }
}
