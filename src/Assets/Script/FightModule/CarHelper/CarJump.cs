using UnityEngine;

/// <summary>
/// Exposes jump height and jump speed as Inspector settings.
/// </summary>
public class CarJump : MonoBehaviour 
{
    public float JumpHeight = 10;
    public float JumpSpeed = 5;
	// Use this for initialization
    void Start()
    {

    }
	
	// Update is called once per frame
	void Update () 
	{
		
	}

}
