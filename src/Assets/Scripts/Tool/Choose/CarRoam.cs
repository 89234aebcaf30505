/*
 * Caches the main camera's transform in Awake; Update switches on the roam mode, which stays Auto
 * because nothing in this class changes it, and both cases are empty.
 */
using UnityEngine;

public class CarRoam : MonoBehaviour
{
    private Camera cam;
    private Transform camTrans;
    public Vector3 center;
    public float eulerSpeed = 30;
    private RoamType roam = RoamType.Auto;
    
    private void Awake()
    {
        if(cam == null)
            cam = Camera.main;

        camTrans = cam.transform;
    }

    void Update()
    {
        switch (roam)
        {		
            case RoamType.Auto:
                break;
            case RoamType.Manual:
                break;
        }
    }
}
