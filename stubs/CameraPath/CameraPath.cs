// Stand-in for Camera Path Animator (Jasper Stocker): CameraPath, the path; its points are the positions
// of its GameObject's children, in order.
using UnityEngine;

public class CameraPath : MonoBehaviour
{
    internal Vector3[] GetPoints()
    {
        Vector3[] points = new Vector3[transform.childCount];
        for (int i = 0; i < points.Length; i++)
        {
            points[i] = transform.GetChild(i).position;
        }
        return points;
    }
}
