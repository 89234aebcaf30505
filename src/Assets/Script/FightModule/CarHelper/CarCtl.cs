/*
 * Holds references to left and right UI buttons; its lifecycle and button handler methods have
 * empty bodies.
 */
using UnityEngine;

public class CarCtl : MonoBehaviour
{
    public UIButton leftBtn;
    public UIButton rightBtn;


	void Start () 
	{
	}

	void Update () 
	{
	}



	public void OnLeft()
	{
	}


	public void OnRight()
	{
	}


	public void OnLevel()
	{
	}
}
