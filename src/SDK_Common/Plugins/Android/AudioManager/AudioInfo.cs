/*
 * Bundles one AudioSource with its audio id, play mode and used flag, and the constructor just
 * copies the four arguments.
 */
using UnityEngine;

public class AudioInfo
{
	public AudioSource audioSource;
	public int audioId;
	public bool audioUsed;
	public AudioPlayMode audioPlayMode;

	public AudioInfo(int pAudioId, AudioPlayMode pAudioPlayMode, AudioSource pAudioSource, bool pAudioUsed)
	{
		audioId = pAudioId;
		audioPlayMode = pAudioPlayMode;
		audioSource = pAudioSource;
		audioUsed = pAudioUsed;
	}
}
