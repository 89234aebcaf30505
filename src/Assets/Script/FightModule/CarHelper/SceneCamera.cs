/*
 * Makes the main camera follow this object. On Start it attaches a CamerFollow to the main camera
 * if none exists, sets this transform as the car to follow, and switches to the car-follow view.
 * OnGUI draws two buttons that switch between the car view and the flight view.
 */
using UnityEngine;

public class SceneCamera : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        CamerFollow cam = Camera.main.GetComponent<CamerFollow>();

        if (cam == null)
        {
            cam = Camera.main.gameObject.AddComponent<CamerFollow>();
            // The static Init runs only when the component is first created here.
            CamerFollow.Init();
        }


        cam.car = this.transform;


        CamerFollow.ChangeCamer((int)CamerType.Follow_Car, false);
    }

    // Update is called once per frame
    void Update()
    {

    }


    void OnGUI()
    {
        if (GUILayout.Button("Camer 1"))
        {
            CamerFollow.ChangeCamer((int)CamerType.Follow_Car, false);
        }


        if (GUILayout.Button("Camer 2"))
        {
            CamerFollow.ChangeCamer((int)CamerType.Follwo_Flight, false);
        }
    }

}
