/*
 * Loops a sprite sequence on the GameObject's Image. Play shows the first frame and resets the
 * clock. Stop leaves the current frame showing.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 序列帧动画: 按帧率循环播放精灵帧到自身的 Image 上
/// </summary>
public class SpriteAnimation : MonoBehaviour
{
    protected Sprite[] m_sprites;
    protected float m_fps;
    float m_time;

    public void Play(Sprite[] sprites, float fps)
    {
        m_sprites = sprites;
        m_fps = fps;
        m_time = 0;
        GetComponent<Image>().sprite = sprites[0];
    }

    public void Stop()
    {
        m_sprites = null;
    }

    void Update()
    {
        if (m_sprites == null)
        {
            return;
        }
        m_time += Time.deltaTime;
        // Example at fps 10 with 3 frames: time 0.25 shows frame 2, and time 0.35 wraps to frame 3
        // % 3 = 0.
        GetComponent<Image>().sprite = m_sprites[(int)(m_time * m_fps) % m_sprites.Length];
    }
}
