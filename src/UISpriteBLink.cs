/*
 * Makes the sprite on the same object pulse: every m_fBlinkTimer seconds its alpha moves 0.1
 * toward the bound it last left, reversing at 0 or 1.
 */
using UnityEngine;

public class UISpriteBLink : MonoBehaviour
{
    public float m_fBlinkTimer = 0.05f;
    private float m_fLastBlinkTime = 0.0f;    
    private UISprite m_Sprite = null;
    private float m_Incremental = -0.1f;

    void Awake()
    {
        if (m_Sprite == null)
        {
            m_Sprite = gameObject.GetComponent<UISprite>();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Time.time - m_fLastBlinkTime >= m_fBlinkTimer)
        {
            if (m_Sprite != null)
            {
                // At a bound, alpha is clamped and the step flips, so 1.0 becomes 0.9 in the same
                // tick.
                if (m_Sprite.alpha >= 1.0f)
                {
                    m_Sprite.alpha = 1.0f;
                    m_Incremental = -0.1f;
                }
                else if (m_Sprite.alpha <= 0.0f)
                {
                    m_Sprite.alpha = 0.0f;
                    m_Incremental = 0.1f;
                }

                m_Sprite.alpha += m_Incremental;
            }

            m_fLastBlinkTime = Time.time;
        }
    }
}
