// Stand-in for Camera Path Animator (Jasper Stocker): CameraPathAnimator, which moves animationObject
// along the CameraPath on its GameObject at pathSpeed units a second on the frame loop (facing along the
// path for followpath) and raises AnimationFinishedEvent when it reaches the end.
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
    public enum orientationModes
    {
        none,
        followpath
    }

    public delegate void AnimationFinishedEventHandler();
    public event AnimationFinishedEventHandler AnimationFinishedEvent;

    public Transform animationObject;
    public orientationModes orientationMode = orientationModes.none;
    public float pathSpeed = 10f;

    private bool m_Playing;
    private float m_Distance;

    public void Play()
    {
        m_Playing = true;
    }

    public void Pause()
    {
        m_Playing = false;
    }

    // Back to the start, not playing.
    public void Stop()
    {
        m_Playing = false;
        m_Distance = 0;
    }

    private void Update()
    {
        if (!m_Playing)
        {
            return;
        }
        CameraPath path = GetComponent<CameraPath>();
        Vector3[] points = path != null ? path.GetPoints() : new Vector3[0];
        m_Distance += pathSpeed * Time.deltaTime;
        float left = m_Distance;
        bool finished = true;
        for (int i = 1; i < points.Length; i++)
        {
            Vector3 direction = points[i] - points[i - 1];
            float length = direction.magnitude;
            if (left <= length && length > 0)
            {
                Place(points[i - 1] + direction * (left / length), direction);
                finished = false;
                break;
            }
            left -= length;
        }
        if (finished)
        {
            if (points.Length > 0)
            {
                Place(points[points.Length - 1], points.Length > 1 ? points[points.Length - 1] - points[points.Length - 2] : Vector3.zero);
            }
            m_Playing = false;
            m_Distance = 0;
            if (AnimationFinishedEvent != null)
            {
                AnimationFinishedEvent();
            }
        }
    }

    private void Place(Vector3 pPosition, Vector3 pDirection)
    {
        if (animationObject == null)
        {
            return;
        }
        animationObject.position = pPosition;
        if (orientationMode == orientationModes.followpath && pDirection != Vector3.zero)
        {
            animationObject.LookAt(pPosition + pDirection);
        }
    }
}
