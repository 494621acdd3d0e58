/*
 * Moves its object back and forth along its right axis every frame, between fixed local x limits.
 * m_right uses the limits -122 and -130, and m_left uses -280 and -272. m_isChange, shared by
 * both, records which leg is running.
 */
using UnityEngine;

public class UIMove : MonoBehaviour
{
    public float m_fSpeedX = 0.001f;
    public bool m_right;
    public bool m_left;

    public bool m_isChange = false;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (m_right)
        {
            if (!m_isChange)
            {
                // Translate moves m_fSpeedX units per second along the object's local right axis,
                // and the limit check then reads localPosition.x.
                gameObject.transform.Translate(Vector3.right * Time.deltaTime * m_fSpeedX);
                if (gameObject.transform.localPosition.x >= -122)
                {
                    m_isChange = true;
                }
            }
            else if (m_isChange)
            {
                // The return leg uses the negated speed until x falls to -130 or below.
                gameObject.transform.Translate(Vector3.right * Time.deltaTime * -m_fSpeedX);
                if (gameObject.transform.localPosition.x <= -130)
                {
                    m_isChange = false;
                }
            }
        }


        if (m_left)
        {
            if (!m_isChange)
            {
                gameObject.transform.Translate(Vector3.right * Time.deltaTime * m_fSpeedX);
                if (gameObject.transform.localPosition.x <= -280)
                {
                    m_isChange = true;
                }
            }
            else if (m_isChange)
            {
                gameObject.transform.Translate(Vector3.right * Time.deltaTime * -m_fSpeedX);
                if (gameObject.transform.localPosition.x >= -272)
                {
                    m_isChange = false;
                }
            }
        }
    }
}
