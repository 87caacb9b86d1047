/*
 * Keeps the first SoundManager as Instance and holds the game's clips; PlaySound plays one on the
 * AudioSource of the same object.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
	public static SoundManager Instance;

	public AudioClip popUp;
	public AudioClip changeItem;
	public AudioClip unlock;
	public AudioClip celebrate;
	public AudioClip button;

	void Awake()
	{
		if (Instance == null)
		{
			Instance = this;
		}
	}

	public void PlaySound(AudioClip clip)
	{
		GetComponent<AudioSource>().PlayOneShot(clip);
	}
}
