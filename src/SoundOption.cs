/*
 * Stores the sound choice through Constants and shows one of two images to match it, refreshing
 * them at start and after each button press.
 */
using UnityEngine;

public class SoundOption : MonoBehaviour {
	public GameObject im_sound_on;
	public GameObject im_sound_off;

	// Use this for initialization
	void Start () {
		updateState ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void btn_SoundOn(){
		Constants.setSoundOption (true);
		updateState ();
	}

	public void btn_SoundOff(){
		Constants.setSoundOption (false);
		updateState ();
	}

	private void updateState(){
		bool soundOn = Constants.getSoundOn ();
		im_sound_on.SetActive (soundOn);
		im_sound_off.SetActive (!soundOn);
	}
}
