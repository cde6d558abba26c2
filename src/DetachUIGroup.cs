/*
 * Keeps the detachable UI parts listed in detachs and a DetachNode tree, SelfNode, rooted at this
 * transform. Init or SetChildParent grows that tree from each part's node through
 * DetachNode.Dilatation, passing CreateNewNodeTransform to build any new RectTransforms.
 * SetNodeParent then pairs the part's entries with the tree's entries by name and sets their
 * parents. DetachChildren and CombineChildren split detachs into batches of onceDetachCount and
 * run Detach or Combine on each batch through MyTimer.
 */
using System.Collections.Generic;
using UnityEngine;
///重新排列ui层级
//		girl
//		    - shoes
//			- cloth
//			  调用方法：
//			  1.将需要解放的节点对象（如shoes，cloth）丢到detachs list。
//			2.调用DetachChildren和CombineChildren来拆装装备美术部件
///<summary>
///将目标节点进行拆分，便于在拆分状态下对节点进行编辑，拆分的原理很简单，就是将两种节点类型的父节点设置一下，
///对于拥有详细数据的节点，其名字和层级必须匹配才算一致节点
/// </summary>
public class DetachUIGroup : MonoBehaviour
{
    /// <summary>
    /// AddChild appends here without checking for duplicates.
    /// </summary>
    [HideInInspector]
    public List<DetachUI> detachs = new List<DetachUI>();
    [SerializeField]
    DetachNode SelfNode = new DetachNode();

    /// <summary>
    /// Batch size for DetachChildren and CombineChildren; at 1 or below every part gets its own
    /// batch.
    /// </summary>
    public int onceDetachCount = 10;
    [ContextMenu("Awake")]
    void Awake()
    {
        // Roots the tree at this object; Clear restores the same root after replacing the node.
        SelfNode.tran = transform;
    }

    public void AddChild(DetachUI detach)
    {
        detachs.Add(detach);
    }

