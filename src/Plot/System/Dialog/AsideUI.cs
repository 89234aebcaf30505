/*
 * Handles input for the aside panel: it keeps the TV controller on the aside page, registers the
 * panel as its tap target, and forwards taps from EasyTouch or the controller to the first
 * dialogue in DialogueManager.CurDialogueList.
 */
using UnityEngine;

public class AsideUI : UIBase
{

		
	private float time;

	public AsideUI ()
	{
	}

	#region IView implementation

	public override void OnLoad ()
	{
		base.OnLoad ();


	}
		
	public override void OnShow ()
	{
		base.OnShow ();
		TVController.SetPageState(TVController.PageState.Page_Aside);

	}

	public override void GetButtonTrans ()
	{
		base.GetButtonTrans ();

		TVController.AddOneButton (transform, On_SimpleTap, -1);

		TVController.RefreshFinger ();
	}

	#endregion
	

	private void OnEnable ()
	{
		
		EasyTouch.On_SimpleTap += On_SimpleTap;
	}

	void Update()
	{	
		// While the controller has no rows, the page state and buttons are re-registered every 0.8
		// s, counted from accumulated frame times.
		if(TVController.GettotolRow()==0) {
			time+=Time.deltaTime;
			
			if (time >= 0.8f) {
				time=0;
				TVController.SetPageState(TVController.PageState.Page_Aside);
				GetButtonTrans();
			}
		}


		if (TVController.GetPageState() != TVController.PageState.Page_Aside)
		{

			TVController.SetPageState(TVController.PageState.Page_Aside);
			GetButtonTrans();

		}
	}

	private void OnDisable ()
	{
		UnsubscribeEvent ();
	}

	private void OnDestroy ()
	{
		UnsubscribeEvent ();
	}

	void UnsubscribeEvent ()
	{
		EasyTouch.On_SimpleTap -= On_SimpleTap;
	}

    void On_SimpleTap()
    {
        DialogueManager.Instance.CurDialogueList[0].ShowDialogue();
		// Unlike the Gesture overload, this one also restores the controller's previous state
		// after advancing.
		TVController.BackToOldState();
    }

    public void On_SimpleTap(Gesture gesture)
    {
        DialogueManager.Instance.CurDialogueList[0].ShowDialogue();
    }

}
