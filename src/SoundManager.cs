using UnityEngine;

namespace Completed
{
	public class SoundManager : MonoBehaviour
	{
		public AudioSource efxSource;
		public AudioClip buttonClick;

		public static SoundManager instance = null;

		void Awake ()
		{
			instance = this;
		}

		/// <summary>
		/// Plays the clip on the effects source, and only while the sound option is on.
		/// </summary>
		public void PlaySingle (AudioClip clip)
		{
			if (Constants.getSoundOn ()) {
				efxSource.clip = clip;
				efxSource.Play ();
			}
		}
	}
}
