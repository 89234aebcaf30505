/*
 * Forwards presses on two on-screen buttons to PlayerManager: pressing starts horizontal movement
 * in that direction, and releasing calls LevelHorMove for the same direction.
 */
using UnityEngine;

public class CarOperate : MonoBehaviour {
    public GameObject leftBtn;
    public GameObject rightBtn;

	// Use this for initialization
	void Awake () {
        UIEventListener.Get(leftBtn).onPress += OnLeftBtnPressed;
        UIEventListener.Get(rightBtn).onPress += OnRightBtnPressed;
	}

    private void OnRightBtnPressed(GameObject go, bool value) {
        Debug.Log("OnRightBtnPressed = " + value);
        // NGUI's onPress passes true on press and false on release.
        if (value) {
            PlayerManager.EnterHorMove(MoveType.Right);
        } else {
            PlayerManager.LevelHorMove(MoveType.Right);
        }
    }

    private void OnLeftBtnPressed(GameObject go, bool value){
        if (value) {
            PlayerManager.EnterHorMove(MoveType.Left);
        } else {
            PlayerManager.LevelHorMove(MoveType.Left);
        }
    }
}
