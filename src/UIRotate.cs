/*
 * Spins its object about each enabled axis every frame, at the matching speed in degrees per
 * second.
 */
using UnityEngine;

public class UIRotate : MonoBehaviour
{
    public bool m_bRotateX;
    public bool m_bRotateY;
    public bool m_bRotateZ;
    public float m_fRotateSpeedX = 1;
    public float m_fRotateSpeedY = 1;
    public float m_fRotateSpeedZ = 1;

	// Use this for initialization
    void Start()
    {

    }

	// Update is called once per frame
	void Update () {
        if(m_bRotateX)
        {
            // Rotate works in local space by default, so the axes follow the object's current
            // orientation.
            gameObject.transform.Rotate(Vector3.right * Time.deltaTime * m_fRotateSpeedX);
        }
        if(m_bRotateY)
        {
            gameObject.transform.Rotate(Vector3.up * Time.deltaTime * m_fRotateSpeedY);
        }
        if(m_bRotateZ)
        {
            gameObject.transform.Rotate(Vector3.forward * Time.deltaTime * m_fRotateSpeedZ);
        }
	}
}
