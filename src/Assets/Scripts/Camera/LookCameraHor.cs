/*
 * Turns its object each late frame toward the main camera's position with y set to its own height,
 * so it yaws without tilting.
 */
using UnityEngine;

public class LookCameraHor : MonoBehaviour
{
    private Transform m_CameraTransform;
    private Vector3 m_Target;

    void Start ()
    {
        m_CameraTransform = Camera.main.transform;
    }

    void LateUpdate ()
    {
        if (m_CameraTransform==null)
        {
            return;
        }
        m_Target = m_CameraTransform.position;
        m_Target.y = gameObject.transform.position.y;
        transform.LookAt(m_Target);
    }
}
