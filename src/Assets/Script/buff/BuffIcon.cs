/*
 * Draws an icon texture above the player's car on each GUI pass: Start caches the car body and its
 * height from scale and collider size, and OnGUI projects that point to the screen.
 */
using UnityEngine;

public class BuffIcon : MonoBehaviour {
	
	public Texture2D Icon;
	private Transform m_CarTrans;
	private float m_SizeY = 0;
	private float m_ScaleY = 0;
	private float m_CarHeight = 0;

	// Use this for initialization
	void Start () {
		m_CarTrans = PlayerManager.GetPlayer ().CarBody.transform;
		m_ScaleY = m_CarTrans.localScale.y;
		m_SizeY = m_CarTrans.GetComponentInChildren<BoxCollider> ().collider.bounds.size.y;
		m_CarHeight = m_ScaleY * m_SizeY;
	}
	
	void OnGUI ()
	{
		Vector3 worldPos = new Vector3 (m_CarTrans.position.x, m_CarTrans.position.y + m_CarHeight, m_CarTrans.position.z);
		Vector3 screenPos = Camera.main.WorldToScreenPoint(worldPos);
		screenPos.z = 0f;
		// Screen space counts y from the bottom but GUI rects from the top, so y is flipped: at a
		// height of 720, a screen y of 500 becomes 220.
		screenPos = new Vector2 (screenPos.x, Screen.height - screenPos.y);
		Vector2 size = GUI.skin.label.CalcSize(new GUIContent(Icon));
		GUI.DrawTexture(new Rect(screenPos.x-size.x/2,screenPos.y-size.y/2,size.x/2,size.y/2),Icon);
	}
}
