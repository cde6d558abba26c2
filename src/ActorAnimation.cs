/*
 * Loads an actor's clip table from a text asset and plays clips by action and facing. Construct
 * adds an Image and this component to a game object, then Parse reads one clip per line into a
 * dictionary keyed by action, then direction. Play looks up the pair, remembers it for Actor.Play
 * and hands its sprites and fps to the base class. Parse must run before Play, since a pair that
 * was never loaded makes the lookup throw.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 角色动画: 每行一个动作和方向 "Action Direction fps sprite,sprite,..."
/// </summary>
public class ActorAnimation : SpriteAnimation
{
    class Clip
    {
        public float fps;
        public Sprite[] sprites;
    }

    Dictionary<ActionType, Dictionary<ActionDirection, Clip>> m_clips = new Dictionary<ActionType, Dictionary<ActionDirection, Clip>>();
    protected ActionType m_action;
    protected ActionDirection m_direction;

    public static ActorAnimation Create(string res)
    {
        return Construct(res, new GameObject(res));
    }

    public static ActorAnimation Construct(string res, GameObject target)
    {
        target.AddComponent<Image>();
        ActorAnimation animation = target.AddComponent<ActorAnimation>();
        animation.Parse((TextAsset)ResourceManager.LoadSync(res, typeof(TextAsset)));
        return animation;
    }

    // 方向按与上方的逆时针夹角每45度一个扇区
    public static ActionDirection ToDirectionEnum(Vector3 vector)
    {
        float angle = MyMath.Angle(Vector3.up, vector);
        // Adding 22.5 centres each 45-degree sector on its direction, and modulo 8 folds the top
        // half of the Up sector back to Up. For example, an angle of 350 gives 372.5 / 45 = 8, and
        // 8 % 8 = 0, which is Up; an angle of 100 gives 2.72, truncated to 2, which is Left.
        return (ActionDirection)((int)((angle + 22.5f) / 45) % 8);
    }

    public void Parse(TextAsset asset)
    {
        foreach (string line in asset.text.Split('\n'))
        {
            // Lines with fewer than four space-separated fields, such as blank lines, are skipped.
            // Sprite paths cannot contain spaces, because only parts[3] is read as the list.
            // Unknown action or direction names make Enum.Parse throw.
            string[] parts = line.Trim().Split(' ');
            if (parts.Length < 4)
            {
                continue;
            }
            ActionType action = (ActionType)Enum.Parse(typeof(ActionType), parts[0]);
            ActionDirection direction = (ActionDirection)Enum.Parse(typeof(ActionDirection), parts[1]);
            string[] paths = parts[3].Split(',');
            Clip clip = new Clip();
            clip.fps = float.Parse(parts[2]);
            clip.sprites = new Sprite[paths.Length];
            for (int i = 0; i < paths.Length; i++)
            {
                clip.sprites[i] = (Sprite)ResourceManager.LoadSync(paths[i], typeof(Sprite));
            }
            if (!m_clips.ContainsKey(action))
            {
                m_clips[action] = new Dictionary<ActionDirection, Clip>();
            }
            // A later line for the same action and direction replaces the earlier clip.
            m_clips[action][direction] = clip;
        }
    }

    public void Play(ActionType action, ActionDirection direction)
    {
        m_action = action;
        m_direction = direction;
        // Throws KeyNotFoundException if the asset had no line for this action or direction.
        Clip clip = m_clips[action][direction];
        Play(clip.sprites, clip.fps);
    }

    public void Play(ActionType action, Vector3 euler)
    {
        // Rotates the up vector by the euler angles and buckets the result with ToDirectionEnum.
        Play(action, ToDirectionEnum(Quaternion.Euler(euler) * Vector3.up));
    }
}
