/*
 * Waits four seconds after the scene starts, then sets the slideUp flag on the logo's and the
 * Facebook button's animators, so both objects need an Animator component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Splash : MonoBehaviour {
	public Button btn_facebook;
	public RawImage img_logo;
	
	// Use this for initialization
	void Start () {
		Debug.Log ("Splash screen");
		StartCoroutine (LoadSplash ());
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	
	IEnumerator LoadSplash()
	{
		yield return new WaitForSeconds (4);
		showFacebookLogin ();
	}
	
	private void showFacebookLogin(){
		Debug.Log ("Show Facebook Log In");
		img_logo.GetComponent<Animator> ().SetBool ("slideUp", true);
		btn_facebook.GetComponent<Animator> ().SetBool ("slideUp", true);
	}
}
