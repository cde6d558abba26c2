/*
 * Defines the base panel component, whose lifecycle hooks all do nothing by default so a subclass
 * overrides only the ones it needs, and the empty data type passed to the data hooks.
 */
using UnityEngine;

/// <summary>
/// 面板基类
/// </summary>
public class BasePanel : MonoBehaviour
{
    public static string GetName<T>()
    {
        return MyClass.GetName<T>();
    }

    public virtual string panelName
    {
        get
        {
            // Uses the runtime type, so each subclass reports its own class name without
            // overriding this.
            return this.GetType().Name;
        }
    }

    public virtual void OnOpen()
    {

    }

    public virtual void OnActive()
    {

    }

    public virtual PanelData CreateData()
    {
        return new PanelData();
    }

    public virtual void OnEnter(PanelData data)
    {

    }

    public virtual void OnRecover(PanelData data)
    {

    }

    public virtual void OnSave(PanelData data)
    {

    }

    public virtual System.Action OnExit()
    {
        return MyFunction.DefaultDelegate;
    }

    public virtual void OnInactive()
    {

    }

    public virtual void OnClose()
    {

    }
}

/// <summary>
/// 面板数据基类
/// </summary>
public class PanelData
{

}