    public static Transform CreateNewNodeTransform(string name,Transform parent)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        MyUtil.SetParent(go.transform, parent);
        // Anchors the new node at the parent's pivot; parent must be a RectTransform, as the cast
        // gives null otherwise.
        Vector2 center = (parent as RectTransform).pivot;
        (go.transform as RectTransform).anchorMin = center;
        (go.transform as RectTransform).anchorMax = center;
        return go.transform;
    }

    [ContextMenu("Init")]
    public void Init()
    {
        for (int i = 0; i < detachs.Count; i++)
        {
            DetachNode node = detachs[i].GetNode();
            DilatationSelfNode(node);

        }
    }

    public void Clear()
    {
        SelfNode = new DetachNode();
        SelfNode.tran = transform;
    }

    public void DilatationSelfNode(DetachNode node)
    {
        DetachNode.Dilatation(SelfNode, node,CreateNewNodeTransform);
    }

    public void SetChildParent(DetachUI child)
    {
        DetachNode node=child.GetNode();
		// The tree's children are only reordered when Dilatation returns true; the parents are set
		// in either case.
		if (DetachNode.Dilatation(SelfNode, node, CreateNewNodeTransform))
		{
			SortChildren(SelfNode);
		}
        SetNodeParent(node, SelfNode);
    }
   
   
    static void SortChildren(DetachNode node)
    {
	    // Uses the first entry's current sibling slot as the base, so node.detach must not be
	    // empty.
	    int lastIndex=node.detach[0].tran.GetSiblingIndex();
	    for(int i=0;i<node.detach.Count;i++)
	    {
		    if(node.detach[i].detach!=null)
		    {
			    SortChildren(node.detach[i].detach);
			    
		    }
		    // Places every entry (the first stays put) in consecutive sibling slots, recursing
		    // into sub-nodes before each is placed.
		    node.detach[i].tran.SetSiblingIndex(lastIndex+i);
	    }
    }

    static void SetNodeParent(DetachNode node,DetachNode parent)
    {
	    // Walks both entry lists from the end. Example: child names [a,b], tree names [a,x,b]: b
	    // matches slot 2; a misses x, the inner search finds it at slot 0, and parentindex ends at
	    // -1.
	    int parentindex=parent.detach.Count-1;
	    for(int i=node.detach.Count-1;i>=0;i--)
	    {
		    if(i<0||parentindex<0)//如果装备父节点上已经没有空位父节点，直接break不在执行
		    {
			    break;
		    }
		    if(parent.detachName[parentindex].Equals(node.detachName[i]))//第一次检索
		    {
			    if(node.detach[i].detach!=null&&parent.detach[parentindex].detach!=null)//如果遍历到的节点存在子节点，进入下一级遍历
			    {
				    SetNodeParent(node.detach[i].detach, parent.detach[parentindex].detach);
					
			    }
			    node.detach[i].parent = parent.detach[parentindex].tran;
		    }
		    else//第一次检索失敗，從装备父节点的父节点开始不停继续检索
		    {
			    // On a miss, looks for the name in earlier tree slots and continues from the slot
			    // found; if none matches, this child entry keeps its parent.
			    for(int j=parentindex-1;j>=0;j--)
			    {
					if(parent.detachName[j].Equals(node.detachName[i]))
					{
						parentindex = j;
						node.detach[i].parent = parent.detach[j].tran;
						if (node.detach[i].detach != null && parent.detach[j].detach != null)
						{
                            SetNodeParent(node.detach[i].detach, parent.detach[j].detach);
                        }
                        break;
	
				    }
			    }
		    }
		    // Also runs after a failed search, so the unmatched tree slot is passed over.
		    parentindex--;
	    }
    }
    /// <summary>
    /// Merges the part back while it moves, and OnEndMove splits it again; both need a DetachUI on
    /// the transform.
    /// </summary>
    void OnBeginMove(Transform tran)
    {
        tran.GetComponent<DetachUI>().Combine();
    }
    void OnEndMove(Transform tran)
    {
        tran.GetComponent<DetachUI>().Detach();
    }

    [ContextMenu("DetachChildren")]
    public void DetachChildren()
    {
	    // Groups detachs in runs of onceDetachCount, so 25 parts with a count of 10 give batches
	    // of 10, 10 and 5.
	    int t = 0;
	    List<List<DetachUI>> batches=new List<List<DetachUI>>();
	    List<DetachUI> batch=new List<DetachUI>();
	    for (int i=0;i<detachs.Count;i++)
	    {
		    if (t == 0) {
			    batch = new List<DetachUI> ();
			    batches.Add (batch);
		    }
		    batch.Add (detachs [i]);
		    t++;
		    if (t >= onceDetachCount) {
			    t = 0;
			  
		    }
	    }
	    for (int i=0;i<batches.Count;i++) {
		    // Copies the index so each callback keeps its own batch; three batches run at 0.1, 0.2
		    // and 0.3 s.
		    int it = i;
            MyTimer.SetTimeout(gameObject, 0.1f * (it + 1), () => DetachBatches(batches[it]));
	    }
    }

    void  DetachBatches(List<DetachUI> detachUIs)  
    {
	    for (int i = 0; i < detachUIs.Count; i++)
	    {
		    // Skips parts destroyed before the timer fires.
		    if (detachUIs [i]) 
		    {
			    detachUIs[i].Detach();	
		    }
	    }
    }
    
    [ContextMenu("CombineChildren")]
    public void CombineChildren()
    {
        	    int t = 0;
	    List<List<DetachUI>> batches=new List<List<DetachUI>>();
	    List<DetachUI> batch=new List<DetachUI>();
	    for (int i=0;i<detachs.Count;i++)
	    {
		    if (t == 0) {
			    batch = new List<DetachUI> ();
			    batches.Add (batch);
		    }
		    batch.Add (detachs [i]);
		    t++;
		    if (t >= onceDetachCount) {
			    t = 0;
			  
		    }
	    }
	    for (int i=0;i<batches.Count;i++) {
		    int it = i;
            // Here the first batch gets zero delay, so three batches run at 0, 0.1 and 0.2 s.
            MyTimer.SetTimeout(gameObject, 0.1f * it, () => CombineBatches(batches[it]));
	    }
    }

    void CombineBatches(List<DetachUI> detachUIs)
    {
	    for (int i = 0; i < detachUIs.Count; i++)
	    {
		    if (detachUIs [i]) 
		    {
			    detachUIs[i].Combine();	
		    }
	    }
    }
    
    
   
   
    


   
    /// <summary>
    /// Adds a RectTransform entry to parent wherever names at the same index differ; parent needs
    /// at least as many entries as child.
    /// </summary>
    void SetNode(DetachNode child, DetachNode parent)
    {
        for (int i = 0; i < child.detach.Count; i++)
        {
	        
            if (!parent.detachName[i].Equals(child.detachName[i])) 
            {
                GameObject go = new GameObject(child.detachName[i], typeof(RectTransform));
                MyUtil.SetParent(go.transform, parent.tran);
                parent.Add(new DetachNode.DetachStruct(go.transform));
	        }
        }
    }
}
