/*
 * Demo UI panel with two sprites; showing it only logs a message.
 */
using UnityEngine;

public class UIDemo :UIBase{
    
	public UISprite oneSprite;
	public UISprite twoSprite;

	void Update(){

	}

	public override void OnShow(){
        Debug.Log("on show..........");
	}


}
