/*
 * Fades the Arrow sprites in one at a time, in order, and loops back to the first after the last.
 * Each sprite's alpha tweens from 0 to 1 with HOTween, then from 1 back to 0 once the first tween
 * completes. StartChange re-invokes itself after each arrow. Only one tween is kept in
 * m_Tweener_Color, so each new fade kills the one still running.
 */
using UnityEngine;
using Holoville.HOTween;

public class ArrowCtrl : MonoBehaviour {
	
	public Transform[] Arrow;
	public float AnimTime;
	
	private int m_Index;
	private object m_Tweener_Color;
	
	void Start () {
		StartChange();
	}
	
	void Update () {
	
	}
	
	void StartChange(){
		if(m_Index < Arrow.Length){
			AlphaChange(Arrow[m_Index],0,1,AnimTime);
			m_Index++;
			// The 1.2 factor leaves a pause between arrows. With AnimTime 1, the next arrow starts
			// at 1.2 s, which is 0.2 s after this fade-in ends.
			Invoke("StartChange",AnimTime * 1.2f);
		}else{
			m_Index = 0 ;
			StartChange();
		}
	}
	
	
	private void AlphaChange(Transform pTrans,float pStartAlpha,float pEndAlpha,float pAnimTime)
	{
		if(m_Tweener_Color != null){
			(m_Tweener_Color as Tweener).Kill();
		}
		UISprite pIcon = pTrans.GetComponent<UISprite>();
		
		if(pIcon){
			Color pColor = new Color(1,1,1,pStartAlpha);
			pIcon.color = pColor;
			m_Tweener_Color = HOTween.To(pIcon,
													pAnimTime,
													new TweenParms()
													.Prop("alpha",pEndAlpha)
													.AutoKill(true)
													.Ease(EaseType.EaseInCubic)
													.OnComplete(Fade,new object[]{pIcon,pEndAlpha,pStartAlpha,pAnimTime}));
		}
	}
	
	/// <summary>
	/// Unpacks the arguments packed by AlphaChange: sprite, end alpha, start alpha and duration. It
	/// snaps the sprite to the end alpha, then tweens it back to the start alpha over the same
	/// time.
	/// </summary>
	void Fade(TweenEvent pData)
	{
		if(m_Tweener_Color != null){
			(m_Tweener_Color as Tweener).Kill();
		}
		
		if(pData.parms == null)return;
		Color pColor = new Color(1,1,1,(float)pData.parms[1]);
		((UISprite)pData.parms[0]).color = pColor;
		
		m_Tweener_Color = HOTween.To((UISprite)pData.parms[0],
												(float)pData.parms[3],
												new TweenParms()
												.Prop("alpha",(float)pData.parms[2])
												.AutoKill(true)
												.Ease(EaseType.EaseInCubic));
	}
}
