using UnityEngine;

namespace APP
{
	/// <summary>
	/// Plays the sound that other objects ask for by clip name, loaded from Resources, through this
	/// object's AudioSource.
	/// </summary>
	public class AudioManager : MonoBehaviour {

		public void PlaySound(string clipName)
		{
			AudioClip clip = (AudioClip)Resources.Load(clipName);
			GetComponent<AudioSource>().PlayOneShot(clip);
		}
	}
}
