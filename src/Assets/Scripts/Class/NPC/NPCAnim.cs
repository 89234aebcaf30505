/*
 * Plays jump and hit animations on an NPC model's Animator and calls back after a fixed delay.
 * Init must run first to find the Animator among the model's children. The callback delay is the
 * constant passed to AnimHitEnd, not the clip's length.
 */
using System.Collections;
using UnityEngine;

//npc的动画
public class NPCAnim : MonoBehaviour 
{
    private Animator m_Animator;

    public void Init(GameObject pNPCMod)
    {
        m_Animator = pNPCMod.GetComponentInChildren<Animator>();
    }

    public void PlayJumpAnim(AnimEndHandle pCallBack)
    {
        m_Animator.SetBool("jump", true);

        StartCoroutine(AnimHitEnd(pCallBack, 0.62f));
    }

    public void PlayHitAnim(AnimEndHandle pCallBack)
    {
        if (GirlVoiceControl.instance)
        {
            GirlVoiceControl.instance.Speak(GirlVoiceType.CrashCar);
        }

        m_Animator.SetBool("jump", false);

        // Feeds a random value in [0,1] to the Animator's "anim" float on each hit.
        float randomV = Random.value;
        m_Animator.SetFloat("anim", randomV);

        StartCoroutine(AnimHitEnd(pCallBack, 0.5f));
    }

    public IEnumerator AnimHitEnd(AnimEndHandle pCallBack, float pAnimTime)
    {
        yield return new WaitForSeconds(pAnimTime);

        pCallBack();
    }

    public void ResetAnim()
    {
        // Null when Init has not run or the model has no Animator.
        if (m_Animator != null)
        {
            m_Animator.SetBool("jump", false);
        }
    }
}
