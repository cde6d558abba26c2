using UnityEngine;

/// <summary>
/// MonoBehaviour that passes its life-cycle messages to _Notify by name.
/// </summary>
public class MyBehaviour : MonoBehaviour
{
    protected virtual void Awake()
    {
        _Notify("Awake");
    }
    protected virtual void Start()
    {
        _Notify("Start");
    }
    protected virtual void OnEnable()
    {
        _Notify("OnEnable");
    }
    protected virtual void OnDisable()
    {
        _Notify("OnDisable");
    }
    protected virtual void OnDestroy()
    {
        _Notify("OnDestroy");
    }

    protected virtual void _Notify(string name)
    {
    }
}
