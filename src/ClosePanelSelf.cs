/*
 * Closes this object's panel on a click, exiting and then closing it in PanelManager by the name
 * in its BasePanel.
 */
using UnityEngine;

/// <summary>
/// 单击关闭自身
/// </summary>
public class ClosePanelSelf : CloseSelf
{
    public override void Awake()
    {
        // A collider assigned beforehand is kept in place of the BtnBack child.
        m_Collider = m_Collider == null ? transform.Find("BG0/BG1/BtnBack").gameObject : m_Collider;
        MyUtil.SetOnClickListener(m_Collider, Close);
    }

    public override void Close()
    {
        BasePanel basePanel = gameObject.GetComponent<BasePanel>();

        PanelManager.Exit(basePanel.panelName);
        PanelManager.Close(basePanel.panelName);
    }
}
