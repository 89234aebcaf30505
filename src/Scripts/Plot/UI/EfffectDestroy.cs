/*
 * Counts DesTime down each frame and destroys its object once it reaches zero, at once if it was
 * never set.
 */
using UnityEngine;

public class EfffectDestroy : MonoBehaviour
{
    public float DesTime;
    void Start ()
    {
	}
	
	void Update ()
    {
        if (DesTime > 0)
        {
            DesTime -= Time.deltaTime;
        }
        if (DesTime <= 0)
        {
            Object.Destroy(this.gameObject);
        }
	}
}
