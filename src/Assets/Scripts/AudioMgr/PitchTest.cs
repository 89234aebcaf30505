/*
 * Plays the looping clip already on the AudioSource each time K is pressed, then raises the pitch
 * from MinPitch in steps of Rate spread over AnimTime seconds.
 */
using UnityEngine;
using System.Collections;

public class PitchTest : MonoBehaviour 
{
    public float MaxPitch;
    public float MinPitch;
    public float AnimTime;
    public float Rate;

    private AudioSource m_AudioSource;
    private AudioClip m_AudioClip;


    

	// Use this for initialization
	void Start ()
    {
        m_AudioSource = GetComponent<AudioSource>();
        if(!m_AudioSource)
        {
            return;
        }
        m_AudioClip = m_AudioSource.audio.clip;
        if(!m_AudioClip)
        {
            return;
        }
        m_AudioSource.audio.loop = true;
        m_AudioSource.audio.pitch = MinPitch;
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if(Input.GetKeyDown(KeyCode.K))
        {
            m_AudioSource.audio.Play();
            StartCoroutine(PitchChange());
        }
	}

    IEnumerator PitchChange()
    {
        // The step interval is AnimTime divided by the number of steps. For example, MinPitch 0.9,
        // MaxPitch 1.7, Rate 0.1 and AnimTime 2 give 8 steps 0.25 s apart, ending at 1.7.
        float _rateTime = AnimTime / ((MaxPitch - MinPitch) / Rate);
        while (AnimTime > 0)
        {
            yield return new WaitForSeconds(_rateTime);
            // The public AnimTime field itself is counted down, so after one run it is zero or
            // less and later runs add no steps.
            AnimTime -= _rateTime;
            m_AudioSource.audio.pitch += Rate;
        }
       
       
    }
}
