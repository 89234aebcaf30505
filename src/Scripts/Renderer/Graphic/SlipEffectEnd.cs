/*
 * Plays the slide light particles, children included, each time the shared SlipEffect raises end.
 */
using UnityEngine;

public class SlipEffectEnd : MonoBehaviour {
    public ParticleSystem slideLight;
	// Use this for initialization
	void Start () {
        SlipEffect.instance.end += BeginSlideEffect;
	}

    void BeginSlideEffect() {
        slideLight.Play(true);
    }

}
