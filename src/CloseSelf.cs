/*
 * Destroys its own game object on a click; the click target is chosen once, in Awake.
 */
using UnityEngine;

/// <summary>
/// 单击关闭自身
/// </summary>
public class CloseSelf : MonoBehaviour
{
    /// <summary>
    /// 点击的物体, 为空时点击自身
    /// </summary>
    public GameObject m_Collider;

    public virtual void Awake()
    {
        MyUtil.SetOnClickListener(m_Collider == null ? gameObject : m_Collider, Close);
    }

    public virtual void Close()
    {
        Destroy(gameObject);
    }
}
