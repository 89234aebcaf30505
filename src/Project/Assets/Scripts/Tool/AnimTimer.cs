/*
 * Polls an Animator every frame and calls the handler once, with the given arguments, when a named
 * layer-0 state reaches a progress threshold. The component destroys itself if the Animator is
 * gone.
 */
using UnityEngine;
 
public class AnimTimer : MonoBehaviour {
 
	private bool m_flag = false;
	private TimerEndHandle m_Handle;
	private Animator m_Animator;
	private string m_AnimName;
	private float m_AnimPro;
	
	private object[] m_pArgs;
	
	public void StartTimer(Animator pAnimator,string pAnimName,float pAnimPro,TimerEndHandle pHandle,params object[] pArgs){
		m_Handle = pHandle;
		m_Animator = pAnimator;
		m_AnimName = pAnimName;
		m_AnimPro = pAnimPro;
		m_pArgs = pArgs;
		m_flag = true;
	}
	
	void Update () {
		if(m_flag){
			if(m_Animator){
				AnimatorStateInfo pCurInfo = m_Animator.GetCurrentAnimatorStateInfo(0);
				// normalizedTime counts whole loops, so a threshold of 0.5 fires halfway through
				// the first play and 1 fires at its end.
				if(pCurInfo.IsName(m_AnimName) && pCurInfo.normalizedTime >= m_AnimPro){
					m_Handle(m_pArgs);
					m_flag = false;
				}
			}else{
				Destroy(this);
			}
		}
	}
}
