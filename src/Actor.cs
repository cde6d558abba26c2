/*
 * Extends the sprite animation with child effect objects. CreateEffect instantiates a prefab
 * loaded by path, parents it and records it in m_effects. The Play*Effect methods choose the
 * parent and whether the effect is destroyed after one animation cycle. ClearEffects destroys
 * every recorded effect, while TakeoverEffect hands them to the caller without destroying them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 角色: 动画加特效
/// </summary>
public class Actor : ActorAnimation
{
    List<GameObject> m_effects = new List<GameObject>();

    GameObject CreateEffect(string path, Transform parent)
    {
        GameObject effect = (GameObject)Object.Instantiate(ResourceManager.LoadSync(path, typeof(GameObject)));
        MyUtil.SetParent(effect.transform, parent);
        m_effects.Add(effect);
        return effect;
    }

    // 播放一个动作周期后移除
    void RemoveAfterCycle(GameObject effect)
    {
        // The delay is the sprite count divided by m_fps. The MyTimer is added to the effect
        // itself, so destroying the effect early also drops its pending removal.
        MyTimer.SetTimeout(effect, m_sprites.Length / m_fps, () =>
        {
            m_effects.Remove(effect);
            Object.Destroy(effect);
        });
    }

    public void PlayShortEffect(string path)
    {
        RemoveAfterCycle(CreateEffect(path, transform));
    }

    public void PlayRemoteEffect(string path)
    {
        // The effect is parented to the actor's parent, so it stays where it was spawned instead
        // of following the actor.
        GameObject effect = CreateEffect(path, transform.parent);
        effect.transform.position = transform.position;
        RemoveAfterCycle(effect);
    }

    public void PlayIdleEffect(string path)
    {
        // Idle effects get no timer; they last until ClearEffects or TakeoverEffect.
        CreateEffect(path, transform);
    }

    public void ClearEffects()
    {
        foreach (GameObject effect in m_effects)
        {
            Object.Destroy(effect);
        }
        m_effects.Clear();
    }

    public GameObject[] TakeoverEffect()
    {
        // After this the returned objects are no longer destroyed by ClearEffects; the caller owns
        // them.
        GameObject[] effects = m_effects.ToArray();
        m_effects.Clear();
        return effects;
    }

    public void Play()
    {
        // Replays the action and direction stored by the last Play(action, direction).
        Play(m_action, m_direction);
    }

    public void Clear()
    {
        ClearEffects();
        Stop();
    }
}
